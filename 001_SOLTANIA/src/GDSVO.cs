/*
 * Holds the game data tables. GDSVO gathers string-keyed dictionaries and arrays of row types for
 * skills, rarity, growth, cards, evolve levels, help, daily quests and guild crest styles, colors
 * and emblems. UP_GDSVO in UpgradeVO.cs carries a GDSVO as its context next to a version string.
 * The row classes are plain fields except GDS_CardVO, which adds the IsFoil test and a conversion
 * of a card row into a DeckItemVO.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GDSVO
{
	public Dictionary<string, SkillVO>				skill;			// 技能表
	public Dictionary<string, GDS_RareVO>			rare;			// 稀有度表
	public Dictionary<string, GDS_GrowVO>			grow;			// 成长表
	public Dictionary<string, SecretarySpeechVO>	SecretarySpeech;// 纳公对话表
	public Dictionary<string, GDS_CardVO>			card;			// 卡片资料表
	public GDS_DailyQuestTask[]					dailyQuest;			// 每日任务配置
	public GDS_DailyQuestReward[]				dailyQuestRewards;	// 每日任务奖励
	public Dictionary<string, GDS_CardEvloveLevelVO>	evolveLevel;	// 卡片进化表
	public Dictionary<string, GDS_SpecialEnhanceVO>	specialEnhance; // 特别强化配置表
	/// <summary>
	/// Each key maps to an array of GDS_HelpItem rows, not to a single row.
	/// </summary>
	public Dictionary<string, GDS_HelpItem[]>		help;			// 帮助信息
	public GDS_CrestStyle[]							CrestStyle;		// 公会盾牌样式配置
	public GDS_CrestColor[]							CrestColor;		// 公会盾牌颜色配置
	public GDS_CrestEmblem[]						CrestEmblem;	// 公会盾牌花纹配置
	public string[]									imgBoss;		// boss图标表
	public string[]									imgQuest;		// 关卡图标
	public OTAVersionVO[]							ota;			// OTA版本
	/// <summary>
	/// Unlike the typed tables, this is an untyped Hashtable, so readers must cast its keys and
	/// values.
	/// </summary>
	public Hashtable								userVoice;		// 将领语音表
}

public class GDS_CrestStyle
{
	public int		CrestStyleID;
	public bool		IsPremium;
	public string	CrestStyleImageName;
	public int		Version;
}

public class GDS_CrestColor
{
	public int		CrestColorID;
	public int		CrestColorType;
	public bool		IsPremium;
	public int		CrestColorR;
	public int		CrestColorG;
	public int		CrestColorB;
}

public class GDS_CrestEmblem
{
	public int		CrestEmblemID;
	public int		CrestType;
	public bool		IsPremium;
	public string	CrestImageName;
	public int		Version;
}

public class GDS_HelpItem
{
	public string	label;		// 分组标签名
	public string	button;		// 按钮名称
	public string	title;		// 子页标题
	public string	content;	// 子页内容
	public int		buttonId; 	// 按钮 id
}

public class GDS_RareVO
{
	public int		Star;
	public float	BaseExp;
	public float	BasePrice;
	public float	BaseMergeCost;
	public float	BaseEvolveCost;
}

public class GDS_GrowVO
{
	public int Level;
	public float exp;
	public float sellPrice;
	
	public float multiple1;
	public float multiple2;
	public float multiple3;
	public float fatherprice;
	public float motherprice;
	public float targetprice;
	public float feederprice;
	/// <summary>
	/// exp and feederprice each run to eight numbered fields, while foilprice stops at seven.
	/// </summary>
	public float exp1;
	public float exp2;
	public float exp3;
	public float exp4;
	public float exp5;
	public float exp6;
	public float exp7;
	public float exp8;
	public float feederprice1;
	public float feederprice2;
	public float feederprice3;
	public float feederprice4;
	public float feederprice5;
	public float feederprice6;
	public float feederprice7;
	public float feederprice8;
	
	public float foilprice1;
	public float foilprice2;
	public float foilprice3;
	public float foilprice4;
	public float foilprice5;
	public float foilprice6;
	public float foilprice7;
}

public class GDS_CardEvloveLevelVO
{
	public int level;
	public float BaseExp;
	public float sellPrice;
	public float foilPrice;
}

public class GDS_SpecialEnhanceVO
{
	public int switchSpecial;
	public int addExp;
	public int addLvl;
}

public class GDS_DailyQuestReward
{
	public int ID;
	public int LevelCap;
	public int Milestone;
	public String Rewards;
}

public class GDS_DailyQuestTask
{
	public int ID;			// 任务完成条件
	public string counter;	// 就是那个ID
	public int type;		// 任务类型
	public string name;		// 任务名称
	public int score;		// 分数，就是Milestone的分数
	public int times;		// 任务完成的次数
	public string tips;		// 如何完成这个任务
	/// <summary>
	/// This starts as true when a task object is constructed.
	/// </summary>
	public bool isjump = true;		// 是否能跳转
}

public class GDS_CardVO
{
	public int ID;					// 卡片资料表中的id
	public int baseId;				// 进化基础卡片id
	public int evolveLevel;			// 进化级数
	public int nextEvolve;			// 下一进化等级
	public string Name;				// 卡片名称
	public int Star;				// 星级
	public int BPCOST;				// 费用
	public int Clan;				// 种族（获取卡片左上角的数字）
	public string GrowType;			// 成长类型 逗号隔开
	public int Gender;				// 性别
	public int SkillID;				// 配置的技能id
	public int HP;					// 基础HP
	public int ATK;					// 基础ATK
	public int MaxLevel;			// 最高等级
	public string Description;		// 卡片描述
	public int imgID;				// 卡牌图片编号
	public int OTAVersion;			// OTA版本
	public int resType;				// 卡类型 0：卡牌 1：呼唤石(呼唤石时间) 2：呼唤石(呼唤石数量) 3：魔法石
	public int count;				// 卡片的数量
	public int borderType;			// 卡片外框类型
	public int MaxPerfectLevel;		// PerfectMergeQty 最大完美等级
	public int MaxPerfectStar;		// 最大完美star
	public int MaxPerfectHP;		// 最大完美HP
	public int MaxPerfectEnvolveLevel; // envolveLevel 最大完美进化系数
	public int MaxPerfectATK;		// 最大完美ATK
	public int Foil;				// foil 是否箔卡(如果是箔卡,基础卡片id读foilID,不能为0) "FoilID"
	public int FoilID;				// foilID 箔卡原卡id

	/// <summary>
	/// True only when Foil is exactly 1; any other value, such as 0 or 2, reads as not foil.
	/// </summary>
	public bool IsFoil// 是否是箔卡
	{
		get
		{
			return Foil == 1;
		}
	}

	/// <summary>
	/// Builds a new DeckItemVO on every call by copying this row's fields under the deck item's
	/// names; for example, BPCOST becomes cost and nextEvolve becomes nextEvolveLevel. All copied
	/// values are ints, strings or bools, so changing the result never writes back into the table
	/// row.
	/// </summary>
	public DeckItemVO ToDeckItemVO()
	{
		DeckItemVO deckItem		= new DeckItemVO();
		deckItem.id				= ID;
		deckItem.name			= Name;
		deckItem.baseId			= baseId;
		deckItem.evolveLevel	= evolveLevel;
		deckItem.star			= Star;
		deckItem.clan			= Clan;
		deckItem.skillId		= SkillID;
		deckItem.HP				= HP;
		deckItem.ATK			= ATK;
		deckItem.cost			= BPCOST;
		deckItem.maxLevel		= MaxLevel;
		deckItem.imgID			= imgID;
		// GDS_CardVO has no current-level field, so every converted card starts at level 1.
		deckItem.level			= 1;
		deckItem.resType		= resType;
		deckItem.count			= count;
		// This uses the same test as IsFoil: only Foil == 1 yields true.
		deckItem.foil			= Foil == 1;
		deckItem.foilId			= FoilID;
		deckItem.borderType		= borderType;

		deckItem.maxPerfectLevel 		= MaxPerfectLevel;
		deckItem.maxPerfectStar 		= MaxPerfectStar;
		deckItem.maxPerfectHP 			= MaxPerfectHP;
		deckItem.maxPerfectEnvolveLevel	= MaxPerfectEnvolveLevel;
		deckItem.maxPerfectATK 			= MaxPerfectATK;
		deckItem.nextEvolveLevel		= nextEvolve;
		return deckItem;	
	}
}
