/// <summary>
/// Bomb is a CollactableCube subtype with no members of its own.
/// </summary>
public class Bomb : CollactableCube
{
}
