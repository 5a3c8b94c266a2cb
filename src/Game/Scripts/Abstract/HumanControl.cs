/*
 * Moves a humanoid rigidbody along an input direction and feeds the animator its speed, turn and
 * run parameters. Input is accepted only while the input handler is active.
 */
using UnityEngine;
using DG.Tweening;

public class HumanControl : MonoBehaviour
{
    [SerializeField] HumanInputHandler inputHandler;
    [SerializeField] Animator animator;
    [SerializeField] Rigidbody rBody;
    [SerializeField] float currentSpeed;
    private float rotationStep = 0;
    float angle;
    float angleSigned;
    private readonly string VALUE = "Value";

    private void Start()
    {
    }

    public void UpdateCarPosition(Vector3 inputDelta)
    {
        // When input is off, Move(0) damps the speed value toward zero and moves nothing.
        if (!inputHandler.IsActive) { Move(0f); return; }

        angle = Vector3.Angle(Vector3.left, inputDelta);
        angleSigned = Vector3.SignedAngle(Vector3.left, inputDelta, Vector3.up);
        Debug.Log("Angle: " + angleSigned);

        Move(currentSpeed);

        Rotate(inputDelta);
    }

    private void Move(float speed, float slowDown = 0.15f)
    {
        animator.SetFloat(VALUE, speed, 0.5f, 0.02f);
        // The step is forward times |speed| times fixedDeltaTime times slowDown: speed 5 gives 5 ×
        // 0.02 × 0.15 = 0.015 units per call.
        rBody.MovePosition(rBody.position + transform.forward * Mathf.Abs(speed) * Time.fixedDeltaTime * slowDown);
    }

    private void Rotate(Vector3 inputVector)
    {
        // The blend factor is fixedDeltaTime × 0.1 plus rotationStep: 0.002 before Activate and
        // 0.152 after it with a 0.02 step, so turning stays very slow until activated.
        var rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(inputVector), Time.fixedDeltaTime * 0.1f + rotationStep);
        rBody.MoveRotation(rotation);
        // A signed angle of 90 or -90 degrees from left maps Direction to 1 or -1.
        animator.SetFloat("Direction", (angleSigned) / 90, 0.2f, 0.015f);
    }

    public void ForceBreak()
    {
        animator.SetFloat(VALUE, 0f, 0.05f, 0.1f);
        Move(0);
    }

    public void Run()
    {
        animator.SetBool("Run", true);
    }

    public void Idle()
    {
        animator.SetBool("Run", false);
    }

    public void Activate()
    {
        inputHandler.SetActive(true);
        rotationStep = 0.15f;
    }

    public void Deactivate()
    {
        inputHandler.SetActive(false);
    }
}
