using UnityEngine;

[CreateAssetMenu(fileName = "CraneUpgrade", menuName = "Scriptable Objects/CraneUpgrade")]
public class CraneUpgrade : ScriptableObject
{
    [SerializeField] private float kgLimit;
    [SerializeField] private float barValue;

    public float KgLimit => kgLimit;

    public float BarValue => barValue;
}
