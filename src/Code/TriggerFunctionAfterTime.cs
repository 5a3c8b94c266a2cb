/*
 * Plays a sound, waits a fixed time, then invokes triggerFunctionCall when the type is CALL;
 * Trigger must be run as a coroutine by a MonoBehaviour.
 */
using System;
using System.Collections;
using UnityEngine;

public enum FunctionType
{
    CALL
}

public class TriggerFunctionAfterTime
{
    public Action triggerFunctionCall;

    private readonly AudioSource sound;
    private readonly float time;
    private readonly FunctionType functionType;

    public TriggerFunctionAfterTime(AudioSource sound, float time, FunctionType functionType)
    {
        this.sound = sound;
        this.time = time;
        this.functionType = functionType;
    }

    public IEnumerator Trigger()
    {
        sound.Play();

        yield return new WaitForSeconds(time);

        // The action is read after the wait, so one assigned during the wait is the one that runs;
        // null is skipped.
        if (functionType == FunctionType.CALL)
            triggerFunctionCall?.Invoke();
    }
}
