using System.Collections.Generic;

public class UserVO : BaseVO
{
    public int uid;
    public bool isNew;
    /// <summary>
    /// 玩家所在服务器
    /// </summary>
    public int world;
    /// <summary>
    /// 聊天服务器基本信息
    /// </summary>
    public ChatInfoVO chat;
    /// <summary>
    /// 控制服务器的token，每次登录生成的
    /// </summary>
    public string loginToken;
    /// <summary>
    /// akg 通行证信息
    /// </summary>
    public string naid;
    public string access_token;
    /// <summary>
    /// 玩家技技能信息
    /// </summary>
    public List<SkillVO> skillGDS;
    // 服务器的证书信息
    public string playerCertificate;

	public bool bDevelop;

    // tos弹窗控制
    public bool showTOS;

	// 新增FTE最后一步判断
	public int fte_350 = -1;

    // MP玩家的帐户信息状态 0:正常玩家，1：被锁玩家 -1，没有告诉客户端应该显示什么
    public int userStatus = -1;
}

public class ResetPointVO : BaseVO
{
    public bool reStoreDeck;
}

public class OtherInfoVO:BaseVO
{
	public PlayerInfo info;
	public OtherGuildInfo guild;
}

/// <summary>
/// 公会信息
/// </summary>
public class OtherGuildInfo
{
	/*name*/
	public string guildName;
	/*style + ID*/
	public int crestStyleId;
	/*baseColor + ID*/
	public int crestBaseColor;
	/*primaryColor + ID*/
	public int crestPrimaryColor;
	/*emblem + ID*/
	public int crestEmblem;
}

public class ChatInfoVO
{
    /// <summary>
    /// 聊天服务器登录是需要使用的
    /// </summary>
    public string signMsg;
    /// <summary>
    /// 聊天服务器的地址
    /// </summary>
    public ChatServerInfoVO serverInfo;
}

public class ChatServerInfoVO
{
    /// <summary>
    /// 服务器连接地址
    /// </summary>
    public string host;
    /// <summary>
    /// 服务器端口号
    /// </summary>
    public int port;
}

public class ChatServerResultVO : BaseVO
{
	public ChatInfoVO chat;
}
