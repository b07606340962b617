/// <summary>
/// Describes daily login bonuses: each DailyBonusVO pairs a day with card and extra rewards.
/// RewardInterVO adds today and tomorrow entries, and TimeInSecForVIP defaults to -1.
/// </summary>
public  class RewardVO{
    public DeckItemVO[]  card;
    public RewardBaseVO[] extra;
}

public class DailyBonusVO
{
    public int day;
    public RewardVO reward;
    public int qny;
}

public class RewardInterVO {
    
	public DailyBonusVO[] gds;
    public int todayGot;
    public DailyBonusVO today;
    public DailyBonusVO tomorrow;
    public int TimeInSecForVIP = -1;
}

public class NewLoginRewardVO : BaseVO
{
    public RewardInterVO newLoginReward;
}
