/// <summary>
/// Adds no members of its own; all behaviour is inherited from AudioBehavior.
/// </summary>
public class MutuallyExclusiveSound : AudioBehavior
{
}
