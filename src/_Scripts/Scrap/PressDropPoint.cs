/*
 * Drop point that holds references to a shredder, a grind trigger and a press collector. Its
 * public behaviour is switching its own collider on or off.
 */
using UnityEngine;

public class PressDropPoint : MonoBehaviour
{
    [SerializeField] private Shredder shredder;
    [SerializeField] private Collider _collider;
    [SerializeField] private GrindTrigger grindTrigger;
    [SerializeField] private PressCollector pressCollector;
    private MagnetTrigger magnetTrigger;

    private void Awake()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
    }

    public void Enable()
    {
        // Enable and Disable both route through EnableCollider, so the collider flag is set in one
        // place.
        EnableCollider(true);
    }

    public void Disable()
    {
        EnableCollider(false);
    }

    public void EnableCollider(bool enable)
    {
        // _collider must be assigned in the Inspector, or this throws.
        _collider.enabled = enable;
    }
}
