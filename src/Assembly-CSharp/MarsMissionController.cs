/*
 * A static event slot carrying an int, null until something subscribes.
 */
using System;

public static class MarsMissionController
{
    public static Action<int> OnAsteroidPoor;
}
