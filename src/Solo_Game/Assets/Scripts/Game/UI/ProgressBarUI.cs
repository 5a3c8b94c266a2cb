/*
 * Drives a fading fill bar with a percentage label and a counting sound. Start hides the bar and
 * resets it with the checkpoint marker at 75% of the bar width. Show resets the fill toward zero,
 * fades the bar in and starts the counting clip if nothing is already playing. UpdateFill tweens
 * the fill from the current or a given start, and stops the audio source when that tween completes
 * or is killed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class ProgressBarUI : MonoBehaviour
{
    [Space(10)]
    [SerializeField]
    private Image imgFillMask = default;

    [Header("==============================")]
    [SerializeField]
    private CanvasGroup cgBar = default;
    [SerializeField]
    private RectTransform rectBar = default;
    [SerializeField]
    private Image imgIcon = default;
    [SerializeField]
    private TextMeshProUGUI dayText = default;

    [Header("==============================")]
    [SerializeField]
    private RectTransform rectCheckPoint = default;
    [SerializeField]
    private Text txtPercent = default;

    [SerializeField]
    private AudioSource audioSource = default;
    [SerializeField]
    private AudioClip clip_Counting = default;

    private void Start()
    {
        cgBar.alpha = 0;

        Init(0, 0.75f, null);
    }

    public void Show(float duration = 0.3f)
    {
        // UpdateFill(0) is itself a 0.1s tween from the current fill to zero, and its completion
        // calls audioSource.Stop.
        UpdateFill(0);
        cgBar.DOFade(1, duration);

        if (!audioSource.isPlaying)
        {
            audioSource.clip = clip_Counting;
            audioSource.Play();
        }
    }

    public void Hide(float duration = 0.3f)
    {
        cgBar.DOFade(0, duration);
        if (audioSource.isPlaying)
            audioSource.Stop();
    }

    private void Init(float fillPercent, float checkpointPercent, Sprite icon)
    {
        imgFillMask.fillAmount = fillPercent;

        // The marker is placed at a fraction of the bar's current rect width. A 400-unit bar with
        // checkpointPercent 0.75 puts it 300 units from its anchor.
        rectCheckPoint.anchoredPosition = new Vector2(rectBar.rect.width * checkpointPercent, 0);

        imgIcon.sprite = icon;

        dayText.text = string.Empty;
    }

    #region Progress Bar
    private void OnProgressUpdate(float fillPercent)
    {
        Debug.LogError($"{fillPercent}");
        imgFillMask.fillAmount = fillPercent;
        // The label rounds rather than truncates, so a fill of 0.456 reads "46%".
        dayText.text = Mathf.RoundToInt(fillPercent * 100) + "%";
    }

    public void UpdateFill(float fillPercent, float? oldPercent = null, float duration = 0.1f, Ease ease = Ease.OutCubic)
    {
        // With no oldPercent the tween starts from the fill currently shown, so back-to-back calls
        // continue from where the last one reached.
        float start = oldPercent ?? imgFillMask.fillAmount;
        float end = fillPercent;

        DOTween.To(f => OnProgressUpdate(f), start, end, duration)
            .SetEase(ease)
            .OnComplete(audioSource.Stop)
            .OnKill(audioSource.Stop);
    }
    #endregion
}
