/*
 * Briefly pops up a progression panel. Refresh reads the progression settings from LevelController
 * and applies the next-stage icon. Show fades the group in while the content scales up with an
 * overshoot, then at once shrinks and fades the whole panel out before invoking the callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ProgressionUI : MonoBehaviour
{
    [SerializeField]
    private Color colorDefault = default;

    [SerializeField]
    private Color colorComplete = default;

    [SerializeField]
    private Color colorCurrent = default;

    [Header("==============================")]
    [SerializeField]
    private CanvasGroup cg = default;

    [SerializeField]
    private Transform content = default;
    [SerializeField]
    private Image imgNextStage = default;
    [SerializeField]
    private Text txtDays = default;

    [Header("==============================")]
    [SerializeField]
    private GameObject itemTemplate = default;

    private List<Transform> items = null;

    public void Init(int itemCount, int indexCurrent, Sprite iconNextStage)
    {
        imgNextStage.sprite = iconNextStage;
    }

    public void Refresh()
    {
        var (itemCount, indexCurrent, iconNextStage) = LevelController.Instance.GetProgressionSettings();
        Init(itemCount, indexCurrent, iconNextStage);
    }

    public void Show(System.Action callback)
    {
        cg.alpha = 0;
        // The root scale is reset because Hide leaves it at zero. Without this reset, a second
        // Show would animate while staying invisible.
        transform.localScale = Vector3.one;
        content.localScale = Vector3.zero;

        cg.DOFade(1, 0.3f);
        // Hide is chained to the end of the 0.4s scale-up, so the panel never waits for input.
        content.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack).OnComplete(()=>
        {
            Hide(callback);
        });
    }

    private void Hide(System.Action callback)
    {
        transform.DOScale(Vector3.zero, 0.3f);
        cg.DOFade(0, 0.3f).OnComplete(()=>
        {
            // The callback runs after the 0.3s fade-out, about 0.7s after Show, and may be null.
            callback?.Invoke();
        });
    }
}
