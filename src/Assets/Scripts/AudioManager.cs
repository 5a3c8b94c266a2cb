/*
 * Plays one of its serialized clips on a single AudioSource, choosing the clip by the SoundType's
 * numeric value.
 */
using System.Collections.Generic;
using UnityEngine;

public enum SoundType
{
    Upgrade,
    NextDay
}

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    [SerializeField] private AudioSource source;
    [SerializeField] private List<AudioClip> clips;

    private void Awake()
    {
        Instance = this;
    }

    public void PlaySound(SoundType type)
    {
        // Upgrade picks clips[0] and NextDay picks clips[1]; a list shorter than that throws
        // ArgumentOutOfRangeException.
        source.clip = clips[(int)type];
        source.Play();
    }
}
