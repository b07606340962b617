/// <summary>
/// VIP data: intro icon names per level, plus weekly and monthly gift-pack sets, each with its
/// packs and a countdown in seconds. bClaimed starts false.
/// </summary>
public class VIPIntroVO : BaseVO
{
	public string[]		IconNameOfLVs;
}

public class VIPGiftPackData
{
	public int	LV;
	public bool bClaimed			= false;
	public string VIPIconName		= string.Empty;
	public QuestRewardNewVO[] Items;
}

public class VIPGiftPacksData
{
	public VIPGiftPackData[] Packs;		// 每周，每月的VIP活动礼包
	public int LeftTimeInSecs;			// 礼包剩余时间，单位：秒
}

public class VIPGiftPacksVO : BaseVO
{
	public VIPGiftPacksData WeeklyPacks;
	public VIPGiftPacksData MonthlyPacks;
}
