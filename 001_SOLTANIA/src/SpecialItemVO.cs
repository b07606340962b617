/// <summary>
/// Pairs an item id with a points value.
/// </summary>
public class SpecialItemVO
{
    public int itemId;
    public int points;
}
