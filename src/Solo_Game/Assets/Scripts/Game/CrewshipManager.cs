/*
 * Exposes an overload timer start event to subscribe to or invoke, via the static Instance set in
 * Awake.
 */
using UnityEngine;
using UnityEngine.Events;

public class CrewshipManager : MonoBehaviour
{
    public static CrewshipManager Instance;

    public UnityEvent OnOverloadTimerStart = new UnityEvent();

    private void Awake()
    {
        Instance = this;
    }
}
