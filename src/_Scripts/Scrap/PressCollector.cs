/*
 * Press-side ICollector that exposes its assigned Shredder, its own transform and a serialized
 * collider. It also keeps a list of collected items that starts empty. MagnetPower and
 * GetRandomPoint return fixed values.
 */
using System.Collections.Generic;
using UnityEngine;

public class PressCollector : MonoBehaviour, ICollector
{
    [SerializeField] private Shredder shredder;
    public Shredder Shredder => shredder;
    [SerializeField] private Collider _collider;

    /// <summary>
    /// Created at field initialisation, so it is never null.
    /// </summary>
    private List<ICollectable> allCollectedItems = new List<ICollectable>();
    private void Start()
    {
    }

    public Transform GetTransform()
    {
        return transform;
    }

    public float MagnetPower(float mass)
    {
        // Ignores mass and always returns 0.
        return 0f;
    }

    public Collider GetCollider()
    {
        return _collider;
    }

    private void OnTriggerEnter(Collider other)
    {
    }

    public void RemoveCollectable(ICollectable collectable)
    {

    }

    private void EnableCollider(bool enable)
    {
        
    }

    public Vector3 GetRandomPoint()
    {
        // Always returns Vector3.zero.
        return new Vector3();
    }
}
