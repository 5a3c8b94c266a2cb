/*
 * Drives the game through a list of locations, each loaded as an additive scene, and through
 * numbered days inside each location, keeping the location index and day in player prefs. Awake
 * reads the saved index and either starts loading or destroys the controller once every location
 * is done. LoadScene finds the scene's LocationSettings and hands off to LoadDay. OnNextButton
 * picks the day or location transition and chains delayed callbacks through WaitSeconds
 * coroutines, so _location, _locationSettings and _currentDay must already be set by LoadScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

[RequireComponent(typeof(LoadingPanelController))]
public class LevelController : MonoBehaviour
{
    //Список локаций
    [SerializeField] private List<Location> allLocations;

    //Текущая локация
    private int _currentLocationIndex; //0/len(allLocations) - load next scene

    //Текущий день
    private int _currentDay;

    /// <summary>
    /// Assigned in Awake, so the most recently woken controller overwrites it.
    /// </summary>
    public static LevelController Instance;

    private Location _location;
    private LocationSettings _locationSettings;

    public LocationSettings LocationSettings => _locationSettings;

    private void Awake()
    {
        Instance = this;
        Subscribtions();

        // With no saved level the loading panel is hidden right away; LoadScene hides it again
        // after loading.
        if (!PlayerPrefsController.IsKeyExists(PlayerPrefsKeys.CurrentLevel))
        {
            GetComponent<LoadingPanelController>().HideLoadingPanel();
        }

        _currentLocationIndex = PlayerPrefsController.GetInt(PlayerPrefsKeys.CurrentLevel);
        // An index equal to or past the list length means every location is finished, so the
        // controller removes itself.
        if (_currentLocationIndex < allLocations.Count)
            LoadLocation(true);
        else
            Destroy(gameObject);
    }

    private void Subscribtions()
    {
    }

    private void SceneManagerOnsceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
    }

    private void SceneManagerOnsceneUnloaded(Scene arg0)
    {
    }

    public Transform GetLevelSceneRoot()
    {
        return GameObject.Find("LevelSceneRoot").transform;
    }

    public void OnNextButton()
    {
        LevelProgress.Reset();

        // Days below 4 advance the day; for example, day 3 runs the completion sequence and calls
        // NextDay after 3 seconds.
        if (_currentDay < 4)
        {
            DayCompleteScenario(NextDay);
        }
        else
        {
            // Only locations with ending variants show the completion sequence before changing
            // location.
            if (_locationSettings.EndingVariants.Length > 0)
                DayCompleteScenario(() => ChangeDayScenario(NextLocation));
            else
                ChangeDayScenario(NextLocation);
        }
    }

    private void DayCompleteScenario(Action callback)
    {
        ReferenceHub.PlayerActiverControlController.IsHaveControl = true;
        ReferenceHub.AlarmUISwitch.gameObject.SetActive(true);
        ReferenceHub.BoatController.DrawPointLine(false);

        ReferenceHub.FlightFinishScrollingAndSwipe.OpenFlightFinishScroll();

        if (_currentDay > 1)
        {
            ReferenceHub.UIController.ShowMajor();
        }

        if (_currentDay == 4)
        {
            ReferenceHub.CardController.GetCard();
        }

        // The callback runs 3 seconds after the finish scroll opens.
        StartCoroutine(WaitSeconds(3, callback));
    }

    private void ChangeDayScenario(Action callback)
    {
        // Nested waits give 0.501 s, then the optional asteroid event, then 0.75 s more, so the
        // callback fires about 1.251 s after the call.
        StartCoroutine(WaitSeconds(0.501f, () =>
        {
            if (_currentDay == 4 && _locationSettings.EndingVariants.Length > 0)
                MarsMissionController.OnAsteroidPoor?.Invoke(0);

            StartCoroutine(WaitSeconds(0.75f,
                callback));
        }));
    }

    private void ChangeLocationScenario()
    {
        // The index is saved immediately, so LoadLocation reads the new value from prefs and a
        // restart resumes here.
        _currentLocationIndex++;
        PlayerPrefsController.SetInt(PlayerPrefsKeys.CurrentLevel, _currentLocationIndex);

        if (_currentLocationIndex < allLocations.Count)
        {
            LoadLocation();
            UIManager.Instance.OnNextLocation();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void LoadLocation(bool firstLoad = false)
    {
        // The saved key, when present, takes priority over the field.
        _location = PlayerPrefsController.IsKeyExists(PlayerPrefsKeys.CurrentLevel)
            ? allLocations[PlayerPrefsController.GetInt(PlayerPrefsKeys.CurrentLevel)]
            : allLocations[_currentLocationIndex];

        StartCoroutine(LoadScene(firstLoad));
    }

    private IEnumerator LoadScene(bool firstLoad)
    {
        var operation = SceneManager.LoadSceneAsync(_location.Name, LoadSceneMode.Additive);

        while (operation.progress < 0.99f)
        {
            yield return null;
        }

        GetComponent<LoadingPanelController>().HideLoadingPanel();
        _locationSettings = GetLocationSettings(SceneManager.GetSceneByName(_location.Name).GetRootGameObjects());
        // Each loaded location adds its own handler to the static progress event.
        LevelProgress.onProgressComplete += LocationSettings.LevelProgressOnOnProgressComplete;
        LoadDay(firstLoad);
    }

    private LocationSettings GetLocationSettings(GameObject[] rootObjects)
    {
        // If no root object has LocationSettings, FirstOrDefault yields null and the GetComponent
        // call throws.
        return rootObjects.FirstOrDefault(item => item.TryGetComponent(out LocationSettings settings))
            .GetComponent<LocationSettings>();
    }

    private void LoadDay(bool firstLoad = false)
    {
        _currentDay = PlayerPrefsController.GetInt(PlayerPrefsKeys.CurrentDay);

        // When resuming with a saved non-zero day, that day is replayed without incrementing, and
        // the settings root is moved to the origin.
        if (firstLoad && _currentDay != 0)
        {
            LocationSettings.transform.position = Vector3.zero;
            _locationSettings.currentLocation = _currentDay;
            _locationSettings.Invoke(nameof(LocationSettings.AfterSetup), 0.1f);
            return;
        }

        // Otherwise the day is incremented and saved; a saved 0 becomes day 1.
        PlayerPrefsController.SetInt(PlayerPrefsKeys.CurrentDay, _currentDay + 1);
        _currentDay = PlayerPrefsController.GetInt(PlayerPrefsKeys.CurrentDay);

        _locationSettings.currentLocation = _currentDay;
        _locationSettings.Invoke(nameof(LocationSettings.AfterSetup), 0.1f);
    }

    private void NextDay()
    {
        Save();
        UIManager.Instance.OnNextDay(() => LoadDay(true));
    }

    private void NextLocation()
    {
        PlayerPrefsController.SetInt(PlayerPrefsKeys.CurrentDay, 0);
        // The current settings object is destroyed, and the first other root object in any loaded
        // scene carrying LocationSettings is activated. The Where filter is needed because Destroy
        // only takes effect at the end of the frame.
        if (_locationSettings.EndingVariants.Length > 0)
        {
            Destroy(_locationSettings.gameObject);
            var selectedScenario = GetLocationSettings(SceneManager
                .GetAllScenes()
                .SelectMany(item => item.GetRootGameObjects())
                .Where(item => item != _locationSettings.gameObject)
                .ToArray());
            selectedScenario.gameObject.SetActive(true);
        }
        else
        {
            SceneManager.UnloadSceneAsync(_location.Name);
            // The Mars location shows consequences first, which then call ChangeLocationScenario;
            // other locations switch after 2 seconds.
            if (_location.Name == "Mars")
                ReferenceHub.MarsLocationConsequencesController.OpenConsequences(ChangeLocationScenario);
            else
                Invoke(nameof(ChangeLocationScenario), 2);
        }

        LevelProgress.Reset();

        ResetSavedIdentifiers();
        PlayerPrefsController.PlayerData.CheckPointLevel = 0;
        PlayerPrefsController.Save();
    }

    private void Save()
    {
        PlayerPrefsController.PlayerData.CheckPointLevel = 0;
        PlayerPrefsController.Save();
    }

    public (int, int, Sprite) GetProgressionSettings()
    {
        return _locationSettings.GetLocationProgresionSettings();
    }

    private IEnumerator WaitSeconds(float sec, Action callback)
    {
        yield return new WaitForSeconds(sec);
        callback?.Invoke();
    }

    public int CurrentLevel()
    {
        return _currentLocationIndex;
    }

    public void AddIndentifier(int _i)
    {
        IdentifiersForReset.Add(_i);
    }

    /// <summary>
    /// Indices registered through AddIndentifier, whose scroll locations are reset and forgotten
    /// when leaving a location.
    /// </summary>
    List<int> IdentifiersForReset = new List<int>();

    void ResetSavedIdentifiers()
    {
        foreach (int i in IdentifiersForReset)
        {
            ReferenceHub.FlightFinishScrollingAndSwipe.FlightFinishSwipeScrollLocations[i].Reset();
        }

        // A fresh list is assigned so the next location starts with no registered indices.
        IdentifiersForReset = new List<int>();
    }
}
