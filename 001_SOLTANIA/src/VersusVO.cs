/*
 * The server's answer to VSService.getVSInfo (and the castle march's own encounter): the player's
 * side and the one rival field that is set, a boss, a robot boss, an arena player, a guild member
 * or a castle, its NPC or its garrison. questType is set by VersusProxy, not by the server.
 */
public class VersusVO : BaseVO
{
	public VersusSideVO self;

	public BossItemVO boss;
	public VersusSideVO robotBoss;
	public VersusSideVO rival;
	public VersusSideVO rivalGuild;
	public VersusSideVO rivalCastle;
	public VersusSideVO rivalCastleNpc;
	public VersusSideVO rivalCastleGarrisons;

	public string rivalName;
	public int costLimit;

	public QuestType questType;
}
