/*
 * Turns a mouse drag into HumanControl movement: the press point is stored, each hold sends the
 * offset from it, release forces a stop.
 */
using UnityEngine;

public class HumanInputHandler : InputHandler
{
    [SerializeField] private HumanControl humanControl;

    private Vector3 startPos;

    public override void OnMouseButtonDown(Vector3 inputStartPos)
    {
        startPos = inputStartPos;
    }

    public override void OnMouseButtonHold(Vector3 inputCurrentPos)
    {
        // The offset's x and y become x and z with y zero, so an offset of (10, 50, 0) sends (10,
        // 0, 50).
        Vector3 delta = inputCurrentPos - startPos;
        humanControl.UpdateCarPosition(new Vector3(delta.x, 0f, delta.y));
    }

    public override void OnMouseButtonUp()
    {
        humanControl.ForceBreak();
    }

    public override void OnUpdatePosition()
    {
    }

    public override void OnUnsubscribe()
    {
    }
}
