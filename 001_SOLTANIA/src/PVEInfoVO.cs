/// <summary>
/// PVE battle result. PVEInfoVO joins battle data with rewards (an experience range, gold, fp,
/// drops and an optional city event reward), a source string, a boss count, submitted score results
/// and three display flags.
/// </summary>
public class DynamicRewardData
{
    public int id;
    public string name;
    public string des;
    public int count;
    public int score;
    public QuestRewardNewVO rewards;
}

public class RewardInfoVO
{
    public int expFrom;
    public int expTo;
    public int gold;
    public int fp;
    public DropVO drop;
    public DynamicRewardData extraCityEvent;
}

public class PVEInfoVO : BaseVO
{
    public BattleInfoVO battle;
    public RewardInfoVO rewards;
    public string source;
    public int bossCount;
    public SubmitPointsRetVO submitPointsRet;
    public bool showClick;
    public bool showTip;
    public bool cityCompleting;
}

public class SubmitPointsRetVO : BaseVO
{
    public int scoreItemId;
    public int scoreItemCount;
    public int skillTotalCount;
}
