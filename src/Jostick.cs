/*
 * An on-screen joystick handler. On touch down it puts the joystick graphic at the touch point and
 * fades it in. On hold it moves the knob by the clamped offset from the start and writes a scaled
 * movement to the MovementManager. On release or unsubscribe it fades out. The DOTween fades use
 * SetUpdate(true) so they run regardless of Time.timeScale.
 */
using DG.Tweening;
using UnityEngine;

public class Joystick : InputHandler
{
    [SerializeField]
    private Canvas mainCanvas;
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private RectTransform joystickRectTransform;
    [SerializeField]
    private RectTransform pointRectTransform;
    private Vector2 _startPos;
    private Vector2 _deltaPos;
    /// <summary>
    /// Set back to true when a hide fade completes, or when InputControl calls ResetFirstTouch.
    /// </summary>
    public bool firstTouch = true;

    public override void OnMouseButtonDown(Vector3 inputStartPos)
    {
        var heightFactor = (Screen.height / mainCanvas.scaleFactor);
        var widthFactor  = (Screen.width / mainCanvas.scaleFactor);
        _startPos        = new Vector2(inputStartPos.x, inputStartPos.y);
        // The world point is doubled and shifted by half the scaled screen size. For example, with
        // a width of 1080, a scale factor of 1 and x 0, the local x is -540.
        joystickRectTransform.localPosition = new Vector2(_startPos.x*2 - widthFactor/2, _startPos.y*2 - heightFactor/2);
        ShowJoystick();
    }

    public override void OnMouseButtonHold(Vector3 inputCurrentPos)
    {
        var heightFactor      = (Screen.height / mainCanvas.scaleFactor);
        var widthFactor       = (Screen.width / mainCanvas.scaleFactor);
        var currentPos        = new Vector2(inputCurrentPos.x - _startPos.x, inputCurrentPos.y - _startPos.y);
        // Each axis is clamped to ±0.5, so the knob, placed at double the offset, stays within 1
        // unit of centre per axis.
        currentPos.x          = Mathf.Clamp(currentPos.x, -.5f, .5f);
        currentPos.y          = Mathf.Clamp(currentPos.y, -.5f, .5f);
        pointRectTransform.localPosition = currentPos*2;
        // The clamped offset is scaled by the scaled screen size. For example, 0.5 × 1080 gives a
        // horizontal movement of 540.
        _deltaPos             = new Vector2(currentPos.x*widthFactor, currentPos.y*heightFactor);
        GameManager.Instance.MovementManager.horizontalMovement = _deltaPos.x;
        GameManager.Instance.MovementManager.verticalMovement   = _deltaPos.y;
    }

    public override void OnMouseButtonUp()
    {
        HideJoystick();
    }

    public override void OnUpdatePosition()
    {
        // The start is taken from the camera position. The doubled placement here does not
        // subtract the half-screen shift used on touch down.
        _startPos        = new Vector2(GameManager.Instance.Camera.transform.position.x, GameManager.Instance.Camera.transform.position.y);
        joystickRectTransform.localPosition = new Vector2(_startPos.x*2, _startPos.y*2);
    }

    public override void OnUnsubscribe()
    {
        HideJoystick();
    }

    private void ShowJoystick()
    {
        canvasGroup.DOFade(1, .05f).SetUpdate(true);
    }

    private void HideJoystick()
    {
        canvasGroup.DOFade(0, .05f).OnComplete(ResetFirstTouch).SetUpdate(true);
    }

    public void ResetFirstTouch()
    {
        firstTouch = true;
    }
}
