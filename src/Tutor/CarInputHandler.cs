/*
 * Turns pointer events into world-space positions and passes them to the public delegates, and
 * also turns the wheel meshes. Start must run before the first event, and every delegate must be
 * assigned, since each is invoked directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class CarInputHandler : InputHandler
{
    [SerializeField] private List<Transform> wheels;

    private Camera inputCamera;

    Vector3 _inputDelta;
    Vector3 _startPoint;

    public System.Action<Vector3> OnInputDown;
    public System.Action OnInputUp;
    public System.Action OnInputEnd;
    public System.Action<Vector3> OnInputUpdate;

    private void Start()
    {
        inputCamera = FindObjectOfType<GameCamera>().GetComponent<Camera>();
    }

    public override void OnMouseButtonDown(Vector3 inputStartPos)
    {
        OnInputDown(GetInputWorldPosition(inputStartPos));
    }
    public override void OnMouseButtonHold(Vector3 inputCurrentPos)
    {
        OnInputUpdate(GetInputWorldPosition(inputCurrentPos));
    }

    public override void OnMouseButtonUp()
    {
        // OnInputUp always fires before OnInputEnd.
        OnInputUp();
        OnInputEnd();
    }

    public override void OnUpdatePosition()
    {
        var inputCurrentPos = Input.mousePosition;
    }

    public override void OnUnsubscribe()
    {
        
    }

    public void TurnWheels(Vector2 direction)
    {
        // Atan2(x, y) measures from the +y axis toward +x, so (0,1) gives 0° and (1,0) gives 90°
        // of yaw.
        var rotation = Quaternion.Euler(0f, Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg, 0f);
        wheels.ForEach(x => x.localRotation = rotation);
    }

    public void ResetWheels()
    {
        wheels.ForEach(x => x.localRotation = Quaternion.identity);
    }

    Vector3 GetInputWorldPosition(Vector3 input)
    {
       // Subtracting the camera's z + 10 sets the depth: mouse z 0 with the camera at z -20 gives
       // depth 10.
       return inputCamera.ScreenToWorldPoint(input - new Vector3(0f, 0f, inputCamera.transform.position.z + 10));
    }
}
