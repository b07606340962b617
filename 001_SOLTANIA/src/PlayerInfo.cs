/*
 * Holds the player's profile, currencies, action and battle points, battle record, VIP progress,
 * achievements and unlock state as plain public fields with no logic. Defaults stay until other
 * values are assigned: the recovery speeds, worldId 1, newMail -1, eventCenter true, VIPEXPOfLV 1
 * and isNew 1.
 */
using System.Collections.Generic;

public class PlayerInfo
{    
	public int recoverAPSpeed = 180; //seconds 
	public int recoverBPSpeed = 60;//seconds 
	public string uid;
	public string UDID;
	public int worldId = 1;
	public string name;
	public int newMail = -1;
	public int createTime;      //Register time
	public int clan;
	public int exp;
	public int lastExp;
	public int nextExp;
	public int level;
	public int gold;
	public int gems;
	public int curAP;
	public int maxAP;
	public int curBP;
	public int maxBP;
	public int maxCard;
    public int curCard;
	public int curFriend;	// current friend number
	public int maxFriend;
    public int friendPoint;
	public int points;
	public int fte;
	public int rank;
	public string deckRank;         //Squad Rank
	public int deckATK;             //Squad ATK
	public int deckHP;              //Squad HP
	public int star;
	public int hero;
	public int heroImg;
	public bool eventCenter = true;
	public int recoverAP;
	public int recoverBP;
	public int totalCost;
	public int pvewin;
	public int pvpwin;
	public int pvplose;
	public bool arenaLocked;

	public int lifeTimeSpent;
	public string lastPurchase;		// Last payment date
	public string lastLogin;
	public string countryCode;
	public int longestStreak;
	public int uniqueCards;
    public int maxSquad;
	public string dateJoined;   //Registration date "2014-03-06 16:33:36"



    public LevelUpVO levelup;


	public string facebookId;
	public string gamecenterId;

	public int VIPEXPOfLV = 1;   // VIP base point of current LV (LV-1).vip.base_point   // the amount of VIP point you need to level up
	public int VIPEXP;   // the total amount of EVIP point you've collected so far.vip.remain_point  
	public int VIPLV;
	public int VIPLeftSecs;
	public int VIPEXPIncreament;
	
	public Dictionary<string, int> achievments;
	public Dictionary<string, int> leaderboard;
	public DeckItemVO leaderCard;
	
	public S_PlyaerInfoFix fixData;
	public int isNew = 1;
	
	/// <summary>
	/// One entry per unlockID, each carrying its own unlock flag and conditions.
	/// </summary>
	public UnlockDataVO[] unlockData;
	
	public int pvp;
	
	public int wood;
	public int stone;
	public int kingdom;
	public int castlesNumber; //領地數量
	public int guildStatus;   // 0：尚未加入Guild 1：已加入Guild 2：等待加入Guil允許
	
	public bool firstEventCenterPop;
	public int eventCenterVersion;
	public bool globalPackChanged;

    public int mockingjayCard;

    public int recommendId; //guide nextward id

    public int achievementNotClaimed;//成就值未领取
    public string achievementDescription;//成就称号

    public int hasReward;
    public bool hadGetMonthlyCardSpark;
    public int monthltyCardRemainTime;
}

/// <summary>
/// Unlock flag for one unlockID together with the conditions attached to it.
/// </summary>
public class UnlockDataVO
{
    public bool unlock;
    public int unlockID;
    public UnlockCondition[] conditions;
}

/// <summary>
/// A required count paired with a type and subtype held in extra.
/// </summary>
public class UnlockCondition
{
    public int count;
    public UnlockConditionExtra extra;
}

public class UnlockConditionExtra
{
    public int type;
    public int subtype;
}
