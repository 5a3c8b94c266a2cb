/*
 * Drives a singleton camera rig. While a follow target is set, each frame copies that target's
 * world position and rotation, and public methods snap the rig to fixed world poses set in the
 * inspector. Border transitions tween the rig to the border pose while tweening
 * RenderSettings.fogEndDistance in Late update, then invoke a caller callback. Other code reaches
 * the rig through the static Instance set in Awake, and converts world points to viewport space
 * through the wrapped Camera.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class GameCamera : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake, and later instances destroy themselves.
    /// </summary>
    public static GameCamera Instance;
    [SerializeField]
    private Camera _camera;
    [SerializeField]
    [Header("Unlock human position")]
    private Vector3 _humanOffsetPos;
    [SerializeField]
    private Vector3 _humanOffsetRot;
    [SerializeField]
    [Header("Upgrade lift position")]
    private Vector3 _vehicleOffsetPos;
    [SerializeField]
    private Vector3 _vehicleOffsetRot;
    [SerializeField]
    [Header("Day complete position")]
    private Vector3 _dayCompleteOffsetPos;
    [SerializeField]
    private Vector3 _dayCompleteOffsetRot;
    [SerializeField]
    [Header("Border animation position")]
    private Vector3 _borderOffsetPos;
    [SerializeField]
    private Vector3 _borderOffsetRot;
    [SerializeField]
    [Header("FOG PARAMS")]
    private float _normalFogEnd;
    [SerializeField]
    private float _borderAnimFogEnd;
    [SerializeField]
    [Header("CONFETTI PARAMS")]
    private ParticleSystem _conffetiParticle;
    /// <summary>
    /// Transform whose world pose is copied every frame, and while it is null the rig stays where
    /// it was placed.
    /// </summary>
    private Transform _follow;
    private bool _disableFollowing;
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // Destroys the duplicate's whole GameObject, not just this component.
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        if (!_disableFollowing)
        {
            if (_follow != null)
            {
                transform.position = _follow.position;
                transform.rotation = _follow.rotation;
            }
        }
    }

    private void UpdatePosition(Vector3 newPosition)
    {
        transform.position = newPosition;
    }

    public float GetLocalEularYAngle()
    {
        // Unity keeps the local Euler Y angle in 0..360, and values above 180 are mapped to
        // negative, so 270 returns -90 and 90 returns 90.
        var y = Math.Abs(transform.localEulerAngles.y);
        return y > 180 ? y - 360 : y;
    }

    public Vector3 WorldToViewportPoint(Vector3 worldPos)
    {
        return _camera.WorldToViewportPoint(worldPos);
    }

    /// <summary>
    /// While a follow target is set, Update overwrites these fixed poses on the next frame, so
    /// clear it with SetFollowTransform(null) first.
    /// </summary>
    public void SetHumanOffset()
    {
        UpdatePosition(_humanOffsetPos);
        transform.eulerAngles = _humanOffsetRot;
    }

    public void SetVehicleOffset()
    {
        UpdatePosition(_vehicleOffsetPos);
        transform.eulerAngles = _vehicleOffsetRot;
    }

    public void SetDayCompleteOffset()
    {
        UpdatePosition(_dayCompleteOffsetPos);
        transform.eulerAngles = _dayCompleteOffsetRot;
    }

    private void SetBorderAnimationOffset()
    {
        UpdatePosition(_borderOffsetPos);
    }

    public void PrepareForBorderAnimation(Transform startPoint, Action callback)
    {
        // All tweens start at time 0 and the sequence lasts 0.8 s. Both fog tweens write
        // fogEndDistance and overlap for the first 0.6 s, and from 0.6 s to 0.8 s only the second
        // one, heading to 0.01, changes it.
        var sequence = DOTween.Sequence();
        sequence.Append(
        DOTween.To(x => RenderSettings.fogEndDistance = x, _normalFogEnd, 0.6f, 0.6f)
        .SetUpdate(UpdateType.Late));
        sequence.Insert(0,
        DOTween.To(x => RenderSettings.fogEndDistance = x, _borderAnimFogEnd, 0.01f, 0.8f)
        .SetUpdate(UpdateType.Late));
        sequence.Insert(0,
        transform.DOMove(_borderOffsetPos, 0.8f).SetUpdate(UpdateType.Late));
        sequence.Insert(0,
        transform.DORotate(_borderOffsetRot, 0.8f).SetUpdate(UpdateType.Late));
        // DOTween sequences play automatically, so the callback fires once the 0.8 s sequence
        // completes without any explicit Play call.
        sequence.OnComplete(() => callback());
    }

    public void LookAtBorders(Action onUpdateAction, Action callback)
    {
        // Returns the fog from _borderAnimFogEnd to _normalFogEnd over 0.5 s while moving and
        // rotating to the border pose, and calls onUpdateAction on every sequence update.
        var sequence = DOTween.Sequence();
        sequence.Append(
        DOTween.To(x => RenderSettings.fogEndDistance = x, _borderAnimFogEnd, _normalFogEnd, 0.5f)
        .SetUpdate(UpdateType.Late));
        sequence.Insert(0,
            transform.DOMove(_borderOffsetPos, 0.5f).SetUpdate(UpdateType.Late));
        sequence.Insert(0,
            transform.DORotate(_borderOffsetRot, 0.5f).SetUpdate(UpdateType.Late));
        sequence.OnUpdate(() => onUpdateAction());
        sequence.OnComplete(() => callback());
    }

    /// <summary>
    /// Passing null stops Update from copying any pose, leaving the rig at its current placement.
    /// </summary>
    public void SetFollowTransform(Transform newFollow)
    {
        _follow = newFollow;
    }
}
