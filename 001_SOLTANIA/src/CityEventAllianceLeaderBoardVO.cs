/*
 * Holds a guild leaderboard and the player's own guild rank; mergeSelfData copies the ranking
 * array into the guildresult list.
 */
using System.Collections.Generic;

//不同事件自己定义
public class CityEventAllianceLeaderBoardVO : BaseVO
{
    public CastleGuildRankVO[] guildRankList;
    public CastleGuildRankVO selfRank;
    public List<CastleGuildRankVO> guildresult;
	
	public CityEventAllianceLeaderBoardVO()
	{
	}
	
	public override void mergeSelfData()
	{
        // A null guildRankList leaves guildresult as it was.
        if (guildRankList != null)
        {
            guildresult = new List<CastleGuildRankVO>(guildRankList);
        }
	}
}
