/// <summary>
/// 移动进入战区
/// </summary>
public class QuestMoveVO : BaseVO
{
    public string id;
    public int progress;
    public int exp;
    public int gold;
    public bool hasNext;
    public bool isMapFinal;
    public string[] card;
    public int totalReward;
    public string res;
    public int costAP;
    public BossItemVO[] limitedBoss;
    public DropVO drop;
    // new for event
    public bool canAdvance = true;
    /// <summary>
    /// Uses the same event type as QuestEnterVO, so its -1 defaults for score, rank and scoreItemId
    /// apply here too.
    /// </summary>
    public CityEvent_DynamicQuestEnterData extraCityEventMove;
}
