/*
 * Client-side data kept with PlayerInfo: updateTime is Time.realtimeSinceStartup when the
 * player's data last came from the server, to count AP/BP recovery from.
 */
public struct S_PlyaerInfoFix
{
	public float updateTime;
}
