/*
 * Keeps the player and danger-location references and maps the stored day to a 0-based index. It
 * shows the danger location matching that index and marks the day as started.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController Instance;

    [SerializeField] private Player player;
    [SerializeField] private List<GameObject> dangerLocations;

    // The saved day, counted from 0.
    public int currentDayIndex
    {
        // A stored day of 1 reads as index 0; with no key stored, PlayerPrefs returns 0, giving
        // -1.
        get => PlayerPrefsController.GetInt(PlayerPrefsKeys.CurrentDay) - 1;
        set => PlayerPrefsController.SetInt(PlayerPrefsKeys.CurrentDay, value + 1);
    }

    public Player Player => player;

    private void Awake()
    {
        Instance = this;
    }

    public void SetDay()
    {
        PlayerPrefsController.SetInt(PlayerPrefsKeys.CurrentDay, currentDayIndex + 1);
    }

    public void SetDangerLocation()
    {
        // Activates only the location whose index equals the day index: with two locations, index
        // 0 shows Danger0, while index -1 or 2 hides both.
        for (int i = 0; i < dangerLocations.Count; i++)
        {
            dangerLocations[i].SetActive(i == currentDayIndex);
        }
    }

    public void OnDayStart()
    {
        DayManager.Instance.dayState = DayState.STARTED;
    }
}
