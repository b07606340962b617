/// <summary>
/// Guild boss lobby and battle data. GuildBossList holds the guild's bosses and its scroll
/// inventory. ProcessData copies the list-level memberType and one shared cooldown flag onto every
/// boss, then calls CalcItem to fill each required scroll's itemExist from that inventory.
/// ViewBossVO, GuildBossBattle and GuildBossDropBox carry one battle's child bosses, costs, drops
/// and results.
/// </summary>
public class GuildScroll
{
	public string 	itemId;
	public int		itemCount;
	public int		itemExist;
}

public class GuildBossVO
{
	public enum BattleCmd { NEW_FIGHT = 0, CONTINUE_FIGHT = 1 }
	public int 		memberType;			// 工会成员类型
	public string 	bossName;			// Boss名字
	public int		bossId;				// Boss配置ID
	public int		battleId;			// 战斗ID
	public int		card;				// Boss卡片ID
	public int 		imgID;				// Boss图片ID
	public int		HP;					// Boss血量
	public int		status;				// Boss状态 0:开启 1:关闭 2:完成
	public int		star;				// 星级
	public int		leftTime;			// 剩余时间(单位秒)
	public int		coolDownTime;		// CD时间(单位秒)
	public bool		isInCoolDown;		// 是否在CD中
	public GuildScroll[]	needItem;	// 需要的掉落物
}

public class GuildBossList : BaseVO
{
	public string	id;					// 工会ID
	public string	guildName;			// 工会名字
	public int crestStyleId;			// 公会盾牌样式id
	public int crestBaseColor;			// 公会盾牌基色
	public int crestPrimaryColor;		// 公会盾牌主色
	public int crestEmblem;				// 公会盾牌徽章
	public int memberType;				// 成员类型
	public GuildBossVO[] bosses;		// Boss数组
	public GuildScroll[] items;			// 物品

	/// <summary>
	/// Overwrites itemExist on every needItem entry of every boss with the inventory count for its
	/// itemId. For example, an inventory holding a with count 3 gives itemExist 3 for a, and an id
	/// not held gets 0.
	/// </summary>
	public void CalcItem()
	{
		if(bosses == null)
		{
			return;
		}
		for(int i = 0; i < bosses.Length; i++)
		{
			GuildBossVO boss = bosses[i];
			foreach(GuildScroll var in boss.needItem)
			{
				var.itemExist = GetItemCount(var.itemId);
			}
		}
	}

	/// <summary>
	/// Returns the count of the first inventory entry whose itemId matches by string value; null
	/// items or no match gives 0.
	/// </summary>
	public int	GetItemCount(string id)
	{
		if(items == null)
		{
			return 0;
		}
		foreach(GuildScroll var in items)
		{
			if(var.itemId == id)
			{
				return var.itemCount;
			}
		}
		return 0;
	}

	public void ProcessData()
	{
		if(bosses == null)
		{
			return;
		}
		// One flag covers all bosses: if any boss has a positive cooldown, every boss is marked as
		// in cooldown.
		bool isInCoolDown = GetBossCoolDown() > 0;
		foreach(GuildBossVO boss in this.bosses)
		{
			boss.memberType = memberType;		// 工会成员类型
			boss.isInCoolDown = isInCoolDown;	// 是否在CD中
		}
		CalcItem();
	}

	/// <summary>
	/// Returns the first positive coolDownTime in array order, or 0 if there is none; bosses with
	/// 0, 30 and 60 give 30. ProcessData checks bosses for null before calling this.
	/// </summary>
	public int GetBossCoolDown()
	{
		for(int i = 0; i < bosses.Length; i++)
		{
			GuildBossVO boss = bosses[i];
			if(boss.coolDownTime > 0)
			{
				return boss.coolDownTime;
			}
		}
		return 0;
	}
}

public class ChildBossVO
{
	public int childId;
	public int costLimit;
	public bool locked;
}

public class ViewBossVO : BaseVO
{
	public ChildBossVO[]	childs;         // 小boss信息
	public BattleInfoVO		battle;        	// 战斗ID
	public bool				isLeader;
	public string 			leaderName;    // 集结人名字
	public int				leaderCard;    // 集结者使用的卡片ID
	public string			guildName;     // 公会名字
	public GuildBossResult 	result;			// 在战斗未开始时没有战报信息,只有战斗结束后才有值
	public string			bossScene;		// 背景图
	public bool				openDialog = false;		// 是否打开对话
}

public class GuildBossDropBox
{
	public int progress;
	public QuestRewardNewVO[] items;

	/// <summary>
	/// True only for a non-null, non-empty items array.
	/// </summary>
	public bool hasItems()
	{
		return this.items != null && this.items.Length > 0;
	}
}

public class GuildBossBattle : BaseVO
{
	public int childId;							// 小Boss ID
	public BattleInfoVO	battle;        			// 战斗ID
	public int	continueCost;       			// 继续活动的消耗
	public int continueCoolDown;    			// 继续活动的冷却时间
	public GuildBossDropBox[] box;  			// 本次可能掉落的道具钥匙
	public GuildBossResult result;				// 参加本次战斗成员的得分。在战斗未开始时没有此项;战斗结束后有值
	public int	HP;								// 首胜利次胜战力
	public int maxHP;							// 首胜利次胜最大战力
	public int childHP;							// 小Boss血量
	public GuildBossResultMember	my;			// 个人参战信息
	public int continueFlag;					// 是否允许继续:1为允许，0为不允许，如果不允许则没有result
	public RewardBaseVO[]	drop;       // 掉落		
	public int				baseStatus; //状态：1活动开始 3活动到首次胜利 5 活动到二次以上胜利
}
