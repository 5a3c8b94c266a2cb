/// <summary>
/// A CollactableCube kind that adds no members of its own.
/// </summary>
public class ActivatedItem : CollactableCube
{
}
