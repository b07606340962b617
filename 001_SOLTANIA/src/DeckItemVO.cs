/// <summary>
/// Card record with identity, level, stats, evolution limits, lock and parted flags, and foil
/// progress. Foil progress counts mockingjayCard toward foilLimit. The bonus helpers give 10% of HP
/// or ATK at max level and 5% otherwise. CopyFrom copies another card's fields onto this instance
/// and returns it.
/// </summary>
public class DeckItemVO
{
    public string name;
    public int baseId; //数据库卡牌ID
    public int gid;//玩家拥有的卡牌ID
    /// <summary>
    /// level, multipleHP, multipleATK and count keep these defaults of 1 until deserialization or
    /// CopyFrom overwrites them.
    /// </summary>
    public int level = 1;//等级
    public int multipleHP = 1;
    public int multipleATK = 1;
    public int count = 1;

    public int id;//模具ID
    public int maxLevel;//最大等级
    public int HP;//生命
    public int ATK;//攻击力
    public int skillId;//技能ID
    public int clan;//国家，现在其实没有（服务器里有，但是没返回）
    public int gender;//性别（服务器暂时没有，写死）
    public int cost;//花费(服务器里暂时没有找到这个字段，cost1234和这个无关，非正规写死)
    public int star;//星级（可记录奖杯，服务器目前没有发，写死）
    public int timestamp;//获得时间 不知道手机系统的时间会不会修改造成安全隐患
    public int gold;
    public int exp;//经验值（和练级合成无关）
    public int EXP;//经验值（和练级合成无关）//白天重构的时候注意，这两个明显是原代码没重构干净
    public int evolveLevel;//进化等级(初始从1,还是0呢？db里是1,服务器端暂时和db不一样，需要进一步检查)
    public int imgID;//默认卡牌图片
    public int maxEvolveLevel;//最大进化等级（初始值5，这个可以由db的key-value给出,客户端是否需要知道这个常量呢？）
    public int nextEvolveLevel;  //开发中发现，不能由服务器下发
    public int baseHP;//原始生命
    public int baseATK;//原始攻击力（搞不懂为啥数据库是skilldamage）
    public int resType; //卡的国家（需要和clan计算下，还要知道国家名字对应数字什么的）
    public int borderType; //边框是否金色
    public int canExceed;
    public int lock_state;
    public int parted;
    public int maxPerfectLevel;
    public int maxPerfectStar;
    public int maxPerfectHP;
    public int maxPerfectEnvolveLevel;
    public int maxPerfectATK;
    public int mockingjayCard;

    public int isNew = 0;
    /// <summary>
    /// Read-only alias of foilId.
    /// </summary>
    public int FoilCardId { get { return foilId; } }
    public int collected = 0;
    public bool foil;
    public float FoilFactor = 0.1f;
    /// <summary>
    /// The number of mockingjayCard points that completes foil progress. A value of 0 makes both
    /// progress getters return 0.
    /// </summary>
    public int foilLimit = 10;
    public int foilId;
    public bool hasFoil = true;

    /// <summary>
    /// Fills the ref outputs with the raw counter and limit even when the card is already foil,
    /// then returns the same ratio as the parameterless overload. Example: mockingjayCard 3 with
    /// foilLimit 10 gives value 3, maxValue 10 and 0.3.
    /// </summary>
    public float GetFoilProgress(ref int value, ref int maxValue)
    {
            value = mockingjayCard;
            maxValue = foilLimit;

        // The foilLimit check keeps the float division from yielding infinity or NaN.
        return IsFoil || foilLimit == 0 ? 0 : mockingjayCard / (float)foilLimit;
    }

    public float GetFoilProgress()
    {
        return IsFoil || foilLimit == 0 ? 0 : mockingjayCard / (float)foilLimit;
    }

    /// <summary>
    /// Adds count only while the counter is below the limit, so one call can overshoot: 9 + 3 gives
    /// 12 with limit 10. Later calls add nothing. Returns true whenever the counter is at or above
    /// the limit, even if nothing was added.
    /// </summary>
    public bool AddFoilProcess(int count = 1)
    {
        if (mockingjayCard < foilLimit)
        {
            mockingjayCard += count;
        }

        return mockingjayCard >= foilLimit;
    }

    public bool IsFoil { get { return foil; } }
    public bool IsLocked { get { return lock_state == 1; } }
    public bool IsParted { get { return parted == 1; } }
    /// <summary>
    /// True while evolveLevel is below maxEvolveLevel, so it is false when both are 0.
    /// </summary>
    public bool canEvolve { get { return evolveLevel < maxEvolveLevel; } }
    
    // 升级项属性

    public int getBonusHP()
    {
        float bn = 0;
        // Only exact equality counts as max level, so a level above maxLevel gets 5%. Example: HP
        // 1000 gives 100 at max and 50 otherwise. The int cast truncates, so HP 19 below max gives
        // 0.
        if (level == maxLevel)
        {
            bn = 0.1f;
        }
        else
        {
            bn = 0.05f;
        }
        return (int)(HP * bn);
    }

    public int getBonusATK()
    {
        // Same rule as getBonusHP, applied to ATK.
        float bn = 0;
        if (level == maxLevel)
        {
            bn = 0.1f;
        }
        else
        {
            bn = 0.05f;
        }
        return (int)(ATK * bn);
    }

    /// <summary>
    /// Builds the key "card.name." plus the template id (for example card.name.42) for
    /// DataStr.getString. It does not read the name field.
    /// </summary>
    public string Name { get { return DataStr.getString("card.name." + id); } }


    /// <summary>
    /// Overwrites this card's fields from o and returns this for chaining. isNew, collected and
    /// FoilFactor are not copied and keep this instance's values.
    /// </summary>
    public DeckItemVO CopyFrom(DeckItemVO o)
    {
        name = o.name;
        baseId = o.baseId; //数据库卡牌ID
        gid = o.gid;//玩家拥有的卡牌ID
        id = o.id;//模具ID
        level = o.level;//等级
        maxLevel = o.maxLevel;//最大等级
        HP = o.HP;//生命
        ATK = o.ATK;//攻击力
        skillId = o.skillId;//技能ID
        clan = o.clan;//国家，现在其实没有（服务器里有，但是没返回）
        gender = o.gender;//性别（服务器暂时没有，写死）
        cost = o.cost;//花费(服务器里暂时没有找到这个字段，cost1234和这个无关，非正规写死)
        star = o.star;//星级（可记录奖杯，服务器目前没有发，写死）
        timestamp = o.timestamp;//获得时间 不知道手机系统的时间会不会修改造成安全隐患
        gold = o.gold;
        exp = o.exp;//经验值（和练级合成无关）
        EXP = o.EXP;//经验值（和练级合成无关）//白天重构的时候注意，这两个明显是原代码没重构干净
        evolveLevel = o.evolveLevel;//进化等级(初始从1,还是0呢？db里是1,服务器端暂时和db不一样，需要进一步检查)
        imgID = o.imgID;//默认卡牌图片
        maxEvolveLevel = o.maxEvolveLevel;//最大进化等级（初始值5，这个可以由db的key-value给出,客户端是否需要知道这个常量呢？）
        nextEvolveLevel = o.nextEvolveLevel;  //开发中发现，不能由服务器下发
        baseHP = o.baseHP;//原始生命
        baseATK = o.baseATK;//原始攻击力（搞不懂为啥数据库是skilldamage）
        resType = o.resType; //卡的国家（需要和clan计算下，还要知道国家名字对应数字什么的）
        borderType = o.borderType; 
        lock_state = o.lock_state;
        parted = o.parted;
        maxPerfectLevel = o.maxPerfectLevel;
        maxPerfectStar = o.maxPerfectStar;
        maxPerfectHP = o.maxPerfectHP;
        foil = o.foil;
        hasFoil = o.hasFoil;
        foilId = o.foilId;
        maxPerfectEnvolveLevel = o.maxPerfectEnvolveLevel;
        maxPerfectATK = o.maxPerfectATK;
        mockingjayCard = o.mockingjayCard;
        foilLimit = o.foilLimit;
        canExceed = o.canExceed;
        multipleHP = o.multipleHP;
        multipleATK = o.multipleATK;
        count = o.count;
        return this;
    }

}
