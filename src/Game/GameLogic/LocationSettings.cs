/*
 * Sets up a location's day objects and environment visuals from saved progress. Awake gathers the
 * three day objects and applies the saved current day; AfterSetup reapplies the day using
 * currentLocation and shows only the days before it. ActivateDay picks environment data from the
 * menu location, enables this component only for days within the active stage, and sets the decor
 * and ground to match.
 */
using System.Collections.Generic;
using UnityEngine;
using Supyrb;

public class LocationSettings : MonoBehaviour
{
    [SerializeField] private GameObject day1;

    [SerializeField] private GameObject day2;

    [SerializeField] private GameObject day3;

    [SerializeField] private GroundController _groundController;

    [SerializeField] private Transform _cameraAnimStartPoint;

    [SerializeField] private Shredder _shredder;

    [SerializeField, Header("Environments")] private LocationEnvironmentData _environmentData;

    [SerializeField] private GameObject[] _endingVariants;

    [SerializeField] private Sprite _nextStageIcon;

    public int currentLocation;

    private List<GameObject> days;


    public Shredder Shredder => _shredder;
    public Transform CameraAnimStartPoint => _cameraAnimStartPoint;
    public GroundController GroundController => _groundController;
    public int DaysCount => days.Count;
    public GameObject[] EndingVariants => _endingVariants;

    private void Awake()
    {
        // DaysCount and IsDayAvailable read this list, so they work only after Awake.
        days = new List<GameObject>() { day1, day2, day3 };
        ActivateDay(PlayerPrefsController.GetInt(PlayerPrefsKeys.CurrentDay), true);
    }

    public void ActivateDay(int index, bool firstLoad)
    {
        // Only the first load clamps an over-range saved day, for example 5 becomes 3.
        if (firstLoad && index > DaysCount)
            index = DaysCount;

        _environmentData = index == 1? MenuLocation.Instance.GetLocationSettings().GetEnvironmnentData("stage1") : MenuLocation.Instance.GetLocationSettings().GetEnvironmnentData("stage2");

        int activeStageIndex = MenuLocation.Instance.config.GetStageIndex(MenuLocation.Instance.config.GetActiveStage());

        // With active stage index 1, day 2 gives 2 < 2, which is false, so the decor is hidden and
        // the ground shows the under-construction material.
        this.enabled = index < activeStageIndex + 1;
        foreach (var decor in _environmentData.EnvironmentDecors)
        {
            if (decor == null)
                continue;

            decor.SetActive(this.enabled);
        }
        if (!this.enabled)
        {
            _groundController.GroundContainer.GetComponent<Renderer>().material = _environmentData.GroundMaterialUnderConstruction;
        }
    }

    public void AfterSetup()
    {
        ActivateDay(currentLocation, false);

        for (int i = 0; i < days.Count; i++)
        {
            // With currentLocation 2, day1 and day2 are shown and day3 is hidden.
            days[i].SetActive(i < currentLocation);
        }
    }

    public void LevelProgressOnOnProgressComplete()
    {
        Signals.Get<DayCompleteSignal>().Dispatch();
    }

    public (int, int, Sprite) GetLocationProgresionSettings()
    {
        // The tuple holds the day count, the current location and the next-stage icon, in that
        // order.
        return (DaysCount, currentLocation, _nextStageIcon);
    }

    public bool IsDayAvailable(int index)
    {
        return days[index].active;
    }
}
