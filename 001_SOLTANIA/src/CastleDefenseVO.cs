public class CastleDefenseVO
{
	public int garrisonTroopNum;			// 援军to:驻守的军队数量
	public int bossCurHp;					// 最终战当前血量
	public int bossMaxHp;					// 最终战最大血量
	public CastleDefenseItemVO[] itemVO;	// 其余防御数据
}

public class CastleDefenseItemVO
{
	public int curHP;						// 当前HP
	public int curLevel;					// 当前状态
	public int curProgressValue;			// 当前状态当前血条层级
	public int maxProgressValue;			// 当前状态当前血条层级满层级上限
	public int curLevelHp;					// 当前状态保护层HP
	public int curLevelAttack;              // 当前状态保护反击的战力
	public int nextLevelHp;					// 下个状态保护层HP
	public int nextLevelAttack;				// 下个状态保护反击的战力
	public int costGold;					// 升级Gold消耗
	public int costWood;					// 升级Wood消耗
	public int costStone;					// 升级Stone消耗
	public int curLevelHPRecover;			// 当前状态HP恢复
	public int curLevelHPRecoverSecs;		// 当前状态HP恢复时间
	public int nextLevelHPRecover;			// 下个状态HP恢复
	public int nextLevelHPRecoverSecs;		// 下个状态HP恢复时间
	public int HPRecoverLeftSecs;			// 当前HP恢复时间
	public int HPRecover;					// 本次已恢复的HP
	public bool isMaxLevel;					// 是否最大Level
}
