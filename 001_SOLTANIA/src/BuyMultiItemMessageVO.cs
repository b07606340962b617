/// <summary>
/// Pairs a shop item id with a default purchase count, both set by the one constructor.
/// </summary>
public class BuyMultiItemMessageVO
{
	public int itemId;
	public int defaultBuyCount;

	public BuyMultiItemMessageVO(int itemId, int defaultBuyCount)
	{
		this.itemId = itemId;
		this.defaultBuyCount = defaultBuyCount;
	}
}
