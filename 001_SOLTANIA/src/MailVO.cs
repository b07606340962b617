using System.Collections.Generic;

public class MailItemVO
{
	public int		mailId;			// Mail ID
	public int		month;			// [Month]标题前面显示，以月为单位的时间指示
	public int		status;			// Mail状态：0已读[read]，3未读[unread] ，2 含附件的已读邮件
	public int		sendTimestamp;	// Timestamp from database
	public string	title;			// Mail标题
	public int		senderUid;		// Sender UID
	public string	sendTime;		// Mail发送时间
	public string  	senderName;  	// 发送者名称
	public int		leader;			// 发送者等级
	public string	sendToName;		// 收件人
	public int		sendToUid;		// 收件人UID
	public string	body;			// Mail body
	public int		type;			// Mail type: From GM[1], from admin[2], from another player[3]
	public bool		isInbox	= true;	// 是否是收件箱 这个参数并不从协议读取，而是界面显示查看的类型而被赋值的
}

public class GetInboxVO : BaseVO
{
	public int						newNotice;			// 0
	public int						newAttachment;		// 0
	public List<MailItemVO>			mails				= new List<MailItemVO>();
}

public class GetMailVO : BaseVO
{
	public string	body;
}


public class GetBlackListVO : BaseVO
{
	public List<BlackListItemVO>	blackList;
}

public class SendMailVO : BaseVO
{
	public int		mailId;			// 草稿列表重发的时候相应草稿的mailId，不是草稿列表发送的时候可以不写
	public int		sendToUid;
	public int		leader;
}

public class AttachMentVO : BaseVO
{
	public List<MailItemVO> mails = new List<MailItemVO>();
}

public class GetAttachmentVO : BaseVO
{
	public string		body;
	public RewardVO[]	rewards;
}
