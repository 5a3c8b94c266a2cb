/*
 * EndingPoint starts a coroutine on this object that waits the given seconds, then runs the
 * trigger's coroutine nested inside it, so the trigger's call comes after those seconds plus the
 * trigger's own time.
 */
using System.Collections;
using UnityEngine;

public class TimerController : MonoBehaviour
{
    public static TimerController Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void EndingPoint(float seconds, TriggerFunctionAfterTime trigger)
    {
        StartCoroutine(WaitEndingPoint(seconds, trigger));
    }

    private IEnumerator WaitEndingPoint(float seconds, TriggerFunctionAfterTime trigger)
    {
        yield return new WaitForSeconds(seconds);
        yield return trigger.Trigger();
    }
}
