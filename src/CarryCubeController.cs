/*
 * Holds a public list of carried junk objects, shared through the static Instance that Awake
 * assigns.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarryCubeController : MonoBehaviour
{
    public static CarryCubeController Instance;

    public List<GameObject> carriedJunk = new List<GameObject>();

    private void Awake()
    {
        Instance = this;
    }
}
