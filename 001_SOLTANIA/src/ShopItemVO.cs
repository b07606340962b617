/// <summary>
/// Pairs an item's manifest data with the player's own record of it.
/// </summary>
public class ShopItemVO
{
    public ItemVO itemManifest;
    public UserItem userItem;
}
