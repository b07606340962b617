/// <summary>
/// One guild's rank, points, name and guild details within a leaderboard.
/// </summary>
public class CastleGuildRankVO
{
	public int rank;
	public int points;	
    public string guildName;
    public GuildItem guildItem;
	public CastleGuildRankVO()
	{
		
	}
}
