/*
 * Collects cubes with the crane's magnet and places each one into a free crane slot. While the
 * magnet is on, each cube that touches the trigger is checked for a free slot, then either queued
 * or marked uncollectable. A single coroutine drains the queue one item at a time, writing each
 * item into the first null entry of the slot list taken from the crane model. Dropping hides the
 * held items, closes the claws and reloads that list from the crane.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MagnetTrigger : MonoBehaviour, ICollector
{
    [SerializeField] CraneModel craneModel;
    [SerializeField] BoxCollider magnetCollider;
    [SerializeField] ParticleSystem groundMagnetismParticles;
    /// <summary>
    /// Created in Awake as a new scene object; cubes that do not fit are passed to
    /// SetAsUncollectable with this parent.
    /// </summary>
    Transform notCollectedItemsParent;
    /// <summary>
    /// Null entries mark empty crane slots, and the index of an entry matches craneModel.ItemSlots.
    /// </summary>
    List<ICollectable> allCollectedItems;

    public Transform GetTransform() { return transform; }

    bool enableMagnet = false;

    /// <summary>
    /// Physics.OverlapCapsuleNonAlloc fills at most these 50 entries; any further hits are not
    /// returned.
    /// </summary>
    private Collider[] _activatedColliders = new Collider[50];

    public Collider GetCollider()
    {
        return magnetCollider;
    }
    private float _overlapRadius;

    Queue<ICollectable> collectQueue = new Queue<ICollectable>();

    /// <summary>
    /// Keeps to one Dequeue coroutine at a time; it is cleared once the queue is empty.
    /// </summary>
    bool dequeueStarted = false;

    private Vector3 point1;
    private Vector3 point2;

    void Awake()
    {
        allCollectedItems = new List<ICollectable>();
        notCollectedItemsParent = new GameObject("NotCollectedItemsGO").transform;

        // The overlap radius starts at half the collider's depth, and Upgrade adds to it.
        _overlapRadius = magnetCollider.size.z/2;
    }

    void Start()
    {
        // Replaces the empty list made in Awake with the crane's current slot occupancy.
        allCollectedItems = craneModel.GetOccupiedCounters();
    }

    void Update()
    {
    }

    public void Upgrade(MagnetUpgrade upgrade)
    {
        _overlapRadius += upgrade.ModifiedValue;
        craneModel.Hook.UpgradeClawsOpeningLimit(upgrade.ClawsAngleChange);
    }
    private void OverlapCapsule()
    {
        // Subtracting Vector3.down lifts both capsule ends 3 units above the magnet, and they sit
        // half the collider width minus 0.5 to each side.
        point1 = transform.position + Vector3.right * (magnetCollider.size.x / 2 - 0.5f) - Vector3.down * 3;
        point2 = transform.position - Vector3.right * (magnetCollider.size.x / 2 - 0.5f) - Vector3.down * 3;

        int collidersCount= Physics.OverlapCapsuleNonAlloc(point1, point2, _overlapRadius, _activatedColliders);

        for (int i = 0; i < collidersCount; i++)
        {
            OnTriggerEnter(_activatedColliders[i]);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!enableMagnet) return;

        var item = other.GetComponentInParent<CollactableCube>();
        bool hasCollectable = item != null;
        bool isCollectable = hasCollectable && !item.IsCollected;
        // Free slots must outnumber items already waiting in the queue: with 3 empty slots and 2
        // queued, a new cube fits; with 3 queued, it does not.
        bool isEnoughSpace = allCollectedItems.FindAll(x => x == null).Count > collectQueue.Count;

        if (!hasCollectable || !isCollectable)
            return;

        if (!isEnoughSpace)
        {
            item.SetAsUncollectable(notCollectedItemsParent);
            return;
        }

        collectQueue.Enqueue(item);
        StartDequeue();
    }

    private void StartDequeue()
    {
        if (dequeueStarted) return;
        dequeueStarted = true;
        StartCoroutine(Dequeue());
    }

    private IEnumerator Dequeue()
    {
        while (collectQueue.Count > 0)
        {
            var item = collectQueue.Dequeue();
            CollectedNewItem(item);
            // Collection is spaced 0.03 seconds apart, so a burst of hits fills the slots one
            // after another.
            yield return new WaitForSeconds(0.03f);
        }

        dequeueStarted = false;
    }

    void CollectedNewItem(ICollectable item)
    {
        item.SetAsCollected();
        // Queued items never outnumber free slots at the time they were enqueued, so a null slot
        // is expected here.
        int slot = allCollectedItems.IndexOf(null);
        Transform itemSlot = craneModel.ItemSlots[slot];
        allCollectedItems[slot] = item;
        craneModel.AddNewItem(item);

        item.MoveItemToSlot(itemSlot);
        item.SetAsProcessed();
    }

    public void DropAllCollected()
    {
        foreach (var item in allCollectedItems)
        {
            if (item == null) continue;
            item.SetUnvisible();
        }

        craneModel.Hook.CloseClaws();
        // Refreshes the slot list from the crane after the drop.
        allCollectedItems = craneModel.GetOccupiedCounters();
    }

    public void DropInPress(PressCollector pressCollector)
    {
        StartCoroutine(DropWithParts(pressCollector));
    }

    public void MagnetOn()
    {
        enableMagnet = true;
        groundMagnetismParticles.Play();
    }

    public void MagnetOff()
    {
        enableMagnet = false;
        groundMagnetismParticles.Stop();
    }

    private void CheckOverload()
    {
        if (allCollectedItems.IndexOf(null) == -1) return;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(point1, _overlapRadius);
        Gizmos.DrawWireSphere(point2, _overlapRadius);
    }
}
