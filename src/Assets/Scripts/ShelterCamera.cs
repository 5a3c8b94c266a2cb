/*
 * Moves this object between two inspector-set positions, shelter and default, and exposes itself
 * as the static Instance assigned in Awake.
 */
using UnityEngine;

public class ShelterCamera : MonoBehaviour
{
    public static ShelterCamera Instance;

    [SerializeField] private Vector3 shelterPos;
    [SerializeField] private Vector3 defaultPos;

    private void Awake()
    {
        Instance = this;
    }

    public void SetShelterCameraPos()
    {
        transform.position = shelterPos;
    }

    public void SetDefaultPos()
    {
        transform.position = defaultPos;
    }
}
