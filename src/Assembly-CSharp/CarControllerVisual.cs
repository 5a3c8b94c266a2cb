/*
 * A serializable pair of vectors, acceleration and RollAxis, with no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class CarControllerVisual
{
    public Vector3 acceleration;
    public Vector3 RollAxis;
}
