using UnityEngine;

public class NotificationTypeVO
{
//    1:     新玩家完成第二个战斗
//    2:     请求加入工会
//    3:     工会请求被拒绝
//    4:     被邀请加入工会
//    5:     工会boss开放
//    6:     工会boss结束
//    7:     工会领导被踢
//    8:     更换领导
//    9:     提拔为官员
//    10:    被降职
//    11:    解散公会申请开始
//    12:    解散公会申请取消
//    13:    解散公会成功
//    14:    公会成立
//    15:    新成员加入
//    16:    会长主动离开工会
//    17:    会长踢人
//    18:    自动出售卡牌
	/// <summary>
	/// 新玩家完成第二个战斗
	/// </summary>
	public const int NEW_USER = 1;
	/// <summary>
	/// 请求加入工会
	/// </summary>
	public const int GUILD_REQUEST_JOIN = 2;
	/// <summary>
	/// 工会请求被拒绝
	/// </summary>
	public const int GUILD_REQUEST_DENIED = 3;
	/// <summary>
	/// 被邀请加入工会
	/// </summary>
	public const int GUILD_INVITE = 4;
	/// <summary>
	/// 工会boss开放
	/// </summary>
	public const int GUILD_BOSS_START = 5;
	/// <summary>
	/// 工会boss结束
	/// </summary>
	public const int GUILD_BOSS_END = 6;
	/// <summary>
	/// 工会领导被踢
	/// </summary>
	public const int GUILD_NEW_LEADER = 7;
	/// <summary>
	/// 更换领导
	/// </summary>
	public const int GUILD_LEADER_CHANGE = 8;
	/// <summary>
	/// 提拔为官员
	/// </summary>
	public const int GUILD_PROMOTED = 9;
	/// <summary>
	/// 被降职
	/// </summary>
	public const int GUILD_DEMOTED = 10;
	/// <summary>
	/// 解散公会申请开始
	/// </summary>
	public const int GUILD_DISBAND_START = 11;
	/// <summary>
	/// 解散公会申请取消
	/// </summary>
	public const int GUILD_DISBAND_CANCEL = 12;
	/// <summary>
	/// 解散公会成功
	/// </summary>
	public const int GUILD_DISBANDED = 13;
	/// <summary>
	/// 公会成立
	/// </summary>
	public const int GUILD_FOUNEDED = 14;
	/// <summary>
	/// 新成员加入
	/// </summary>
	public const int GUILD_JOIN = 15;
	/// <summary>
	/// 会长主动离开工会
	/// </summary>
	public const int GUILD_LEAVE = 16;
	/// <summary>
	/// 会长踢人
	/// </summary>
	public const int GUILD_KICK = 17;
	/// <summary>
	/// 自动出售卡牌
	/// </summary>
	public const int CARD_AUTO_SOLD = 18;

}
