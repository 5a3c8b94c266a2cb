/*
 * Drives a hovering vehicle that carries a hanging magnet, built on the shared vehicle base. Each
 * physics step forwards input to the handler and spins the rotors. When a wheel base is set, it
 * also raycasts down to ease the body toward ground height and yaw it toward the input. It then
 * calls UpdateState for magnet rope length and body tilt, and Move for horizontal thrust; both
 * read the angle and angleSigned computed here.
 */
using DG.Tweening;
using UnityEngine;

public class HelicopterController : VehicleController
{
    [Header("Please assign values in the Editor")]
    [SerializeField]
    private InputControl input;

    [SerializeField]
    private CarInputHandler inputHandler;

    [SerializeField]
    private Transform child;

    [SerializeField]
    private Transform holder;

    [SerializeField]
    private Transform magnetTrans;

    [SerializeField]
    private Transform maxHeightPoint;

    [SerializeField]
    private Transform rotorBig;

    [SerializeField]
    private Transform rotorSmall;

    [SerializeField]
    private LineRenderer magnetLine;

    [SerializeField]
    private float driftLerpSpeed;

    [SerializeField]
    private float sideDriftScale;

    [SerializeField]
    private float forwardDriftScale;

    [SerializeField]
    private float height;

    [SerializeField]
    private float rotorSpeed;

    private RaycastHit rHit;

    private float magnetNormalizedHeight;

    protected override void Start()
    {
        base.Start();
        input.Subscribe(inputHandler);
    }

    private void FixedUpdate()
    {
        // When Current is zero the handler gets Previous, so a released stick still passes a
        // non-zero direction if Previous has one.
        if (input.Current.magnitude > 0)
            inputHandler.TurnWheels(input.Current);
        else if (input.Previous.magnitude > 0)
            inputHandler.TurnWheels(input.Previous);

        // Rotor spin follows rotorSpeed, which UpdateState eases toward 1 under input and 0.5 at
        // rest.
        rotorBig.Rotate(0, 0, rotorSpeed*5400*Time.fixedDeltaTime);
        rotorSmall.Rotate(0, rotorSpeed *2000* Time.fixedDeltaTime, 0);


        if (wheelBase == WheelBase.none)
            return;

        Vector2 dir = input.Current;
        Vector3 inputVector = transform.InverseTransformVector(new Vector3(dir.x, 0, dir.y));

        if (Physics.Raycast(transform.position, -transform.up, out rHit, 100))
        {
            height = Mathf.Lerp(height, rHit.distance, Time.fixedDeltaTime* 5);
            angle = Vector3.Angle(transform.forward, new Vector3(dir.x, 0, dir.y));
            angleSigned = Vector3.SignedAngle(transform.forward, new Vector3(dir.x, 0, dir.y), Vector3.up);

            Vector3 pos = transform.position;
            // Hover target is two units above the hit point; the Lerp closes 10×fixedDeltaTime of
            // the gap, e.g. 20% per 0.02 s step.
            pos.y = rHit.point.y + 2;

            transform.position = Vector3.Lerp(transform.position, pos, Time.fixedDeltaTime * 10);
            // Yaw per step is angleSigned×rotationStep/500, e.g. 90° with rotationStep 5 turns
            // 0.9°.
            transform.rotation *= Quaternion.Euler(0, angleSigned * (rotationStep / 500.0f), 0);

            rotationStep = Mathf.Lerp(rotationStep, maxRotationStep, rotationStepLerpSpeed);
        }

        UpdateState(inputVector);

        // When the raycast misses, angle keeps its last value; at exactly 90 neither branch runs,
        // so no thrust is applied that step.
        if (angle < 90)
        {
            Move(1, 1);
        }
        else if (angle > 90)
        {
            Move(-1, 1);
        }
    }

    protected override void UpdateState(Vector3 inputDelta)
    {
        if (Physics.Raycast(transform.position, Vector3.down, out rHit, 100))
        {
            // Ground distance 2 maps to 0 and 7.85 to 1, e.g. 4.925 gives 0.5; clamping keeps the
            // rope (×6.1) between 0 and 6.1.
            magnetNormalizedHeight = Mathf.Clamp01((rHit.distance - 2f) / 5.85f);
        }

        magnetLine.SetPosition(1, Vector3.up * magnetNormalizedHeight*6.1f);
        magnetTrans.localPosition = Vector3.up * (magnetNormalizedHeight * 6.1f - 2f);

        Vector3 vel = rBody.velocity;
        float mag = Mathf.Clamp01(inputDelta.magnitude);

        vel.y = 0;

        if (mag > 0)
        {
            rBody.angularDrag = 7.8f;
            child.localRotation = Quaternion.Lerp(child.localRotation, Quaternion.Euler(Mathf.Sign(rBody.velocity.z) * sideDriftScale * Mathf.Clamp(vel.magnitude, 0, 7), 0, 0), Time.fixedDeltaTime * driftLerpSpeed);

            rBody.rotation = Quaternion.Lerp(child.rotation, Quaternion.Euler(0, angleSigned * (rotationStep / 600.0f), 0), Time.fixedDeltaTime * 40 * driftLerpSpeed);

            rotorSpeed = Mathf.Lerp(rotorSpeed, 1, Time.fixedDeltaTime * 5);
        }
        else
        {
            rotorSpeed = Mathf.Lerp(rotorSpeed, 0.5f, Time.fixedDeltaTime * 5);
            rBody.angularDrag = 7.8f;
            child.localRotation = Quaternion.Lerp(child.localRotation, Quaternion.Euler(0, angleSigned * -500 * Time.fixedDeltaTime, 0), Time.fixedDeltaTime * driftLerpSpeed);
        }
    }

    protected override void Move(float speedInput, float slowDown)
    {
        Vector3 vel = rBody.velocity;
        vel.y = 0;
        // Speeds under 10 count as 10, so slow craft get 35/10=3.5 clamped to 2× thrust; at speed
        // 35 the factor is 1 and from 70 up it is 0.5.
        Vector3 velocity = holder.forward *3.5f* moveSpeed * speedInput*Mathf.Clamp(35/(vel.magnitude < 10 ? 10 : vel.magnitude),0.5f,2) ;
        velocity = Vector3.Lerp(rBody.velocity,velocity, 1 * Time.fixedDeltaTime);

        // The rigidbody's own vertical velocity is kept, so only horizontal motion is steered
        // here.
        rBody.velocity = new Vector3(velocity.x, rBody.velocity.y, velocity.z);

        if (angle > 90)
        {
            child.localRotation = Quaternion.Lerp(child.localRotation, Quaternion.Euler(-sideDriftScale*2, 0, 0), Time.fixedDeltaTime * driftLerpSpeed);
        }

        rBody.rotation = Quaternion.Lerp(child.rotation,Quaternion.Euler(0, angleSigned * (rotationStep / 300.0f), 0), Time.fixedDeltaTime*driftLerpSpeed);

    }

    protected override void Steer(Vector3 inputVector)
    {
    }

    /// <summary>
    /// Ignores s and eases the child model back to level while keeping its current yaw.
    /// </summary>
    public override void SlowDown(float s)
    {
        float curY = transform.rotation.eulerAngles.y;
        Quaternion currentRot = Quaternion.Euler(transform.rotation.eulerAngles.x % 360, curY % 360, transform.rotation.eulerAngles.z % 360);
        Quaternion targetRot = Quaternion.Euler(0, curY % 360, 0);

        child.rotation = Quaternion.Lerp(currentRot, targetRot, Time.fixedDeltaTime * 5);
    }

    public override void ForceBreak()
    {
        // Keeps only the vertical part of the velocity, plus a tiny upward nudge.
        rBody.velocity = Vector3.Project(rBody.velocity,Vector3.up) + Vector3.up*0.1f*Time.deltaTime;
    }

    public void UpdateMagnetLine()
    {
        // Same mapping as UpdateState, but scaled by maxHeightPoint's height instead of the fixed
        // 6.1.
        magnetLine.SetPosition(1, Vector3.up * magnetNormalizedHeight * maxHeightPoint.position.y);
        magnetTrans.localPosition = Vector3.up * (magnetNormalizedHeight * maxHeightPoint.localPosition.y - 2f);
    }

    public void SetMagnetHeight(float percent,float duration)
    {
        // Tweens the child level at the current yaw over 0.5 s and the holder back to zero local
        // rotation over 0.6 s.
        Quaternion targetRot = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);

        child.DORotateQuaternion(targetRot, 0.5f);
        holder.DOLocalRotate(new Vector3(0, 0, 0), 0.6f);
    }
}
