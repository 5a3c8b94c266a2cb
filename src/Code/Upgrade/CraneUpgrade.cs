/*
 * Editor-created asset that holds one crane upgrade's values, all read-only: a weight limit, a bar
 * value, two level flags and a nested info block.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "CraneUpgrade", menuName = "Scriptable Objects/CraneUpgrade")]
public class CraneUpgrade : ScriptableObject
{
    [SerializeField] private float kgLimit;
    [SerializeField] private float barValue;
    [SerializeField] private CraneUpgradeInfo dataInfo;
    [SerializeField] private bool level2;
    [SerializeField] private bool level3;

    public float KgLimit => kgLimit;

    public float BarValue => barValue;

    public CraneUpgradeInfo DataInfo => dataInfo;

    public bool Level2 => level2;

    public bool Level3 => level3;
}

/// <summary>
/// Serializable so its angle can be edited inline on the asset.
/// </summary>
[Serializable]
public class CraneUpgradeInfo
{
    public float HeadMaxAngle;
}
