/// <summary>
/// Holds the boots prefab resource path as a compile-time constant.
/// </summary>
public static class ResourcePaths
{
    public const string BootsPrefab = "Prefabs/Boots";
}
