/// <summary>
/// Siege phase of a castle (CastleInfoVO.status, 0 when no siege runs), in the order of the
/// castleCommon times that measure them: siege, combat, recovery, claim and protection.
/// </summary>
public enum CastleStatus
{
	PREPARE = 1,
	COMBAT,
	RECOVER,
	CLAIMING,
	PROTECTION,
}
