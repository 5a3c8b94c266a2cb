/*
 * Manages the in-day HUD and the next-day button. Pointer down and pointer up on the trigger drive
 * the button's press and release animation. DayCompleteSignal calls ShowButton, which reveals the
 * button after 0.7 s and advances the tutorial on day 1. OnDayStart hides the button again, and
 * OnNextButton clears the signal's listeners, closes the panel, loads the next scene and announces
 * the press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Supyrb;
using DG.Tweening;

public class GameplayPanel : UIPanel
{
    [SerializeField] private ProgressionUI _progressionUI;
    [SerializeField] private ProgressBarUI _progressBarUI;
    [SerializeField] private EventTrigger _nextDayTrigger;
    [SerializeField] private RectTransform _nextDayRect;
    private int _lastIndex = 0;

    public ProgressBarUI ProgressBarUI => _progressBarUI;

    public override void Init()
    {
        base.Init();

        EventTrigger.Entry pointerDownEntry = new EventTrigger.Entry();
        pointerDownEntry.eventID = EventTriggerType.PointerDown;
        pointerDownEntry.callback.AddListener((data) => _nextDayRect.gameObject.GetComponent<ButtonSelectAnim>().Press());
        _nextDayTrigger.triggers.Add(pointerDownEntry);

        EventTrigger.Entry pointerUpEntry = new EventTrigger.Entry();
        pointerUpEntry.eventID = EventTriggerType.PointerUp;
        pointerUpEntry.callback.AddListener((data) => _nextDayRect.gameObject.GetComponent<ButtonSelectAnim>().Realese());
        _nextDayTrigger.triggers.Add(pointerUpEntry);

        Signals.Get<DayCompleteSignal>().AddListener(ShowButton);
    }

    public override void Show(bool force = false)
    {
        if (Active == true)
            return;

        _progressionUI?.Refresh();

        // ShowButton is subscribed again here and in OnDayStart, because OnNextButton removes
        // every listener.
        Signals.Get<DayCompleteSignal>().AddListener(ShowButton);

        // Test builds show the button from the start.
        if (Game.Instance.IsTest)
            _nextDayTrigger.gameObject.SetActive(Game.Instance.IsTest);

        base.Show(force);
    }

    private void ShowButton()
    {
        // Tweening _lastIndex serves as a 0.7 s delay; the value itself only moves between 0 and
        // 1.
        DOTween.To(() => _lastIndex, x => _lastIndex = x, 1, 0.7f).OnComplete(() =>
        {
            _nextDayTrigger.gameObject.SetActive(true);
            if (PlayerPrefsController.GetInt(PlayerPrefsKeys.CurrentDay) == 1)
                TutorialController.Instance.NextStep();
        });
    }

    private void HideNextButton(bool force = false)
    {
        DOTween.To(() => _lastIndex, x => _lastIndex = x, 0, 0.3f).OnComplete(() => _nextDayTrigger.gameObject.SetActive(false));
    }

    public void OnDayStart()
    {
        Signals.Get<DayCompleteSignal>().AddListener(ShowButton);
        HideNextButton();
    }

    public void HideInstantly()
    {
        Hide(true);
    }

    public void OnNextButton()
    {
        // The release runs 0.6 s later, after the scene load has been requested.
        Utility.DelayTime(0.6f, () =>
        {
            _nextDayRect.gameObject.GetComponent<ButtonSelectAnim>().Realese();
        });

        OnClose?.Invoke();
        // Listeners are cleared before loading, so a completion in the next scene reaches
        // ShowButton only after it is added again.
        Signals.Get<DayCompleteSignal>().RemoveAllListeners();
        Game.Instance.LoadScene(false);
        Signals.Get<NextDayButtonPressSignal>().Dispatch();
    }
}
