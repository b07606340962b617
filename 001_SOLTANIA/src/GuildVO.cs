/// <summary>
/// Guild data and constants. GuildInfoVO wraps one GuildInfo record, and most guild request results
/// extend it or BaseVO with a status field that starts at 1. Lookups and member lists arrive as
/// GuildItem and GuildMemberVO arrays with a nextPage value. Constant classes hold the numeric
/// codes for event types, join rules, member ranks, status codes and rank boards. OptionsSetting
/// and CreateInfo hold option and creation values, with reset, compare and copy helpers.
/// </summary>
public class GuildVO : GuildInfoVO
{
	public int status;
	public int needGold;
	public int needLevel;
}

public class GuildOptionVO : GuildInfoVO
{
	public int status = 1;
}

public class GuildJoinVO : GuildVO
{
	/// <summary>
	/// new hides GuildVO's status, so this field starts at 1. Code that reads status through a
	/// GuildVO reference sees GuildVO's own field, which starts at 0.
	/// </summary>
	public new int status = 1;
}

public class GuildLookupVO : GuildInfoVO
{
	public GuildItem[] guilds;
	public int nextPage;
	public string prefix;
	public int status = 1;
}

public class GuildEditDescVO : BaseVO
{
	public int status = 1;
}

public class GuildKickVO : BaseVO
{
	public int status = 1;
}

public class GuildInviteVO : BaseVO
{
	public int status = 1;
}

public class GuildPromoteVO : BaseVO
{
	public int status = 1;
}

public class GuildDemoteVO : BaseVO
{
	public int status = 1;
}

public class GuildLeaveVO : BaseVO
{
	public int status = 1;
}

public class GuildDisbandVO : GuildInfoVO
{
	public int status = 1;
}

public class GuildUndisbandVO : GuildInfoVO
{
	public int status = 1;
}

public class GuildMembersVO : GuildInfoVO
{
	public GuildMemberVO[] allMembers;
	public int nextPage;
	public int status = 1;
}

public class GuildMemberVO
{
	public int uid;
	public string name;
	public int memberType;
	public string title;
	public int mights;
	public int rank;
	public int level;
	public int lastLogin;
}

public class GuildItem
{
	public int id;
	public string name;
	public string leader;
	public int members;
	public int maxMember;
	public int mights;
	public int joinType;
	public int rank;
	public int level;
	public string desc;
	
	public int crestStyleId;	    // 公会盾牌样式id
	public int crestBaseColor;  	// 公会盾牌基色
	public int crestPrimaryColor;   // 公会盾牌主色
	public int crestEmblem;     	// 公会盾牌徽章

}

public class GuildInfoVO : BaseVO
{
	public GuildInfo guildInfo;
}

public class GuildInfo
{
	public int		id;
	public int		joinType;
	public int		mights;
	public int 		guildStatus;
	public string	name;
	public string	desc;
	public string	announcement;
	public string	leader;
	public int		rank;
	public int		members;
	public int		maxMember;
	public int		officers;
	public int		maxOfficer;
	public int		crest;
	public int		memberType;
	/// <summary>
	/// Event history is grouped into GuildEvents, each a date string with its GuildEvent entries.
	/// </summary>
	public GuildEvents[] guildEvents;
	public int		disbandLeftSecs;

	public string	leaderAlias;
	public string	officerAlias;
	public string	memberAlias;

	public int		crestStyleId;	    // 公会盾牌样式id
	public int		crestBaseColor;  	// 公会盾牌基色
	public int		crestPrimaryColor;  // 公会盾牌主色
	public int		crestEmblem;     	// 公会盾牌徽章
	public int 		leftTimeSec;    	// 玩家距下次签到剩余时间
	public int 		level;      	    // 公会等级
	public int 		curMights;      	// 公会当前土豪值
	public int 		maxMights;      	// 公会下一级最大土豪值
	public int 		maxLevel;  	        // 公会最大等级
	public int 		giftLevel;  	    // 客户端取这个等级对应的宝箱配置
	public int 		curGiftPoints;  	// 当前进度
	public int 		nextGiftLevelPoints;// 专属礼包进度值，这个值是 参考：GDS_GuildChest 表 根据gs返回的giftLevel 来取进度值，下级礼物的进度值
	public int		disbandExpireTime;
	public int		exitExpireTime;
}

public class GuildEvents
{
	public string	date;
	public GuildEvent[] events;
}

public class GuildEvent
{
	public string[] actor;
	public int		type;
	public int		create;
}

public class GuildEventType
{
	public const int GUILD_CREATE			= 1; 	//用户x在本公会创建了公会
	public const int GUILD_JOIN				= 2; 	//用户x加入了本公会
	public const int GUILD_LEFT				= 3; 	//用户x在本公会主动退出了公会
	public const int GUILD_KICK				= 4; 	//X将用户y从本公会开除了
	public const int GUILD_PROMOTE			= 5; 	//X将用户y职位提升
	public const int GUILD_DEMOTE			= 6; 	//X将用户y职位降低

	public const int GUILD_JOIN_RULE_CHANGE	= 7; 	//X修改公会加入规则
	public const int GUILD_EDIT_ANNOUNCE	= 8; 	//X编辑公会公告
	public const int CARD_SUMMON			= 9; 	//X消耗y呼唤石召唤了一张稀有卡片
	public const int CARD_FIND				= 10; 	//在本公会中找到稀有卡片
	
	public const int GUILD_DISBAND			= 11; 	//X正在解散公会
	public const int GUILD_UNDISBAND		= 12; 	//X取消解散本公会
	public const int ITEM_FOUND				= 13; 	//获得一项物品
	public const int BOSS_UNLEASH			= 14; 	//首领分裂
	public const int BOSS_END				= 15; 	//首领终结
	
	public const int GUILD_EDIT_DESCR		= 16; 	//编辑公会描述
}

public class GuildJoinType
{
	/// <summary>
	/// Join codes start at 1, so 0, the value that OptionsSetting and CreateInfo reset to, matches
	/// none of them.
	/// </summary>
	public const int ANYONE					= 1; 	//加入公会无须批准
	public const int CONFIRM				= 2; 	//加入公会需要会长批准
	public const int  INVITE				= 3;	//需要邀请才能加入公会
}

public class GuildMemberType
{
	public const int LEADER					= 1; 	//会长
	public const int OFFICER				= 2; 	// 副会长
	public const int MEMBER					= 3; 	// 成员
}

public class StatuesCode
{
	public const int CAN_GREATE_JOIN		= 0;	// 您可以创建或加入一个公会
	public const int IN_A_GUILD				= 1;	// 您已经是公会成员了
	public const int NEED_LEVEL				= 2;	// 您的等级不够
	public const int NEED_GOLD 				= 3;	// 您的钻石不够
}

public class OptionsSetting
{
	public int		joinType;
	public string	leaderAlias;
	public string	officerAlias;
	public string	memberAlias;
	public string	desc;

	/// <summary>
	/// Starts from joinType 0 and empty strings rather than null.
	/// </summary>
	public OptionsSetting()
	{
		joinType 			= 0;
		leaderAlias 		= string.Empty;
		officerAlias 		= string.Empty;
		memberAlias			= string.Empty;
		desc				= string.Empty;
	}

	/// <summary>
	/// Compares joinType and the three alias strings by value and stops at the first difference.
	/// desc is not compared, so two settings that differ only in desc compare equal. other must be
	/// non-null.
	/// </summary>
	public bool IsEqual(OptionsSetting other)
	{
		if(joinType			!= other.joinType)			return false;
		if(leaderAlias		!= other.leaderAlias)		return false;
		if(officerAlias		!= other.officerAlias)		return false;
		if(memberAlias		!= other.memberAlias)		return false;
		return true;
	}

	/// <summary>
	/// Copies the same four fields that IsEqual compares and leaves this instance's desc unchanged,
	/// so a Clone followed by IsEqual on the same pair returns true.
	/// </summary>
	public void Clone(OptionsSetting other)
	{
		this.joinType 			= other.joinType;
		this.leaderAlias 		= other.leaderAlias;
		this.officerAlias 		= other.officerAlias;
		this.memberAlias 		= other.memberAlias;
	}

	public void Log()
	{
		// Writes the four compared fields as one comma-separated line, for example "1, a, b, c".
		HDebug.Log(joinType  + ", " + leaderAlias + ", " + officerAlias + ", " + memberAlias  );
	}

}

public class CreateInfo
{
	public string name;
	public int joinType;
	public string desc;

	/// <summary>
	/// Returns to the same empty state a new OptionsSetting starts from: empty strings and joinType
	/// 0.
	/// </summary>
	public void Reset()
	{
		name = string.Empty;
		desc = string.Empty;
		joinType = 0;
	}
}

public class GuildRankType
{
	public const int TOTAL_MIGHT		= 1; //总战力
	public const int WEEKLY_MIGHT		= 2; //周战力
	public const int DAILY_MIGHT		= 3; //每日战力
}
