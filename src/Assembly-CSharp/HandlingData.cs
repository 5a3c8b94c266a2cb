/*
 * Serializable forward and backward speed values for a vehicle.
 */
using System;

[Serializable]
public class HandlingData
{
    public float forwardSpeed;
    public float backwardSpeed;
}
