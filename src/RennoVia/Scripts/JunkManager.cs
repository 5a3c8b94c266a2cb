/*
 * Returns the first junk cube in the inspector list whose type index matches, or the default when
 * none does.
 */
using System.Collections.Generic;
using UnityEngine;

public class JunkManager : MonoBehaviour
{
    [SerializeField] private List<CollactableCube> junk;

    public CollactableCube GetJunk(int junkTypeIndex, LevelName level)
    {
        return junk.Find(x => x.junkTypeIndex == junkTypeIndex);
    }
}
