/*
 * Publishes menu location settings and a stage config through the static Instance from Awake;
 * settings find environment data by name, the config reports the active stage and a stage's list
 * position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuLocation : MonoBehaviour
{
    public static MenuLocation Instance;

    [SerializeField] private MenuLocationSettings locationSettings;

    public StageConfig config;

    private void Awake()
    {
        Instance = this;
    }

    public MenuLocationSettings GetLocationSettings()
    {
        return locationSettings;
    }
}

[Serializable]
public class MenuLocationSettings
{
    [SerializeField] private List<LocationEnvironmentData> environmentData;

    public LocationEnvironmentData GetEnvironmnentData(string stage)
    {
        // Returns the first entry whose name matches, or the type's default when none does.
        return environmentData.Find(x => x.name == stage);
    }
}

[Serializable]
public class StageConfig
{
    [SerializeField] private List<string> stages;
    [SerializeField] private string activeStage;

    public string GetActiveStage()
    {
        return activeStage;
    }

    public int GetStageIndex(string stage)
    {
        // A stage not in the list gives -1.
        return stages.IndexOf(stage);
    }
}
