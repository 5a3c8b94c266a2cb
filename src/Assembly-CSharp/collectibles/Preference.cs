/// <summary>
/// A subclass of CollactableCube with an empty body and no extra state.
/// </summary>
public class Preference : CollactableCube
{
}
