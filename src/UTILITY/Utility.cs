/*
 * Extension helpers for random vectors, clamping, event-trigger listeners and simple animations
 * that run frame by frame. Each animation method starts a coroutine on
 * MonoBehaviourSingleton.Instance, which must exist before the call. The coroutine stores the
 * starting value and each frame lerps from it toward the target by elapsed time over duration. It
 * runs the optional callback once the value is within 0.01 of the target.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Utility
{
    /// <summary>
    /// Each axis is drawn separately with the float Random.Range, which includes both min and max,
    /// so the point can lie on the box surface.
    /// </summary>
    public static Vector3 RandomPointInBounds(this Bounds bounds)
    {
        return new Vector3(
            UnityEngine.Random.Range(bounds.min.x, bounds.max.x),
            UnityEngine.Random.Range(bounds.min.y, bounds.max.y),
            UnityEngine.Random.Range(bounds.min.z, bounds.max.z)
        );
    }

    public static float CastLimit(this float value, float min, float max)
    {
        return Mathf.Clamp(value, min, max);
    }

    /// <summary>
    /// The 10f literal selects the float overload, so each component is a fractional value from 0
    /// to 10.
    /// </summary>
    public static Vector3 RandomVector3()
    {
        return new Vector3(UnityEngine.Random.Range(0, 10f), UnityEngine.Random.Range(0, 10f), UnityEngine.Random.Range(0, 10f));
    }

    // For Smart TV
    public static void SetListener(this UnityEngine.EventSystems.EventTrigger eventTrigger, Action action, UnityEngine.EventSystems.EventTriggerType triggerType)
    {
        // Each call appends a new entry, so registering the same action twice makes it run twice
        // per event. The event data is ignored.
        var entry = new UnityEngine.EventSystems.EventTrigger.Entry();
        entry.eventID = triggerType;
        entry.callback.AddListener((eventData) => { action(); });
        eventTrigger.triggers.Add(entry);
    }

    public static void Move(this Transform transform, Vector3 targetPos, float duration, Action callback = null)
    {
        // Duration is in milliseconds, because the coroutine adds Time.deltaTime times 1000 each
        // frame.
        MonoBehaviourSingleton.Instance.StartCoroutine(MoveLinear(transform, targetPos, duration, callback));
    }

    private static IEnumerator MoveLinear(Transform transform, Vector3 targetPos, float duration, Action callback = null)
    {
        float curTime = 0;
        Vector3 curPos = transform.position;

        while (Vector3.Distance(transform.position, targetPos) > 0.01)
        {
            // Progress grows by at least 1 each frame, even when deltaTime is 0. At 60 fps about
            // 16.7 is added, so a duration of 500 ends in about 30 frames.
            curTime += Mathf.Max(Time.deltaTime * 1000, 1);
            // Clamping keeps the lerp factor at 1 or below, so the last step lands exactly on the
            // target and the distance test ends the loop.
            curTime = Mathf.Min(curTime, duration);
            transform.position = Vector3.Lerp(curPos, targetPos, curTime / duration);
            yield return null;
        }

        callback?.Invoke();
    }

    public static void LocalMove(this Transform transform, Vector3 targetPos, float duration, Action callback = null)
    {
        MonoBehaviourSingleton.Instance.StartCoroutine(LocalMoveLinear(transform, targetPos, duration, callback));
    }

    private static IEnumerator LocalMoveLinear(Transform transform, Vector3 targetPos, float duration, Action callback = null)
    {
        float curTime = 0;
        Vector3 curPos = transform.localPosition;

        while (Vector3.Distance(transform.localPosition, targetPos) > 0.01)
        {
            curTime += Mathf.Max(Time.deltaTime * 1000, 1);
            curTime = Mathf.Min(curTime, duration);
            transform.localPosition = Vector3.Lerp(curPos, targetPos, curTime / duration);
            yield return null;
        }

        callback?.Invoke();
    }

    public static void Scale(this Transform transform, Vector3 targetScale, float duration, Action callback = null)
    {
        MonoBehaviourSingleton.Instance.StartCoroutine(ScaleLinear(transform, targetScale, duration, callback));
    }

    private static IEnumerator ScaleLinear(Transform transform, Vector3 targetScale, float duration, Action callback = null)
    {
        float curTime = 0;
        Vector3 curScale = transform.localScale;

        // Unlike the other animations, this loop also stops once curTime reaches duration.
        while (Vector3.Distance(transform.localScale, targetScale) > 0.01 && curTime < duration)
        {
            curTime += Mathf.Max(Time.deltaTime * 1000, 1);
            curTime = Mathf.Min(curTime, duration);
            transform.localScale = Vector3.Lerp(curScale, targetScale, curTime / duration);
            yield return null;
        }

        callback?.Invoke();
    }

    public static void Fade(this TextMeshProUGUI textMesh, float alpha, float duration, Action callback = null)
    {
        MonoBehaviourSingleton.Instance.StartCoroutine(TextFade(textMesh, alpha, duration, callback));
    }

    private static IEnumerator TextFade(TextMeshProUGUI textMesh, float alpha, float duration, Action callback = null)
    {
        float curTime = 0;
        float curAlpha = textMesh.alpha;

        // curAlpha keeps the starting alpha, so the fade is linear from that value rather than
        // from each frame's result.
        while (Mathf.Abs(textMesh.color.a - alpha) > 0.01)
        {
            curTime += Mathf.Max(Time.deltaTime * 1000, 1);
            curTime = Mathf.Min(curTime, duration);
            textMesh.alpha = Mathf.Lerp(curAlpha, alpha, curTime / duration);
            yield return null;
        }

        callback?.Invoke();
    }

    public static void AnchoreMove(this RectTransform rectTransform, Vector2 targetAnchorePos, float duration, Action callback = null)
    {
        MonoBehaviourSingleton.Instance.StartCoroutine(AnchoreMoveLinear(rectTransform, targetAnchorePos, duration, callback));
    }

    private static IEnumerator AnchoreMoveLinear(RectTransform rectTransform, Vector2 targetAnchorePos, float duration, Action callback = null)
    {
        float curTime = 0;
        Vector2 curAnchorePos = rectTransform.anchoredPosition;

        // The Vector2 values are widened to Vector3 with z at 0, and the lerped Vector3 is
        // narrowed back, which drops z.
        while (Mathf.Abs(Vector3.Distance(rectTransform.anchoredPosition, targetAnchorePos)) > 0.01)
        {
            curTime += Mathf.Max(Time.deltaTime * 1000, 1);
            curTime = Mathf.Min(curTime, duration);
            rectTransform.anchoredPosition = Vector3.Lerp(curAnchorePos, targetAnchorePos, curTime / duration);
            yield return null;
        }

        callback?.Invoke();
    }

    public static void DelayTime(float delay, Action callback)
    {
        MonoBehaviourSingleton.Instance.StartCoroutine(Delay(delay, callback));
    }

    private static IEnumerator Delay(float delay, Action callback)
    {
        // WaitForSeconds uses scaled time, so this delay is in seconds and stalls while
        // Time.timeScale is 0.
        yield return new WaitForSeconds(delay);

        callback?.Invoke();
    }

    /// <summary>
    /// The caller must start this with StartCoroutine. action receives fractions from 0 up to just
    /// below 1, one per frame, and then exactly 1. With a duration of 0 or less, only action(1)
    /// runs.
    /// </summary>
    public static IEnumerator ActionOverSeconds(float duration, Action<float> action)
    {
        for (float time = 0; time < duration; time += Time.deltaTime)
        {
            action(time / duration);
            yield return null;
        }

        action(1f);
    }
}
