/// <summary>
///  主线限时活动相关信息
/// </summary>
public class CityEvent_DynamicCityDetailsData
{
    /// <summary>
    /// name to hideDuration carry the event name, description, score, rank and timing values for a
    /// city event's detail panel.
    /// </summary>
    public string name;
    public string des;
    public int scoreId;
    public int score;
    public int rank;
    public int nextRewardScore;
    public int countdown;
    public int hideCountdown;
    public int hideDuration;
    public int type;
    /// <summary>
    /// allianceScore and allianceRank start at -1, and keep that value when the data gives none.
    /// </summary>
    public int allianceScore = -1;
    public int allianceRank = -1;
}
public class CityDetailsBaseVO : BaseVO
{
    public string id;
    public QuestType type;
    public QuestAreaVO[] areas;
    public QuestMapVO[] maps;
    /// <summary>
    /// newCollectFullRewards stays null unless the data supplies it, so readers must check it for
    /// null.
    /// </summary>
    public QuestRewardNewVO[] newCollectFullRewards = null;
}

public class CityEventRankRewardsVO : BaseVO
{
//    活动排行榜类型，目前只有一种类型(枚举RewardType)
//    1:个人排行榜
    public int type;
    public ArenaRewardVO[] rewards;
}

public class CityEventResultVO : BaseVO
{
//    排行榜信息
    public ArenaRankingListVO rankList;
//    奖励列表
    public ArenaRewardVO[] cityEventRewards;
    // 城池活动信息
	public CityEvent_DynamicCityDetailsData extraCityDetails;
    public ArenaRewardVO[] allianceRewards;
    /// <summary>
    /// allianceRankList also stays null when absent.
    /// </summary>
    public CityEventAllianceLeaderBoardVO allianceRankList = null;
}
