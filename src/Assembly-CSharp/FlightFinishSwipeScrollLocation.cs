/*
 * A serializable open flag for a location, cleared by Reset.
 */
using System;

[Serializable]
public class FlightFinishSwipeScrollLocation
{
    public bool IsOpened;

    public void Reset()
    {
        IsOpened = false;
    }
}
