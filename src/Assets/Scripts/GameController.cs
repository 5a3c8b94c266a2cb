using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController Instance;

    [SerializeField] private Player player;
    [SerializeField] private List<GameObject> dangerLocations;

    public int currentDayIndex;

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
