/// <summary>
/// Guild boss battle results. GuildBossResult groups ranked members and also holds a CrestData
/// shield; each member has per-child-boss win records and rewards. GetDesc and GetFightRecord turn
/// those records into display text and counts.
/// </summary>
public class CrestData
{
	public int crestStyleId;// 公会盾牌样式id
	public int crestBaseColor;// 公会盾牌基色
	public int crestPrimaryColor;// 公会盾牌主色
	public int crestEmblem;// 公会盾牌徽章
}

public class GuildBossFightRecord
{
	public int childId;
	public int winCount;

	/// <summary>
	/// Returns empty when winCount is 0 or childId is outside 1–9. Otherwise it returns the Roman
	/// numeral for childId inside the bracketed tags, then "x" and the count; for example, childId
	/// 3 with 2 wins gives [FCA902]III[-]x2.
	/// </summary>
	public string GetDesc()
	{
		if(winCount == 0)
		{
			return string.Empty;
		}
		switch(childId)
		{
			case 1:
			return "[FCA902]I[-]x" + winCount;
			case 2:
			return "[FCA902]II[-]x" + winCount;
			case 3:
			return "[FCA902]III[-]x" + winCount;
			case 4:
			return "[FCA902]IV[-]x" + winCount;
			case 5:
			return "[FCA902]V[-]x" + winCount;
			case 6:
			return "[FCA902]VI[-]x" + winCount;
			case 7:
			return "[FCA902]VII[-]x" + winCount;
			case 8:
			return "[FCA902]VIII[-]x" + winCount;
			case 9:
			return "[FCA902]IX[-]x" + winCount;
			default:return string.Empty;
		}
	}
}

public class GuildBossResultMember
{
	public int rank;		// 排名
	public int group;		// 排名组别
	public string name;		// 名字
	public int performance;	// 完成度
	public int curPerformance; // 当次战斗战绩
	public int rollNum;		// 可召唤次数
	public GuildBossFightRecord[] fights;	// 每个小boss的胜场
	public QuestRewardNewVO[] rewards;		// 奖励物品

	/// <summary>
	/// A linear search for the first record whose childId equals index. A null fights array and no
	/// match both return 0, the same as a recorded zero.
	/// </summary>
	public int GetFightRecord(int  index)
	{
		if(fights != null)
		{
			for(int i = 0; i < fights.Length; ++i)
			{
				if(fights[i].childId == index)
				{
					return fights[i].winCount;
				}
			}
		}
		return 0;
	}
}

public class GuildBossResultGroup
{
	public int groupId;						// 组别
	public GuildBossResultMember[] members; // 一组内的成员
}

public class GuildBossResult : BaseVO
{
	public int battleId;				// 战斗ID
	public int imgID;					// 贴图ID
	public CrestData crest;				// 参战者工会盾牌
	public int rollNum;					// 可召唤次数
	public int leftRollTime;			// 剩余召唤时间(判断是否能召唤，因客户端和服务器时间会不同步，所以玩家进入界面的瞬间唯一判断召唤标志为这个)
	public GuildBossResultGroup[] groups;// 参战者分组情况;
	public GuildBossResultMember my;		// 自身参与战斗的排名情况
	public int group;				// 自身所在组别
	public int bossResult;			// actions = 0无动作，继续战斗；1玩家镇压；-1玩家反噬
	public int leftDieTime;			// leftTimeToDelete; //毁灭倒计时，2置为-1客户端本地计算倒计时。当gs该字段为0时，调用FightController.Status.SetStatus(FightController.FightStatus.FAILEND)
	public bool isRoll;
}
