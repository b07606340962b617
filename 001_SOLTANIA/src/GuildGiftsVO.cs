/// <summary>
/// Guild gift data: a reset time, gift items with chest id and state, and chest level configs. Both
/// response classes declare status with new and start it at 1.
/// </summary>
public  class GuildGiftsVO : GuildInfoVO
{
	public string resetTime;
	public GuildGiftItemVO[] gifts;
	public GDS_GuildChest[] guildGiftLevelConfig; // ChestId= "GDS_GuildChest"
	public new int status = 1;
}

public class GuildGiftItemVO
{
	public int id;
	public int chestid;
	public int state;
}

public class GDS_GuildChest
{
	public int level;
	public int points;
	public  int chestId;
	public string icon;
	public string key;
}


public class GuildChestItemsVO : BaseVO
{
	public int level;
	public bool isfound;
	public GiftBoxResultVO guildChest;
	public new int status = 1;
}
