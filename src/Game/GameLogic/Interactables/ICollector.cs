/*
 * Contract for anything that collects items, giving its transform and collider.
 */
using UnityEngine;

public interface ICollector
{
    Transform GetTransform();
    Collider GetCollider();
}
