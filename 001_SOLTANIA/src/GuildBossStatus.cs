// GuildBossVO.status: 0 the hunt is open, 1 closed (the boss can be raised), 2 finished (rewards are rolled).
public enum GuildBossStatus
{
	IN_HUNT = 0,
	CAN_HUNT = 1,
	IN_ROLL = 2,
}
