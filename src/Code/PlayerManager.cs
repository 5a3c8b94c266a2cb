/*
 * Holds the inspector list of cranes and the equipped crane on the static Instance from Awake;
 * GetCranes returns the list itself, so callers that change it change this manager's list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager Instance;

    [SerializeField] private List<CraneController> cranes;

    public CraneController equipedCrane;

    private void Awake()
    {
        Instance = this;
    }

    public List<CraneController> GetCranes()
    {
        return cranes;
    }
}
