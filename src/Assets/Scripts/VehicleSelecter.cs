/*
 * Holds a serialized Crane reference; Start and OnTriggerEnter have empty bodies.
 */
using UnityEngine;

public class VehicleSelecter : MonoBehaviour
{
    [SerializeField]
    private Crane vehicle;

    private void Start()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
    }
}
