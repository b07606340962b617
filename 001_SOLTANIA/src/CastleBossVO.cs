/// <summary>
/// Boss payload grouping child boss records, battle data and a castle ID string.
/// </summary>
public class CastleBossVO : BaseVO
{
	public ChildBossVO[] childs;				// 有多少个孩子
	public BattleInfoVO battle;					// 战场信息
	public string castleId;                     // 当前攻击的boss是城堡的父Boss
}
