/*
 * Holds the reply for entering a quest area, with optional city-event data in extraCityEventData.
 */
using UnityEngine;

/// <summary>
/// 进入战区信息
/// </summary>
public class CityEvent_DynamicQuestEnterData
{
    public int scoreId;
    public string name;
    public int nextRewardScore;
    /// <summary>
    /// score, rank, allianceScore, allianceRank and scoreItemId start at -1, and keep that value
    /// when the data gives none.
    /// </summary>
    public int score = -1;
    public int rank = -1;
    public QuestRewardNewVO[] nextReward;
    public int allianceScore = -1;
    public int allianceRank = -1;
    public BossItemVO[] bossList;
    public int additionalScore;

    public int scoreItemId = -1;
}

public class QuestEnterVO : BaseVO
{
    public string id;
    public string nextId;
    public int progress;
    public int exp;
    public int gold;
    public bool hasNext;
    public bool isMapFinal;
    public string[] card;
    public int totalReward;
    public string res;
    public string nextRes;
    public int costAP;
    public BossItemVO[] limitedBoss;
    public QuestType questType;
    public CityEvent_DynamicQuestEnterData extraCityEventData;
    /// <summary>
    /// canAdvance defaults to true and QuestSoundName to an empty string when not supplied.
    /// </summary>
    public bool canAdvance = true;
    public string QuestSoundName = string.Empty;

}
