/*
 * Describes one small arena's schedule, standings, entry limits and reward tiers. FixData must run
 * before GetCollectedNum, because FixData sets the collected flags that the count reads. FixData
 * also stamps the current time into timestamp. MightPool holds a current and a maximum value.
 */
using System;
using PrideRo;

public class SmallArenaVO
{
	public string start;
	public string end;
	public int downCount;

	public string name;
	public string rating;
	public int streak;
	public int win;
	public int fail;
	public int rank;
    public int points;
	public int chainEnd;
	public int childId;
	public int bigArena;
	public int streakBonus;
	public string rewardStatus;
	
	public ArenaReqVO[] limit;
	public AllRewardsVO rewards;

	public string desc;
	public int refreshGems;
    public int refreshTime;
    public int timestamp;
    public int playerCount;
	
	public int arenaStatus;
	
	public int costType;
    public int costValue;

	public int startDownCount;

	public void FixData ()
	{
        /*为兼容活动期间的不同积分档次的奖励，新增了刷新信息的timestamp字段结合Refresh接口进行客户端奖励状态刷新*/ 
		timestamp = Utils.ToUnixTime(DateTime.Now);
		
		// A tier is collected once points reach its threshold: with 1500 points, tiers at 1000 and
		// 2000 become true and false. rewardStatus takes the ratingName of the first collected
		// tier in array order, and only if it was still empty.
		foreach ( ArenaRewardVO tempArenaRewardVO in rewards.might )
		{
			tempArenaRewardVO.bCollected = points>=tempArenaRewardVO.points;
			if (tempArenaRewardVO.bCollected && string.IsNullOrEmpty(rewardStatus))
            {
                rewardStatus = tempArenaRewardVO.ratingName;
            }
		}
		
		foreach ( ArenaRewardVO tempArenaRewardVO in rewards.rank )
		{
			// Both bounds are inclusive, so rank 10 falls inside a 10 to 20 tier.
			tempArenaRewardVO.bRankHere = (rank >= tempArenaRewardVO.lowRank && rank <= tempArenaRewardVO.highRank);
		}
	}

	public int GetCollectedNum()
	{
		int tempCollectedNum = 0;
		foreach ( ArenaRewardVO tempArenaRewardVO in rewards.might )
		{
			tempCollectedNum += tempArenaRewardVO.bCollected ? 1 : 0;
		}
		
		return tempCollectedNum;
	}
	
	public int GetTotalNum()
	{
		return rewards.might.Length;
	}
	
	public bool isForbidden()
	{
		// Any locked requirement forbids entry; an empty limit array allows it.
		foreach(ArenaReqVO a in limit)
		{
			if(a.locked)
			{
				return true;
			}
		}
		
		return false;
	}
}

public class MightPool
{
    public int mightPoolMax;
    public int mightPoolCurrent;
}
