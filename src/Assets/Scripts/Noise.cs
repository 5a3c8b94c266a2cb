/*
 * Stores an amplitude and a frequency, set in the inspector or replaced together by SetValues.
 */
using UnityEngine;

public class Noise : MonoBehaviour
{
    [SerializeField] private float amplitude;
    [SerializeField] private float frequency;

    public void SetValues(float amplitude, float frequency)
    {
        this.amplitude = amplitude;
        this.frequency = frequency;
    }
}
