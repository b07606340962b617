/// <summary>
/// System messages. hasMsgs is true only for a non-empty array, and UnReadMsg counts the messages
/// PlayerPrefsProxy has not marked read.
/// </summary>
public class SystemMessageListVO : BaseVO
{
	public SystemMessageVO[] 	  msg;
	public bool hasMsgs
	{
		get { return msg != null && msg.Length > 0; }
	}

	/// <summary>
	/// Starts from the message count and subtracts one for each message whose id string
	/// SystemMsgReadStatus reports as true. Five messages with two read give 3, and a null or empty
	/// array gives 0 without calling the proxy.
	/// </summary>
	public int UnReadMsg()
	{
		int result = msg == null ? 0 : msg.Length;
		if(result > 0)
		{
			PlayerPrefsProxy playerPrefsProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;  
			foreach(SystemMessageVO sysMsg in msg)
			{
				if(playerPrefsProxy.SystemMsgReadStatus(sysMsg.id.ToString()))
				{
					result -= 1;
				}
			}
		}
		return result;
	}
}

public class SystemMessageVO
{
	public int	id;
	public string title;			// 消息标题
	public string body;				// 消息内容
	public string type;				// 消息跳转类型
	public string link;				// 跳转地址
	public int important;			// 优先级
	public string targetType;		// 扭蛋类型
	public string targetDetail;		// 扭蛋ID
	public int leftTime;			// 倒计时
}
