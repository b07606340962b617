/// <summary>
/// Toolbar items plus flags. Buy-more defaults to on, and foil and collection default to off.
/// </summary>
public class MenuVO
{
    public ToolBarItemVO[] menu;

    public bool hasFoil = false;
    public bool hasCollection = false;
    public bool hasBuyMore = true;
}
