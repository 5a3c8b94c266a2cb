/*
 * Shows an overload indicator that, once the base show animation finishes, counts down ten seconds
 * as m:ss text and then runs the caller's callback. Show raises the CrewshipManager overload-timer
 * event before anything animates. Reset stops any running countdown and puts the text back to
 * 0:00.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class OverloadIndicatorUI : IndicatorUI
{
    [Header("==============================")]
    [SerializeField]
    private TextMeshProUGUI timerText = default;

    private int timerSec = default;
    private Tweener timer = default;

    public override void Show(System.Action callback)
    {
        CrewshipManager.Instance.OnOverloadTimerStart.Invoke();
        base.Show(()=>
        {
            StartTimer(callback);
        });
    }
    public override void Reset()
    {
        base.Reset();
        StopTimer();
        SetTimerText(0);
    }

    #region Timer
    private void SetTimerText(int sec)
    {
        timerSec = sec;
        timerText.text = System.TimeSpan.FromSeconds(sec).ToString(@"m\:ss");
    }

    private void StartTimer(System.Action callback)
    {
        timer?.Kill();
        // Kills any earlier countdown first, so only one tween ever writes the text. The value
        // goes linearly from 0 to 1 over 10 seconds, so the text shows ceil((1 - value) * 10)
        // seconds. At value 0.25 that is ceil(7.5) = 8, shown as "0:08". At value 1 it reaches
        // "0:00".
        timer = DOTween.To(value => SetTimerText(Mathf.CeilToInt((1 - value) * 10)), 0, 1, 10)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                StopTimer();
                callback.Invoke();
            });
    }
    private void StopTimer()
    {
        timer?.Kill();
        timer = null;
    }
    #endregion
}
