/*
 * Shows the start screen by sliding a title to x 0 and a tutorial element to its shown Y over 0.4
 * seconds with DOTween. Init makes the canvas group opaque and puts both elements at their hidden
 * positions, while Hide deactivates without animating.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class StartPanel : UIPanel
{
    [SerializeField]
    private RectTransform title = default; 

    [SerializeField]
    private RectTransform tutor = default;

    private float titleShowX = default;
    private float titleHideX = default;
    private float tutorShowY = default;
    private float tutorHideY = default;

    public override void Init()
    {
        base.Init();

        canvasGroup.alpha = 1f;
        title.anchoredPosition = new Vector2(titleHideX, title.anchoredPosition.y);
        tutor.anchoredPosition = new Vector2(tutor.anchoredPosition.x, tutorHideY);
    }

    public override void Show(bool force = false)
    {
        // Returning early when already active keeps repeated Show calls from restarting the
        // tweens.
        if (gameObject.activeSelf)
            return;

        gameObject.SetActive(true);
        // Resetting the title to its hidden X makes each slide-in start from the same place.
        title.anchoredPosition = new Vector2(titleHideX, title.anchoredPosition.y);
        title.DOAnchorPosX(0, 0.4f);
        tutor.DOAnchorPosY(tutorShowY, 0.4f);
    }

    public override void Hide(bool force = false, bool setActive = false)
    {
        // Both parameters are ignored, and the panel disappears at once.
        gameObject.SetActive(false);
    }
}
