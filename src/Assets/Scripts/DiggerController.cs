/*
 * Drives a tracked digging vehicle from an InputControl stick. On each physics step it turns the
 * input into a local-space direction, raises or lowers a child transform, and switches the wheel
 * base. It then turns the rigidbody and drives it at a fixed speed. Releasing the input starts a
 * short braking coroutine that raycasts down from a dig point. That raycast cuts any DiggingTile
 * it hits and sets values on a Noise component.
 */
using DG.Tweening;
using UnityEngine;

public class DiggerController : VehicleController
{
    [Header("Please assign values in the Editor")]
    [SerializeField]
    private InputControl input;

    [SerializeField]
    private CarInputHandler inputHandler;

    [SerializeField]
    private Transform child;

    [SerializeField]
    private Transform digPoint;

    [SerializeField]
    private AnimationCurve breakCurve;

    [SerializeField]
    private LayerMask layerMaskDig;

    protected override void Start()
    {
        base.Start();

        input.OnReleased += PreBreak;
    }

    private void FixedUpdate()
    {
        // While input is released, the wheels keep the last direction held instead of snapping
        // back.
        if (input.Current.magnitude > 0)
            inputHandler.TurnWheels(input.Current);
        else if (input.Previous.magnitude > 0)
            inputHandler.TurnWheels(input.Previous);

        // The input is expressed in local space, so angles are measured against the vehicle's own
        // forward axis.
        Vector3 inputVector = transform.InverseTransformVector(new Vector3(input.Current.x, 0, input.Current.y));
        angleSigned = Vector3.SignedAngle(Vector3.forward, inputVector, Vector3.up);
        angle = Vector3.Angle(Vector3.forward, inputVector);

        UpdateState(inputVector);

        // UpdateState has just set wheelBase to none when there is no input, so steering and
        // driving are skipped.
        if (wheelBase == WheelBase.none)
            return;

        // rotationStep eases toward maxRotationStep, so turning accelerates over successive steps.
        rotationStep = Mathf.Lerp(rotationStep, maxRotationStep, rotationStepLerpSpeed);
        Steer(inputVector);

        // Input ahead of the vehicle drives forward and input behind drives backward; exactly 90
        // degrees drives neither way.
        if (angle < 90)
        {
            Move(1, 1);
        }
        else if (angle > 90)
        {
            Move(-1, 1);
        }
    }

    protected override void Move(float speedInput, float slowDown)
    {
        // Horizontal speed is replaced outright at moveSpeed, while the current y speed is kept
        // along the vehicle's up axis. The slowDown argument is not used.
        rBody.velocity = transform.forward * moveSpeed * speedInput + transform.up*rBody.velocity.y;
    }

    protected override void Steer(Vector3 inputVector)
    {
        // Turns by a fraction of the input angle each step; for example, angleSigned 90 and
        // rotationStep 10 give 90 × 0.05 = 4.5 degrees.
        transform.rotation *= Quaternion.Euler(0, angleSigned * (rotationStep / 200.0f), 0);
    }

    public override void SlowDown(float s)
    {
    }

    public override void ForceBreak()
    {
    }

    private void PreBreak()
    {
        inputHandler.ResetWheels();

        // Removes the vertical component, keeping only horizontal motion to brake from.
        Vector3 vel = Vector3.ProjectOnPlane(rBody.velocity, Vector3.down);

        StartCoroutine(Utility.ActionOverSeconds(0.3f, (p) =>
        {
            float lerpV = breakCurve.Evaluate(p);
            // The down and up terms cancel, so the result is (1 - lerpV) × vel; at lerpV 0.5 the
            // vehicle moves at half its captured speed.
            rBody.velocity = Vector3.Lerp(vel, Vector3.down, lerpV) + lerpV*Vector3.up;

            // The dig check runs on every callback whose progress exceeds 0.9, not just once.
            if (p>0.9f)
            {
                RaycastHit rh;

                if (Physics.Raycast(digPoint.position, -transform.up, out rh, Mathf.Infinity, layerMaskDig))
                {
                    var noise = rh.collider.gameObject.GetComponent<Noise>();

                    if (noise)
                        noise.SetValues(0.3f, 30.3121f);

                    DiggingTile dt;

                    // The tile is looked up from the hit collider's parents, so child colliders of
                    // a tile also count.
                    if (dt = rh.collider.gameObject.GetComponentInParent<DiggingTile>())
                    {
                        dt.Cut(0.3f);
                    }
                }
            }
        }));
    }

    protected override void UpdateState(Vector3 inputDelta)
    {
        // For example, mag 0.5 lifts the child to y 0.075 and sets angular drag to 0.25. With no
        // input, the child drops to -0.15 and a drag of 7 stops spinning.
        float mag = Mathf.Clamp01(inputDelta.magnitude);

        if(mag > 0)
        {
            child.DOLocalMove(new Vector3(0, 0.15f*mag, 0), 0.3f);
            wheelBase = WheelBase.caterpillar;
            rBody.angularDrag = 0.5f*mag;
        }
        else
        {
            child.DOLocalMove(new Vector3(0, -0.15f, 0), 0.3f);
            wheelBase = WheelBase.none;
            rBody.angularDrag = 7;
        }
    }
}
