/*
 * A Graphic that draws no mesh, so it catches UI raycasts invisibly.
 */
namespace UnityEngine.UI {
    [RequireComponent(typeof(Graphic))]
    [AddComponentMenu("UI/UI Hit Zone")]
    public class UIHitZone : Graphic {
        protected override void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }
}
