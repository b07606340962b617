using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 通知Item VO
/// </summary>
public class NotificationItemVO
{
	/// <summary>
	/// notification 发送的ID
	/// </summary>
	public int nid;
	/// <summary>
	/// 通知类型
	/// </summary>
	public int type;
    /// <summary>
    /// 发送者名字
    /// </summary>
    public string name;
	/// <summary>
	/// 发送者昵称式样
	/// </summary>
	public string sender;
	/// <summary>
	/// 通知主题
	/// </summary>
	public string subject;
	/// <summary>
	/// 通知内容
	/// </summary>
	public string body;
	/// <summary>
    /// 发送对象
	/// </summary>
	public string[] actors;
	/// <summary>
	/// 通知发送的时间
	/// </summary>
	public int timestamp;
	/// <summary>
	/// 状态
	/// </summary>
	public int status;
	/// <summary>
	/// 离线会长昵称
	/// </summary>
	public int leader;
    /// <summary>
    /// notification 动作
    /// </summary>
    public List<ActionsVO> actions = new List<ActionsVO>();
}

/// <summary>
/// 获取notification返回值VO
/// </summary>
public class GetNotificatonVO : BaseVO
{
    public List<NotificationItemVO> notifiactions = new List<NotificationItemVO>();
}
