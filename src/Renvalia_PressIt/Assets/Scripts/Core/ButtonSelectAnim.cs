/*
 * Pulses a UI element's sizeDelta. Awake stores the full size and a 95% size, and Press and
 * Realese each grow the element from the small size to the full size and then shrink it back.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(RectTransform))]
public class ButtonSelectAnim : MonoBehaviour
{
    [SerializeField] private RectTransform rectTransform;
    private Vector2 min;
    private Vector2 max;


    void Awake()
    {
        max = rectTransform.sizeDelta;
        // For example, a 200×100 rect gives a min of 190×95.
        min = new Vector2(max.x - (max.x * 0.05f), max.y - (max.y * 0.05f));
    }

    public void Press()
    {
        var sequence = DOTween.Sequence();
        sequence.SetUpdate(true);
        var _min = min;
        var _max = max;

        // SetUpdate(true) runs on unscaled time, so the pulse still plays while Time.timeScale is
        // 0. Each setter also writes back into min or max, which changes what later calls start
        // from.
        DOTween.To(() => min, x => rectTransform.sizeDelta = min = x, max, 0.15f).SetUpdate(true).OnComplete(() =>
        {
            DOTween.To(() => max, x => rectTransform.sizeDelta = max = x, _min, 0.15f).SetUpdate(true);
        });
    }

    public void Realese()
    {
        var sequence = DOTween.Sequence();
        sequence.SetUpdate(true);
        var _min = min;
        var _max = max;
        DOTween.To(() => min, x => rectTransform.sizeDelta = min = x, max, 0.15f).SetUpdate(true).OnComplete(() => { DOTween.To(() => max, x => rectTransform.sizeDelta = max = x, _min, 0.15f).SetUpdate(true); });
    }
}
