/*
 * Contract for a pickable item: what it weighs and carries, where it is, and the calls a collector
 * makes as it handles it.
 */
using UnityEngine;

public interface ICollectable
{
    float Weight { get; }
    ScrapContainerParameters Parameters { get; }
    Transform transform { get; }
    void SetAsCollected();
    void MoveItemToSlot(Transform slot);
    void SetAsProcessed();
    void SetUnvisible();
}
