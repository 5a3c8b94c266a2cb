/*
 * Shared base for vehicles. It holds the rigidbody, speed and rotation settings, and empty virtual
 * hooks for subclasses to override. Subclasses also write the angle fields as working state.
 */
using UnityEngine;

public abstract class VehicleController : MonoBehaviour
{
    [Header("Please assign values in the Editor")]

    [SerializeField]
    protected Rigidbody rBody;

    [SerializeField]
    protected WheelBase wheelBase;

    [SerializeField]
    protected float moveSpeed;

    [SerializeField]
    protected float slowDownSpeed;

    [SerializeField]
    protected float maxRotationStep;

    [SerializeField]
    protected float rotationStepLerpSpeed;

    /// <summary>
    /// Current turning rate, eased toward maxRotationStep by subclasses.
    /// </summary>
    protected float rotationStep;

    protected float angle;

    /// <summary>
    /// Signed input angle in degrees: positive turns one way, negative the other.
    /// </summary>
    protected float angleSigned;

    protected virtual void Start()
    {

    }

    protected virtual void UpdateState(Vector3 inputDelta)
    {
    }

    protected virtual void Move(float speedInput, float slowDown)
    {
    }

    protected virtual void Steer(Vector3 inputVector)
    {
    }

    public virtual void SlowDown(float lerpSpeed)
    {
    }

    public virtual void ForceBreak()
    {
    }

    protected enum WheelBase
    {
        wheels,
        caterpillar,
        /// <summary>
        /// DiggerController uses none to skip steering and driving.
        /// </summary>
        none
    }
}
