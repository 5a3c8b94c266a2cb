/*
 * Exposes a serialized engine-stop AudioSource, read-only, to other components.
 */
using UnityEngine;

public class CraneSoundObject : MonoBehaviour
{
    [SerializeField] private AudioSource engineStopSound;

    public AudioSource EngineStopSound => engineStopSound;
}
