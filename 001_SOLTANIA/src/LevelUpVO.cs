/// <summary>
/// Level-up changes to card capacity, cost cap, AP and BP, with rewards listed as type, subtype and
/// count entries.
/// </summary>
public class LevelUpVO
{
    //升级，增加卡牌栏位
    public int maxCardChange; //卡牌容量变化
    public int pointsChange;//cost上限变化
    public int APChange;//体力上限变化
    public int BPChange;//战意上限变化
    public LevelUpExtraVO rewards; //升级lvup奖励
}

public class LevelUpExtraVO
{
    public LevelUpRewardItemVO[] extra;
}

public class LevelUpRewardItemVO
{
    public int type;
    public int subtype;
    public int count;
}
