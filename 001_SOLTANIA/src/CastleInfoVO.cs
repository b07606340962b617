public class CastleBaseInfoVO
{
	public int castleId;
	public int status;						// 城堡状态
	public int nextStatusLeftSecs;			// 下个状态开始剩余时间
	public int ownClan;						// 所属国
	public int ownGuild;					// 所属公会
	public GuildData guildData;
}

public class CastleInfoVO : CastleBaseVO
{
	public int castleId;
	public int status;						// 城堡状态
	public int nextStatusLeftSecs;			// 下个状态开始剩余时间
	public int ownClan;						// 所属国
	public int ownGuild;					// 所属公会
	public GuildData guildData;
	public bool friendly;                   // 是否属于自己
	public bool canClaim;					// 是否可以占领
	public bool isClaimed;					// 是否已经占领
	public int curCombatLevel;				// CD期的挑战等级
	public CastleClaimItemVO[] claimItems;	// 占领时投票
	public CastleDefenseVO defenseVo;		// 防御信息
	public int garrisonCastleId;            // 驻军城堡ID 驻军城堡有两队，需要另行标记
	public int playerGuildId;				// 玩家所在的骑士团ID
	public int eventLeftSecs;				// 活动剩余时间（s）
}
// 骑士团信息
public class GuildData
{
	public string guildName;				// 骑士团名
	public int crestStyleId; 				// -ba 旗帜图案
	public int crestBaseColor; 				// -bc 旗帜底色
	public int crestPrimaryColor; 			// -pc 旗帜图案主色
	public int crestEmblem; 				// -pr 旗帜图案
}
