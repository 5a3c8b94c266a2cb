/// <summary>
/// Derives from CollactableCube without adding any fields or methods.
/// </summary>
public class Cristal : CollactableCube
{
}
