/*
 * Serializable per-container scrap data, holding a name, an ID, an accumulated weight and scrap
 * colour coordinates. Weight and ScrapColorCoords can change only through the constructor or
 * AddScrap. Equality compares IDs only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct ScrapContainerParameters : IEquatable<ScrapContainerParameters>
{
    public string name;
    public readonly int ID { get; }
    public float Weight { readonly get; private set; }
    public List<Vector2> ScrapColorCoords { get; private set; }

    public ScrapContainerParameters(int id, float weight, List<Vector2> scrapColorCoords)
    {
        ID = id;
        Weight = weight;
        ScrapColorCoords = scrapColorCoords;
    }

    public void AddScrap(float weight)
    {
        // Mutates this struct instance; a copy returned by a property getter would not see the
        // added weight.
        Weight += weight;
    }

    public bool Equals(ScrapContainerParameters other)
    {
        // Weight, name and coordinates are ignored, so two values with the same ID compare equal.
        return ID == other.ID;
    }
}
