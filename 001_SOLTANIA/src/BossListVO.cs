/// <summary>
/// BossListVO holds BossItemVO entries, each carrying its drops in two shapes: a BossRewardVO of
/// reward cards and extra items, and a newDrop array of QuestRewardNewVO.
/// </summary>
public class BossRewardVO
{
	public RewardCardVO[] card;
	public RewardItemVO[] extra;
	
}

public class BossItemVO
{
    public int battleId;
    public int bossId;
    public int cardId;
    public int level;
    public int battles;
	public string name;
    public int HP;
    public int ATK;
	public int maxHP;
    public int finder;
	public string createTime;
	public bool isDead;
	public string downCount;
	public int downCountInt;
	public string source;
	public int imgID;
	public int cardImgID;
	public int dieTime;
	public int mutate;
	public string type;
	public BossRewardVO drop;
	public QuestRewardNewVO[] newDrop;
	public int leftTime;
}

/// <summary>
/// bossList stays null when the reply omits it, so check before iterating.
/// </summary>
public class BossListVO : BaseVO
{
	public BossItemVO[] bossList;
}
