/// <summary>
/// Stone inherits all its behaviour from CollactableCube and declares nothing new.
/// </summary>
public class Stone : CollactableCube
{
}
