using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct ScrapContainerParameters
{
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
        Weight += weight;
    }
}
