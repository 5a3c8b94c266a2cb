/// <summary>
/// A CollactableCube subtype that adds no fields or methods of its own.
/// </summary>
public class BuildBlock : CollactableCube
{
}
