/*
 * Component holding a public direction-to-player vector.
 */
using UnityEngine;

public class ItemBase : MonoBehaviour
{
    public Vector3 directionToPlayer;
}
