/*
 * Editor-created asset describing one magnet upgrade: its price, magnet radius, weight cap, owning
 * crane ID, icon and tuning values. Crane.Upgrade passes it to the magnet trigger. Every field is
 * set in the inspector and read only through getters.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MagnetUpgrade", menuName = "Scriptable Objects/MagnetUpgrade")]
public class MagnetUpgrade : ScriptableObject
{
    [SerializeField] private int price;
    [SerializeField] private float magnetRadius;
    [SerializeField] private int maxWeight;
    [SerializeField] private int craneID;
    [SerializeField] private Vector2 upgradeIndex;
    [SerializeField] private Sprite vehicleIcon;
    [SerializeField] private float modifiedValue;
    [SerializeField] private float clawsAngleChange;

    #region Properties
    public int Price => price;
    public float MagnetRadius => magnetRadius;
    public int MaxWeight => maxWeight;
    public int CraneID => craneID;
    public Vector2 UpgradeIndex => upgradeIndex;
    public Sprite VehicleIcon => vehicleIcon;
    public float ModifiedValue => modifiedValue;
    public float ClawsAngleChange => clawsAngleChange;
    #endregion
}
