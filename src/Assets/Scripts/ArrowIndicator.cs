/*
 * Points one arrow at a target. A request of equal or higher priority replaces the current one,
 * and a lower one is ignored; -1 means no request is shown.
 */
using UnityEngine;

public class ArrowIndicator : MonoBehaviour
{
    [SerializeField] private MeshRenderer arrow;

    private int priority = -1;

    public void PointTo(int preor, Transform point, Color color)
    {
        // With priority 2 showing, PointTo(1, ...) is ignored, while PointTo(2, ...) or PointTo(3,
        // ...) retargets the arrow.
        if (preor < priority)
            return;

        priority = preor;
        arrow.transform.rotation = Quaternion.LookRotation(point.position - arrow.transform.position);
        arrow.material.color = color;
        arrow.gameObject.SetActive(true);
    }

    public void Hide(int preor = -1)
    {
        // The default -1 hides unconditionally; any other value hides only if it matches the
        // current priority, so Hide(1) leaves a priority-2 arrow up.
        if (preor != -1 && preor != priority)
            return;

        priority = -1;
        arrow.gameObject.SetActive(false);
    }

    public void Disable()
    {
        // Hides the arrow first, so priority resets to -1 before the object is deactivated.
        Hide();
        gameObject.SetActive(false);
    }
}
