/*
 * Serializable pair of horizontal and vertical movement values with no behaviour of its own.
 */
using System;

[Serializable]
public class MovementManager
{
    public float horizontalMovement;
    public float verticalMovement;
}
