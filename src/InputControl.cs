/*
 * Each frame while enabled, reads the first touch, converts its screen position to world space and
 * passes the began, moved and ended phases to every listed handler as down, hold and up calls.
 * Current holds the drag offset from where the touch began, and Previous keeps the last nonzero
 * offset. OnReleased fires after the handlers get the up call. Inputs switches processing on or
 * off; switching it on repositions the handlers and, two frames later, resets the first-touch flag
 * on Joystick handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InputControl : MonoBehaviour
{
    [SerializeField]
    public List<InputHandler> inputHandlers;
    private Vector3 inputStartPos;
    private Vector3 inputPos;

    private bool _enable = true;

    public Vector2 Current { get; private set; }
    public Vector2 Previous { get; private set; }
    public event System.Action OnReleased;

    private void Update()
    {
        if(_enable && UnityEngine.Input.touchCount > 0)
        {
            var touch = UnityEngine.Input.GetTouch(0);
            if(touch.phase == TouchPhase.Began)
            {
                inputStartPos  = GameManager.Instance.Camera.ScreenToWorldPoint(touch.position);
                // Z is flattened so handlers get a point on the 2D plane.
                inputStartPos.z = 0;
                inputHandlers.ForEach(x => x.OnMouseButtonDown(inputStartPos));
            }
            else if(touch.phase == TouchPhase.Moved)
            {
                inputPos = GameManager.Instance.Camera.ScreenToWorldPoint(touch.position);
                // The Vector3 difference is turned into a Vector2, so any z difference is dropped.
                Current = inputPos - inputStartPos;
                // Previous stays at the last real direction, so it still holds a value after
                // release sets Current to zero.
                if (Current != Vector2.zero) Previous = Current;
                inputHandlers.ForEach(x => x.OnMouseButtonHold(inputPos));
            }
            else if(touch.phase == TouchPhase.Ended)
            {
                inputHandlers.ForEach(x => x.OnMouseButtonUp());
                // Cleared before OnReleased so listeners already see a zero offset.
                Current = Vector2.zero;
                OnReleased?.Invoke();
            }
        }
    }

    public void Subscribe(InputHandler inputHandler)
    {
        inputHandlers.Add(inputHandler);
    }

    public void Unsubscribe(InputHandler inputHandler)
    {
        inputHandlers.Remove(inputHandler);
        // OnUnsubscribe is called even when the handler was not in the list.
        inputHandler.OnUnsubscribe();
    }

    public void Inputs(bool enable)
    {
        _enable = enable;
        if(enable)
        {
            inputHandlers.ForEach(x => x.OnUpdatePosition());
            // Handlers that are not Joysticks give null from the cast and are skipped.
            StartCoroutine(WaitFrame(2, ()=> inputHandlers.ForEach(x => (x as Joystick)?.ResetFirstTouch())));
        }
    }

    private IEnumerator WaitForEnableInputs()
    {
        while(!_enable)
        {
            inputHandlers.ForEach(x => x.OnUpdatePosition());
            inputHandlers.ForEach(x => (x as Joystick)?.ResetFirstTouch());
            yield return null;
        }
    }

    /// <summary>
    /// With frameCount 2, the coroutine yields twice and then invokes the callback. With zero or
    /// less, it invokes the callback straight away.
    /// </summary>
    private IEnumerator WaitFrame(int frameCount, System.Action callback)
    {
        while(frameCount>0)
        {
           yield return null;
           frameCount--;
        }
        callback?.Invoke();
    }

}
