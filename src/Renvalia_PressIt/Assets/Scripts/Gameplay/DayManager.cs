/*
 * Holds the day state, STARTED being the only value, on the static Instance set in Awake.
 */
using UnityEngine;

public enum DayState
{
    STARTED
}

public class DayManager : MonoBehaviour
{
    public static DayManager Instance;

    public DayState dayState;

    private void Awake()
    {
        Instance = this;
    }
}
