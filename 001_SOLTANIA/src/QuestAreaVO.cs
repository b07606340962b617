/// <summary>
/// 战区信息
/// </summary>
public class QuestAreaVO : CityAreaBaseVO
{
    /// <summary>
    /// 掉落卡牌
    /// </summary>
    public string[] card;
    public int totalReward;
    /// <summary>
    /// 限定boss信息
    /// </summary>
    public BossItemVO limit;
    /// <summary>
    /// 额外活动信息
    /// </summary>
    public CityEvent_DynamicAreaData extraAreaInfo;
}

[System.Serializable]
public class CityEvent_DynamicAreaData
{
    public string name;
    public string des;
    public int scoreId;
}
