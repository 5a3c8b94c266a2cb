/*
 * Serializable list of cabin objects; ObjectActivation turns the one at an index on or off and
 * throws when the index is out of range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CabinObjects
{
    public List<GameObject> cabinObjects;

    public void ObjectActivation(int index, bool active)
    {
        cabinObjects[index].SetActive(active);
    }
}
