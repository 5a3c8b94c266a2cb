/*
 * Holds the crane save and the current car save as serialized fields and publishes itself as
 * Instance in Awake. The getters return those same objects, so changes made through them are
 * shared.
 */
using System;
using UnityEngine;

public enum CarType
{
    MCKUB
}

[Serializable]
public class CraneSave
{
    public float Limit;
}

[Serializable]
public class CarSave
{
    public CarType CarType;
}

public class DataController : MonoBehaviour
{
    public static DataController Instance;

    [SerializeField] private CraneSave craneSave;
    [SerializeField] private CarSave currentCarSave;

    private void Awake()
    {
        Instance = this;
    }

    public CraneSave GetCraneSave()
    {
        return craneSave;
    }

    public CarSave GetCurrentCarSave()
    {
        return currentCarSave;
    }
}
