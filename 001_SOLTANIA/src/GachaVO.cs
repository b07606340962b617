public class GachaCostVO
{
	public string costType;
	public string costCount;
}

public class GachaItemVO
{
	public string name;				// 扭蛋名称
	public string gachaId;			// 扭蛋id
	public GachaCostVO[] cost;		// 花费
	public string[] cards;			// 扭蛋卡片id
	public string keepTimes;		// 持续时间
	public string desc;				// 描述
	public int stars;				// 星级数量
	public string pic;				// 访问图片的相对路径
	public bool isTireSommon;		// 是否进阶召唤
	public string tierStr;			// 进阶类型标示
	public string tierCardName;		// 进阶上升卡片
	public string tierDropRateStrUp;// 上升卡片掉率
	public string tierDropRateStrDown;// 下降卡片掉率
	public QuestRewardNewVO[] tierRewards;		// 达成奖励
	public int tierCountDown;		// 进阶次数
	public string tierId;			// 进阶扭蛋id
	public bool isBoxGacha;			// 是否是宝箱扭蛋
	public bool canDoGacha;			// 是否能点击底下的那个ICON
	public long count;				// 可以召唤的次数
	public long iEndTime;			// 扭蛋 时间
	public int leftCardCount;		// 进阶扭蛋剩余次数
	public QuestRewardNewVO[] finalReward;	// 最终奖励
}

public class GachaAdCardVO
{
	public DeckItemVO card;
}

public class GachaListVO : BaseVO
{
	public GachaAdCardVO[] banner;
	public GachaItemVO[] gacha;
	public string focusGachaId;		// 默认跳转到的扭蛋界面
	public bool resetPosition;		// 是否重置刷新界面
}
