/*
 * Which kind of player fight is shown: an arena fight (the default) or one of the castle siege
 * encounters. It picks the result notification and the result rows' layout.
 */
public enum PVPMode
{
	PVP_ARENA,
	PVP_CASTLE_MARCHING_ENCOUNTER,
	PVP_CASTLE_NPC_ENCOUNTER,
	PVP_CASTLE_GARRISON_ENCOUNTER,
}
