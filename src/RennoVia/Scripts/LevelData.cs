/// <summary>
/// Plain data holder carrying one level number.
/// </summary>
public class LevelData
{
    public int levelNumber;
}
