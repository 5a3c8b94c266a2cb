/*
 * Keeps a hook's claws and an opening limit that upgrades raise.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hook : MonoBehaviour
{
    [SerializeField] private List<Transform> claws;
    [SerializeField] private float clawsOpeningLimit;

    public void UpgradeClawsOpeningLimit(float angleChange)
    {
        clawsOpeningLimit += angleChange;
    }

    public void CloseClaws()
    {
        // Zeroes each claw's local rotation; an empty list does nothing.
        claws.ForEach(x => x.localEulerAngles = Vector3.zero);
    }
}
