//单条通知
public class AttachMentItemVO
{
    /// <summary>
    /// The single mail that this notification wraps.
    /// </summary>
    public MailItemVO mail;
}

/// <summary>
/// One collected notification with its reward list; the received flag is stored separately from
/// Status.
/// </summary>
public class AttachmentData
{
    public int ID;
    public int Month;
    public string Title;
    public int LifeTime;
    public int Status;
    public QuestRewardNewVO[] Rewards;
    public bool bReceived;
}

//收集到的通知，包括邮件通知和公告
public class AttachmentsVO : BaseVO
{
    public int NewMsgNum;
    public int NewNotifNum;
    /// <summary>
    /// May hold both mail notifications and announcements, which the two counters above tally
    /// separately.
    /// </summary>
    public AttachmentData[] Attachments;
}
