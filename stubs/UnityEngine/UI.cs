// Stand-in for Unity's UnityEngine.UI components, written for this project (plain data holders on .NET).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        /// <summary>
        /// Clear does nothing in this stub; Unity's VertexHelper.Clear empties its stored vertices
        /// and indices.
        /// </summary>
        public void Clear() { }
    }

    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public string text { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
}
