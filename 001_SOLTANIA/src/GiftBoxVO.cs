/// <summary>
/// GiftBoxVO lists GiftBoxItemVO entries with a maxGift count and a deadline string. Each item
/// holds ids, type, count, sender, source and timing text.
/// </summary>
public class GiftBoxItemVO
{
	public string name;
	public int giftGid;
	public string type;
	public int id;
	public int count;
	public string from;
	public string getTime;
	public int day;
	public string source;
}

public class GiftBoxVO : BaseVO
{
	public GiftBoxItemVO[] gifts;
	public int maxGift;
	public string deadline;
}
