public class CastleBattleResultVO : BaseVO
{
	// 常规信息（BOSS/副本 通用）
	public int castleId;					// 城堡事件的ID
	public bool friendly;					// 以自己为出发点 判断该街道是敌占领地还是友方占领地  判断本次战斗是防御战还是攻城战
	public bool success;					// 判断是否战斗成功
	public int ownClan;                     // 国家领主

	// 最终BOSS相关信息
	public string wallTime;					// 持续时间（城墙防御频道）
	public string guardsTime; 				// 持续时间（城卫兵防御频道）
	public string lordProgress; 			// 持续时间（城主防御频道）
	public CastleBattleTopPlayerInfo[] topPlayerInfo;	   // 前三排名信息
	public int rank;						// 当前玩家的排名
	public int attackers; 					// 攻方团队人数
	public int defenders;					// 守方团队人数

	public int wallStatus;					// 城墙防御层级
	public int guardsStatus;				// 城卫兵防御层级
	public int lordStatus;					// 城主防御层级

	// 子活动BOSS相关信息
	public string combatTime;				// 许久时间（城卫兵防御频道）

	// 通过子活动领取的战利品相关信息
	public RewardCardVO[] card;
	public RewardItemVO[] extra;
}

public class CastleBattleTopPlayerInfo
{
	public int ownClan;						// 国家归属
	public int pvp;							// 当前排名战力
	public DeckItemVO cardData;				// 卡牌数据 显示当前第一
}
