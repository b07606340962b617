/// <summary>
/// The UP_ constants name upgrade modes 0 to 2 beside the restart, upgrade and userOffer fields.
/// offerItem pairs an item id with a count.
/// </summary>
public class TrackVO
{
    public const int UP_NONE = 0;     // 无更新
    public const int UP_FORCE = 1;    // 强制更新
    public const int UP_OPTIONAL = 2; // 建议更新

    public bool restart;

    public int upgrade;
    public int userOffer;
}

public class offerItem
{
    public int itemId;
    public int count;
}
