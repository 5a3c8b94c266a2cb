/*
 * Base component for mouse input; subclasses implement the press, hold, release, position-update
 * and unsubscribe handlers.
 */
using UnityEngine;

public abstract class InputHandler : MonoBehaviour
{
    public abstract void OnMouseButtonDown(Vector3 inputStartPos);
    public abstract void OnMouseButtonHold(Vector3 inputCurrentPos);
    public abstract void OnMouseButtonUp();
    public abstract void OnUpdatePosition();
    public abstract void OnUnsubscribe();

    /// <summary>
    /// Only SetActive can change this flag, and it does nothing else.
    /// </summary>
    public bool IsActive { get; private set; }

    public void SetActive(bool active)
    {
        IsActive = active;
    }
}
