/*
 * Holds a serialized low-quality flag, read-only, and registers itself as Instance when it awakes.
 */
using UnityEngine;

public class DeviceInfoController : MonoBehaviour
{
    public static DeviceInfoController Instance;

    [SerializeField] private bool isLowQ;

    public bool IsLowQ => isLowQ;

    private void Awake()
    {
        Instance = this;
    }
}
