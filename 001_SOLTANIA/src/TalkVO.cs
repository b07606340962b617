/// <summary>
/// Describes one dialogue line: a string id, a type, a speaker head icon, an optional reward and a
/// battle id.
/// </summary>
public class TalkHeadIcon
{
    //人物头像资源类型
	public string type;
    public int imgID;
    //类型为npc是该项为npcID
    public int id;
}


public class TalkVO
{
    //文字ID，今后可以再加角色ID，头像等信息，额外内容
    public string stringId;
    //对话类型（暂时保留）
    public int talkType;
    public TalkHeadIcon who;

    public ArenaRewardVO reward;
    public string battleId;
}
