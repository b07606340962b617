/// <summary>
/// Skill and combo records. SkillVO holds a skill's trigger and restriction strings, with next
/// defaulting to -1. ComboItemVO pairs a skill id with card ids and deck items in lists created at
/// construction. DebugComboItemVO holds the same pairing as a plain array.
/// </summary>
public class SkillVO
{
    public int skillId; //技能ID
    public string skillType; //技能类型
    public string whenTrigger;//循环点
    public string switchClan; //国家限制
    public string switchSpecial;//双国家限制
    public string switchStar; //星级限制
    public string switchCardLevel; //卡牌等级限制
    public string switchHPNum; //HP限制
    public string switchATKNum; //ATK限制
    public string switchFull; //满编限制
    public string switchEvolveLevel; //进化等级限制
    public int next = -1; //下一个技能ID 
}

public class ComboItemVO
{
    public int skill;
    public System.Collections.Generic.List<int> cards = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.List<DeckItemVO> deckItems = new System.Collections.Generic.List<DeckItemVO>();
}

public class DebugComboItemVO
{
    public int skill;
    public int[] cards;
}
