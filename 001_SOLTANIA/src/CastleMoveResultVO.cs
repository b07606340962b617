public class CastleWalkVO
{
	public int step; // 返回的步数
	public bool moveSucc; // 移动状态
	public int type; // 相遇四种情况的状态
	public string reachedCastleID; // 返回的城堡ID
}

public class CastleSiegeEncounterBattleVO : PVPResultVO
{
	public BattleInfoVO battle;					// 战斗基础数据结构
	public UserCastle userCastle;				// 玩家所攻打的城堡信息
	public bool moveSucc;                       // 移动是否成功
	public bool combatSucc;						// 战斗是否胜利
	public int baseStatus;						// 客户端攻城战模块的开关状态
}

/// <summary>
/// 城堡移动停顿的返回
/// </summary>
public class MarchInfoVO
{
	public string reachedCastleID;        // 到终点的ID
}
