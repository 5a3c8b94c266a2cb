/*
 * Base for indicators that fade a CanvasGroup in and out over 0.4 s. Show activates the object,
 * starts from alpha 0 and invokes the callback once fully visible. Hide deactivates the object
 * after fading out, and Reset snaps the local y back to 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public abstract class IndicatorUI : MonoBehaviour
{
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] protected RectTransform rectTransform;
    [SerializeField] private float lowY;
    [SerializeField] private float highY;

    public virtual void Show(Action callback = null)
    {
        gameObject.SetActive(true);
        canvasGroup.alpha = 0;
        canvasGroup.DOFade(1f, 0.4f).OnComplete(() => callback?.Invoke());
    }

    public void Hide()
    {
        canvasGroup.DOFade(0f, 0.4f).OnComplete(() => gameObject.SetActive(false));
    }

    public virtual void Reset()
    {
        rectTransform.DOLocalMoveY(0, 0);
    }
}
