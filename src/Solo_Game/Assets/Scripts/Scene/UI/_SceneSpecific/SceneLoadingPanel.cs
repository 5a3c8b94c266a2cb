/*
 * Shows a loading panel whose splash image and bar animate according to
 * SceneManagement.Instance.LoadType (DayChange, LocationLoad or AppStart). Bar values are tweened
 * on a 1 to 8 scale. SetBarValue divides by 8 to get the fill, and UpdateBar turns the value into
 * a percent label that rides along the fill's edge. Each load type runs a long InOutCubic stage
 * and then a 0.8s OutQuad finish up to 8, after which the panel fades out and Hide is called.
 * Init(callback) runs this purely on timers and completes the bar with ForceUpdateBar before the
 * callback. Init(asyncOperation, ...) fades in first, then runs the same animation from a
 * coroutine that also waits for the load to reach 0.9.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class SceneLoadingPanel : UIPanel
{
    [SerializeField]
    private TextMeshProUGUI loadingText = default;

    [SerializeField]
    private Image splashImage = default;

    [Header("==============================")]
    [SerializeField]
    private Sprite firstLoadSplash = default;
    [SerializeField]
    private Sprite locationLoadSplash = default;
    [SerializeField]
    private List<Sprite> dayChangeSplashes = default;

    [Header("==============================")]
    [SerializeField]
    private Image progressBar = default;
    [SerializeField]
    private Image barFill = default;

    /// <summary>
    /// Holds the bar tween currently running. The second stage replaces the first when the first
    /// completes.
    /// </summary>
    private Tweener barUpdateTweener = default;

    /// <summary>
    /// Half the panel's rect width, scaled by the progress bar's x scale. If no RectTransform is
    /// returned, it falls back to screen width divided by the parent canvas scale factor. UpdateBar
    /// and ForceUpdateBar use it as the margin that keeps the label inside the bar.
    /// </summary>
    private float OffsetX => progressBar.rectTransform.localScale.x * /*NullSafty*/ (GetComponent<RectTransform>()?.rect.width ?? Screen.width / GetComponentInParent<Canvas>().scaleFactor) / 2;
    /// <summary>
    /// The bar's width in its parent's units: rect width times its own x scale.
    /// </summary>
    private float BarWidth => progressBar.rectTransform.localScale.x * progressBar.rectTransform.rect.width;

    /// <summary>
    /// The coroutine, and with it the whole bar animation, starts only after the 0.3s fade-in
    /// completes.
    /// </summary>
    public void Init(AsyncOperation asyncOperation, bool firstLoad)
    {
        canvasGroup.alpha = 0;
        canvasGroup.DOFade(1, 0.3f).OnComplete(()=>
        {
            StartCoroutine(Async(asyncOperation));
        });
    }

    public void Init(System.Action callback)
    {
        // Fills the bar completely, scales it away and blanks the label before the caller's
        // callback, so the callback always sees a finished bar.
        System.Action forceAndCallback = () => { ForceUpdateBar(1); callback?.Invoke();};

        canvasGroup.alpha = 0;
        
        // Exactly one branch runs per call. Any other LoadType only gets the fade-in at the end of
        // the method.
        if (SceneManagement.Instance.LoadType == SceneLoadingType.DayChange)
        {
            barFill.fillAmount = 0.99f;
            DayChangeSplash(duration: 4.8f, delay: 0.1f);
            canvasGroup.DOFade(1, 0.3f);
            // The first stage goes from 0.99 to 7.92 over 4s after a 0.1s delay. That moves the
            // fill from about 0.124 to 0.99 and the label from 0% to ceil(6.92 / 8 * 100) = 87%.
            // OnUpdate keeps the day-change splash in step with the fill.
            barUpdateTweener = DOTween.To(x => SetBarValue(x), 0.99f*1, 0.99f*8, duration: 4)
                .SetDelay(0.1f)
                .SetEase(Ease.InOutCubic)
                .OnUpdate(() => UpdateSplash(barFill.fillAmount))
                .SetUpdate(UpdateType.Normal)
                .OnComplete(() => 
                {  
                    // Finishes from 7.92 to 8 in 0.8s, so the fill ends at exactly 1 and the label
                    // at ceil(7 / 8 * 100) = 88%.
                    barUpdateTweener = DOTween.To(x => SetBarValue(x), 0.99f*8, 8, duration: 0.8f)
                        .OnUpdate(() => UpdateSplash(barFill.fillAmount))
                        .SetEase(Ease.OutQuad)
                        .OnComplete(()=>
                        {
                            forceAndCallback();
                            // Day change holds the finished screen longest: a 0.5s delay, then a
                            // 2s fade before Hide.
                            canvasGroup.DOFade(0, 2).SetDelay(0.5f).OnComplete(()=>
                            {
                                Hide();
                            });
                        });
                });
        }
        else if (SceneManagement.Instance.LoadType == SceneLoadingType.LocationLoad)
        {
            barFill.fillAmount = 0.9f;
            canvasGroup.DOFade(1, 0.3f);

            Image splash = default;
            splashImage.sprite = locationLoadSplash;
            // Besides this panel's own splash, the first Image found under the scene-loading UI
            // from ScenesUIController gets the same sprite, when one exists.
            splash = ScenesUIController.Instance.GetSceneLoadingUI().GetComponentInChildren<Image>();
            if (splash != null)
            {
                splash.sprite = locationLoadSplash;
            }

            // Location loads start at 0.9, a fill of 0.1125, and reach 7.2, a fill of 0.9, in 4s.
            // They then finish to 8 in 0.8s and fade out over 0.4s.
            barUpdateTweener = DOTween.To(x => SetBarValue(x), 0.9f*1, 0.9f*8, duration: 4)
                .SetEase(Ease.InOutCubic)
                .OnUpdate(() => UpdateSplash(barFill.fillAmount))
                .SetUpdate(UpdateType.Normal)
                .OnComplete(() =>
                { 
                    barUpdateTweener = DOTween.To(x => SetBarValue(x), 0.9f*8, 8, duration: 0.8f)
                        .OnUpdate(() => UpdateSplash(barFill.fillAmount))
                        .SetEase(Ease.OutQuad)
                        .OnComplete(()=>
                        {
                            forceAndCallback();
                            canvasGroup.DOFade(0, 0.4f).SetDelay(0.5f).OnComplete(()=>
                            {
                                Hide();
                            });
                        });
                });
        }
        else if (SceneManagement.Instance.LoadType == SceneLoadingType.AppStart)
        {
            barFill.fillAmount = 0.9f;
            canvasGroup.DOFade(1, 0.3f);

            Image splash = default;
            splashImage.sprite = firstLoadSplash;
            splash = ScenesUIController.Instance.GetSceneLoadingUI().GetComponentInChildren<Image>();
            if (splash != null)
            {
                splash.sprite = firstLoadSplash;
            }

            // App start uses an 8s first stage, twice as long as the other types, and an 0.8s
            // fade-out.
            barUpdateTweener = DOTween.To(x => SetBarValue(x), 0.9f*1, 0.9f*8, duration: 8)
                .SetEase(Ease.InOutCubic)
                .OnUpdate(() => UpdateSplash(barFill.fillAmount))
                .SetUpdate(UpdateType.Normal)
                .OnComplete(() => 
                {
                    barUpdateTweener = DOTween.To(x => SetBarValue(x), 0.9f*8, 8, duration: 0.8f)
                        .OnUpdate(() => UpdateSplash(barFill.fillAmount))
                        .SetEase(Ease.OutQuad)
                        .OnComplete(()=>
                        {
                            forceAndCallback();
                            canvasGroup.DOFade(0, 0.8f).SetDelay(0.5f).OnComplete(()=>
                            {
                                Hide();
                            });
                        });
                });
        }

        // Repeats the fade-in already started by the matching branch. For an unmatched LoadType it
        // is the only visible effect.
        canvasGroup.DOFade(1, 0.3f);
    }

    /// <summary>
    /// Starts the same per-type animation as Init(callback), but with no callback or ForceUpdateBar
    /// at the end. It then polls the load once per frame. The bar's timing does not depend on the
    /// load's progress.
    /// </summary>
    private IEnumerator Async(AsyncOperation asyncOperation)
    {
        // Binding
        if (SceneManagement.Instance.LoadType == SceneLoadingType.DayChange)
        {
            barFill.fillAmount = 0.99f;
            DayChangeSplash(duration: 4.8f, delay: 0.1f);

            barUpdateTweener = DOTween.To(x => SetBarValue(x), 0.99f*1, 0.99f*8, duration: 4)
                .SetDelay(0.1f)
                .SetEase(Ease.InOutCubic)
                .OnUpdate(() => UpdateSplash(barFill.fillAmount))
                .SetUpdate(UpdateType.Normal)
                .OnComplete(() => 
                {  
                    barUpdateTweener = DOTween.To(x => SetBarValue(x), 0.99f*8, 8, duration: 0.8f)
                        .OnUpdate(() => UpdateSplash(barFill.fillAmount))
                        .SetEase(Ease.OutQuad)
                        .OnComplete(()=>
                        {
                            canvasGroup.DOFade(0, 2).SetDelay(0.5f).OnComplete(()=>
                            {
                                Hide();
                            });
                        });
                });
        }
        else if (SceneManagement.Instance.LoadType == SceneLoadingType.LocationLoad)
        {
            barFill.fillAmount = 0.9f;
            Image splash = default;
            splashImage.sprite = locationLoadSplash;
            splash = ScenesUIController.Instance.GetSceneLoadingUI().GetComponentInChildren<Image>();
            if (splash != null)
            {
                splash.sprite = locationLoadSplash;
            }

            barUpdateTweener = DOTween.To(x => SetBarValue(x), 0.9f*1, 0.9f*8, duration: 4)
                .SetEase(Ease.InOutCubic)
                .OnUpdate(() => UpdateSplash(barFill.fillAmount))
                .SetUpdate(UpdateType.Normal)
                .OnComplete(() =>
                { 
                    barUpdateTweener = DOTween.To(x => SetBarValue(x), 0.9f*8, 8, duration: 0.8f)
                        .OnUpdate(() => UpdateSplash(barFill.fillAmount))
                        .SetEase(Ease.OutQuad)
                        .OnComplete(()=>
                        {
                            canvasGroup.DOFade(0, 0.4f).SetDelay(0.5f).OnComplete(()=>
                            {
                                Hide();
                            });
                        });
                });
        }
        else if (SceneManagement.Instance.LoadType == SceneLoadingType.AppStart)
        {
            barFill.fillAmount = 0.9f;
            Image splash = default;
            splashImage.sprite = firstLoadSplash;
            splash = ScenesUIController.Instance.GetSceneLoadingUI().GetComponentInChildren<Image>();
            if (splash != null)
            {
                splash.sprite = firstLoadSplash;
            }

            barUpdateTweener = DOTween.To(x => SetBarValue(x), 0.9f*1, 0.9f*8, duration: 8)
                .SetEase(Ease.InOutCubic)
                .OnUpdate(() => UpdateSplash(barFill.fillAmount))
                .SetUpdate(UpdateType.Normal)
                .OnComplete(() => 
                {
                    barUpdateTweener = DOTween.To(x => SetBarValue(x), 0.9f*8, 8, duration: 0.8f)
                        .OnUpdate(() => UpdateSplash(barFill.fillAmount))
                        .SetEase(Ease.OutQuad)
                        .OnComplete(()=>
                        {
                            canvasGroup.DOFade(0, 0.8f).SetDelay(0.5f).OnComplete(()=>
                            {
                                Hide();
                            });
                        });
                });
        }

        // Loading
        while (true)
        {
            // Unity's AsyncOperation.progress stops at 0.9 while scene activation is held back, so
            // 0.9 is treated as fully loaded.
            if (asyncOperation.progress >= 0.9f)
            {
                if (SceneManagement.Instance.LoadType == SceneLoadingType.AppStart)
                {
                    // App start lingers one extra second before the coroutine ends.
                    yield return new WaitForSeconds(1);
                }

                yield break;
            }

            yield return null;
        }
    }

    private void UpdateBar(float value)
    {
        // Maps the 1 to 8 value to a percent. Value 4.5 gives ceil(3.5 / 8 * 100) = ceil(43.75) =
        // 44. Values at or below about 0.92 give negative percents: 0.9 gives -1.
        int percent = Mathf.CeilToInt((value - 1)/8f * 100);

        // The percent is 0 only for values above 0.92 up to 1, near the start of the tweens. Each
        // call in that range starts another 0.4s scale-up of the bar.
        if (percent == 0)
            progressBar.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        else if (percent >= 100)
            progressBar.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.OutBack);

        // Puts the label at the fill's edge in parent units (parent x scale times fill rect width
        // times fillAmount) minus OffsetX, clamped to the range -BarWidth/2 + OffsetX to
        // BarWidth/2 - OffsetX. For example, with an 800-unit fill, scale 1 and half fill, the
        // edge is at 400 before the offset and the clamp are applied.
        loadingText.transform.localPosition = new Vector3(Mathf.Clamp(barFill.transform.parent.localScale.x * barFill.GetComponent<RectTransform>().rect.width * barFill.fillAmount - OffsetX, -BarWidth / 2 + OffsetX, BarWidth / 2 - OffsetX), loadingText.transform.localPosition.y);
        loadingText.text = $"Initializing {percent}%";
    }

    private void ForceUpdateBar(float value)
    {
        barFill.fillAmount = value;

        // Unlike UpdateBar, this always shrinks the bar away, whatever the value.
        progressBar.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.OutBack);

        loadingText.transform.localPosition = new Vector3(Mathf.Clamp(barFill.transform.parent.localScale.x * barFill.GetComponent<RectTransform>().rect.width * barFill.fillAmount - OffsetX, -BarWidth / 2 + OffsetX, BarWidth / 2 - OffsetX), loadingText.transform.localPosition.y);
        loadingText.text = "";
    }

    private void SetBarValue(float value)
    {
        // A value of 8 gives a full bar, and 4 gives half.
        barFill.fillAmount = value / 8;
        UpdateBar(value);
    }

    private void UpdateSplash(float value)
    {
        if (SceneManagement.Instance.LoadType == SceneLoadingType.DayChange)
        {
            // Picks which day-change sprite to show from the fill and clamps the pick to the list.
            // With 4 sprites, a fill of 0.3 gives ceil(1.2) = 2, which is index 1. A fill of 0
            // clamps up to 1, which is index 0. This requires at least one sprite in the list.
            int curTarget = Mathf.Clamp(Mathf.CeilToInt(barFill.fillAmount * dayChangeSplashes.Count), 1, dayChangeSplashes.Count);

            // Assigns only when the sprite actually changes, so most frames leave the image alone.
            if (splashImage.sprite != dayChangeSplashes[curTarget-1])
                splashImage.sprite = dayChangeSplashes[curTarget-1];
        }
    }

    /// <summary>
    /// Builds a sequence holding one callback at time 0, which fires once the delay has passed.
    /// Ongoing sprite swaps during the bar tween come from UpdateSplash.
    /// </summary>
    private void DayChangeSplash(float duration, float delay)
    {
        int idx = 0;
        DOTween.Sequence()
            .SetDelay(delay)
            .InsertCallback(0, () =>
            {
                // On the callback's first run idx is still 0, so the first day-change sprite is
                // shown.
                if (splashImage.sprite != dayChangeSplashes[idx])
                    splashImage.sprite = dayChangeSplashes[idx];

                // Maps the fill to a list index, truncating: with 4 sprites and a fill of 0.5,
                // Lerp(0, 3, 0.5) = 1.5, which becomes index 1.
                idx = (int)Mathf.Lerp(0, dayChangeSplashes.Count - 1, barFill.fillAmount);
                Debug.LogError($"{idx} || {dayChangeSplashes.Count}");
            });
    }
}
