/*
 * Shows the completed day number read from saved prefs. Once DayCompleteSignal fires, it waits 0.5
 * s, closes the panel and reloads the scene.
 */
using UnityEngine;
using TMPro;
using Supyrb;

public class DayCompletePanel : UIPanel
{
    [SerializeField] private TextMeshProUGUI dayText;
    private int day
    {
        set
        {
            dayText.text = ($"<size=50><color=#A8AAC2>/</color></size><color=#ffffff><size=90>DAY</size> {value}</color>\n<size=19>COMPLETED</size>");
        }
    }

    public override void Show(bool force = false)
    {
        // Repeat calls while the panel is shown return early, so the one-shot listener is not
        // added twice.
        if (Active == true)
            return;

        day = PlayerPrefsController.GetInt(PlayerPrefsKeys.CurrentDay);

        base.Show(force);
        Signals.Get<DayCompleteSignal>().AddOnce(() =>
        {
            Utility.DelayTime(0.5f, () =>
            {
                OnClose?.Invoke();
                Game.Instance.LoadScene(true, false);
            });
        });
    }
}
