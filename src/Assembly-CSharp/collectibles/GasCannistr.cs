/// <summary>
/// Another CollactableCube subtype whose body is empty.
/// </summary>
public class GasCannistr : CollactableCube
{
}
