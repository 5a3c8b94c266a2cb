/*
 * Places this object at a given point and turns its forward axis toward the building transform
 * assigned in the inspector.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField] private Transform building;

    public void SetPos(Vector3 position)
    {
        transform.position = position;
    }

    public void LookAtBuilding()
    {
        transform.rotation = Quaternion.LookRotation(building.position - transform.position);
    }
}
