/*
 * Data objects for arenas: big arenas holding small arenas, player and guild ranking lists, rival
 * entries and reward tables. Some need a step after loading: BigArenaVO.FixData and
 * ArenaRewardVO.fixData pass the call down to their children, and mergeSelfData copies the ranking
 * arrays into lists.
 */
using System.Collections.Generic;

public class ArenaReqVO
{
    public int min;
    public int max;
    public bool locked;
    public string type;
    public string[] parameters;
}


public class BigArenaVO : BaseVO
{
    public int bigArenaId;
    public string bigArenaName;
    public string bigDesc;
    public SmallArenaVO[] children;
    public int specialItemId;
    public MightPool mightPool;
    /// <summary>
    /// Starts at -1, while the ranking list's countdown starts at 0.
    /// </summary>
    public int specialItemCountdown = -1;

    public void FixData()
    {
        // Calls FixData on every small arena; children must be non-null or the loop throws.
        foreach (var child in children)
        {
            child.FixData();
        }
    }
}
/**
 * 竞技场排行榜上的玩家
 */
public class ArenaRankingListVO : BaseVO {
    public int uid;
	public ArenaRankingVO[] top;
	public ArenaRankingVO self;
	public CastleGuildRankVO[] guildRankList;
	public CastleGuildRankVO selfRank;
	public int specialItemCountdown;
	public int specialItemId;
    public AllRewardsVO rewards;
    public  List<ArenaRankingVO> result;
	public  List<CastleGuildRankVO> guildresult;
	//1代表排行榜id，-1代表该战力榜失效
	public int scoreId  = -1; //用来做版本控制，-1代表版本过旧
	
	
	
    public override void mergeSelfData()
    {
		// Each list is rebuilt only when its array is present; a missing array leaves the earlier
		// list as it was.
		if (top != null)
        {
            result = new List<ArenaRankingVO>(top);
        }
		
		if (guildRankList != null)
        {
            guildresult = new List<CastleGuildRankVO>(guildRankList);
        }
    }
}
	
public class ArenaRankingVO : PVPBaseVO {
		public int uid;
        public string  name;
        public int rank;
        public int averageATK;
        public int points;
        public string leader;
        public string guildName;
}
/**
 * 竞价排行榜玩家
 */
public class ArenaRivalItemVO
{
    //puid.hashCode
    public string uid;
    //卡牌id
    public string leader;
    public string name;
    //困难系数 依靠这个获得经验
    public int difficulty;
    //赢得的积分
    public int winPoint;
    //对手的状态 0为可用 1正在对战中 
    public int status;
    //花费的类型
    public int costType;
    public int costValue;
    public int elo;
    public int mmr;
}

/**
 * 竞技场报名期间的奖励返回值，因为后端无法根据客户端的纬度简单返回，所以需要有一个大的vo
 */
public class AllRewardsVO
{
    public ArenaRewardVO[] might;
    public ArenaRewardVO[] rank;
}

/**
 * 报名期间的奖励列表
 */
public class ArenaRewardVO : PVPBaseVO
{    

    public int lowRank;
    public int highRank = -1;//之前-1表示最高，不方便排序,-1会被看作最高，应该排在最前面
    public int points;
    public string rating = "C";
    public string ratingName;
    public bool bCollected;
    public bool bRankHere;
    public RewardCardVO[] card;
    public RewardItemVO[] extra;

    public bool  fix_isSelfHere;
    public void fixData()
    {
        // A null extra array is allowed and simply skipped.
        if (extra != null)
        {
            foreach (var item in extra)
            {
                item.fixData();
            }
        }
    }
}
