/*
 * A small arena's status as the server sends it (SmallArenaVO.arenaStatus): 1 open, 2 expired,
 * 3 not open yet (ArenaLobby and ArenaEntrance use the same numbers).
 */
public enum ArenaStatusT
{
	INVAILD = 0,
	OPENNING = 1,
	EXPERIED = 2,
	PREOPEN = 3,
	MAX = 4,
}
