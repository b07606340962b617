/// <summary>
/// Empty class with no fields or methods; it declares only the type.
/// </summary>
public class GameMessageVO
{
}
