/*
 * Keeps the client's mail data (inbox, sent mail, notices, attachments and block list) in memory
 * and in cache files kept per world and per user, and syncs it with the mail server. Public
 * methods post requests through DServerConnection. Each reply goes to a private handler that
 * updates the in-memory VOs, writes the cache where needed and broadcasts a response_*
 * notification for views. Init must run before the inbox and sent handlers, which assume mInboxVO
 * and mSentVO are non-null. Several handlers read fields set by the request method (mDelMails,
 * mLastReadMailId, mLastUnBlockList), so overlapping calls of one kind share that state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PrideRo;

public class InboxProxy : LocalStorageProxy
{
	#region instance

	/// <summary>
	/// NAME is the key this proxy is registered under; the attachment handlers look it up through
	/// Facade.RetrieveProxy with it.
	/// </summary>
	public const string NAME = "InboxProxy";

	public InboxProxy() : base( NAME )
	{
	}

	#endregion instance

	public const string KEY_MAX_MAIL_ID = "hoc_max_mailId";//local cache file key.
	/// <summary>
	/// Chooses the attachment protocol in GetAttachMent: true posts attachmentlist.php and expects
	/// AttachmentsVO, while false posts getattachmentlist.php with maxAttachmentId and expects
	/// AttachMentVO.
	/// </summary>
	public const bool MAIL_SERVICE_POST = true;
	private GetInboxVO mInboxVO;
	private GetInboxVO mSentVO;
	/// <summary>
	/// Only its first mail id is read, for maxAttachmentId in Init; Init creates it empty when it
	/// is unset.
	/// </summary>
	public GetInboxVO mAttachVO;
	private GetNotificatonVO mNotificationVO;
	public AttachMentVO mAttachMentVO;
	private GetAttachmentVO mGetAttachmentVO;
	private int mUnreadNotices;
	private int m_mailID;
	private int m_attachmentID;
	private bool bInit = false;

	#region

	/// <summary>
	/// Each cache path embeds the world id and uid, so accounts or worlds on one device keep
	/// separate files; these read PlayerInfoProxy on every access, so player data must be loaded
	/// first.
	/// </summary>
	protected string sentMailPath
	{
		get { return CacheFilePath("sent", "sent_" + worldIdString + "_" + uidString); }
	}


	//======================Notice================================
	private List<int> mDelNoticeIds = null;
	//======================Mail==================================
	protected string inboxMailPath
	{
		get { return CacheFilePath("inbox", "inbox_" + worldIdString + "_" + uidString); }
	}

	protected string notificationPath
	{
		get { return CacheFilePath("notification", "notification_" + worldIdString + "_" + uidString); }
	}

	protected string unreadNoticePath
	{
		get { return CacheFilePath("unreadnotice", "unreadnotice_" + worldIdString + "_" + uidString); }
	}

	protected string attachmentPath
	{
		get { return CacheFilePath("attachment", "attachment_" + worldIdString + "_" + uidString); }
	}

	public string unreadAttachmentPaht
	{
		get { return CacheFilePath("unreadattachment", "unreadattachment_" + worldIdString + "_" + uidString); }
	}

	/// <summary>
	/// The setter only ever raises the value: with 40 stored, setting 30 keeps 40 and setting 55
	/// stores 55. GetInbox sends it as maxId so the server can return only newer mails.
	/// </summary>
	public int maxMailId
	{
		get { return m_mailID; }
		set
		{
			m_mailID = UnityEngine.Mathf.Max(m_mailID, value);
		}
	}

	/// <summary>
	/// Same raise-only rule as maxMailId.
	/// </summary>
	public int maxAttachmentId
	{
		get { return m_attachmentID; }
		set { m_attachmentID = UnityEngine.Mathf.Max(m_attachmentID, value); }
	}

	//======================Mail==================================
	private int unreadAttachmentNum;
	private List<int> mDelMails;
	private int mLastReadMailId;
	private MailItemVO mLastSentMail;
	//======================Black=================================
	private GetBlackListVO mBListData;
	private List<int> mLastUnBlockList;

	protected string uidString
	{
		get { return PlayerInfoProxy.Instance().data.uid.ToString(); }
	}

	protected string worldIdString
	{
		get { return PlayerInfoProxy.Instance().data.worldId.ToString(); }
	}

	/// <summary>
	/// Counts inbox mails whose status is 0, the state complteHandler_GetMail changes to 1 when a
	/// mail is opened; returns 0 before Init has built the list.
	/// </summary>
	public int unreadMessage
	{
		get
		{
			if( mInboxVO == null )
				return 0;
			var unread = 0;
			foreach( var mail in mInboxVO.mails ) unread += mail.status == 0 ? 1 : 0;
			return unread;
		}
	}

	/// <summary>
	/// Reads the cache file on every access rather than using mUnreadNotices, so it reflects the
	/// last value written by the notification or inbox handlers; returns 0 when the file is
	/// missing.
	/// </summary>
	public int unreadNotices
	{
		get
		{
			var unreadNotices = 0;
			unreadNotices = GetLocalUnreadNotices( unreadNoticePath );
			return unreadNotices;
		}
	}

	public int unreadAttachment
	{
		get { return this.unreadAttachmentNum; }
		set { this.unreadAttachmentNum = value; }
	}

	#endregion

	/// <summary>
	/// Runs once per proxy, and later calls return at once. Missing or unreadable caches become
	/// empty VOs, so the handlers can use mInboxVO.mails and mSentVO.mails without null checks.
	/// </summary>
	public void Init()
	{
		if( bInit )
			return;

		bInit = true;

		mSentVO = ReadLocalMailList( this.sentMailPath );

		if( mSentVO == null )
			mSentVO = new GetInboxVO();

		mInboxVO = ReadLocalMailList( this.inboxMailPath );

		if( mInboxVO == null )
			mInboxVO = new GetInboxVO();

		mAttachMentVO = ReadLocalMailListForAttachment( this.attachmentPath );

		if( mAttachVO == null )
			mAttachVO = new GetInboxVO();

		// Sorting must come before the max id lines because after the descending sort the first
		// entry holds the highest id; cached ids 5, 9, 7 become 9, 7, 5 and maxMailId becomes 9.
		SortInbox();

		SortSent();

		maxMailId = mInboxVO.mails.Count > 0 ? mInboxVO.mails[ 0 ].mailId : 0;
		maxAttachmentId = mAttachVO.mails.Count > 0 ? mAttachVO.mails[ 0 ].mailId : 0;

		mNotificationVO = new GetNotificatonVO();

		mGetAttachmentVO = new GetAttachmentVO();

		mUnreadNotices = GetLocalUnreadNotices( this.unreadNoticePath );
	}

	/// <summary>
	/// Orders by mailId descending, newest first, by subtracting the ids.
	/// </summary>
	void SortInbox()
	{
		mInboxVO.mails.Sort( ( a, b ) => b.mailId - a.mailId );
	}

	void SortAttach()
	{
		mAttachVO.mails.Sort( ( a, b ) => b.mailId - a.mailId );
	}

	void SortSent()
	{
		mSentVO.mails.Sort( ( a, b ) => b.mailId - a.mailId );
	}

	/// <summary>
	/// Returns null when the file does not exist. On a read or JSON failure it logs the stack
	/// trace, deletes the file so the broken cache is not read again, and also returns null.
	/// </summary>
	protected GetInboxVO ReadLocalMailList( string filePath )
	{
		GetInboxVO localmsg = null;
		try
		{
			if( !CacheFileExists( filePath ) )
				return null;
			
			string str = System.IO.File.ReadAllText( filePath );
			
			localmsg = JsonFx.Json.JsonReader.Deserialize<GetInboxVO>( str );
		}
		catch( Exception e )
		{
			HDebug.Log( e.StackTrace );
			deleteFile( filePath );
		}

		return localmsg;
	}

	protected AttachMentVO ReadLocalMailListForAttachment( string filePath )
	{
		AttachMentVO localmsg = null;
		try
		{
			if( !CacheFileExists( filePath ) )
				return null;
			
			string str = System.IO.File.ReadAllText( filePath );
			
			localmsg = JsonFx.Json.JsonReader.Deserialize<AttachMentVO>( str );
		}
		catch( Exception e )
		{
			HDebug.Log( e.StackTrace );
			deleteFile( filePath );
		}

		return localmsg;
	}

	/// <summary>
	/// Parses a file holding a plain integer. If reading fails, str stays null and
	/// Convert.ToInt32(null) yields 0.
	/// </summary>
	protected int GetLocalUnreadNotices( string filePath )
	{
		string str = null;
		try
		{
			if( !CacheFileExists( filePath ) )
				return 0;
			
			str = System.IO.File.ReadAllText( filePath );
		}
		catch( Exception e )
		{
			HDebug.Log( e.StackTrace );
			deleteFile( filePath );
		}

		return Convert.ToInt32( str );
	}

	/// <summary>
	/// On a read failure this deletes the unreadAttachmentPaht file whatever filePath was given,
	/// then returns 0 because str stays null.
	/// </summary>
	public int GetLocalUnreadAttachmentNum(string filePath)
	{
		string str = null;
		try
		{
			if( !CacheFileExists( filePath ) )
				return 0;
			
			str = System.IO.File.ReadAllText( filePath );
		}
		catch( Exception e )
		{
			HDebug.Log( e.StackTrace );
			deleteFile( this.unreadAttachmentPaht );
		}

		return Convert.ToInt32(str);
	}


	/// <summary>
	/// Serializes the whole VO to JSON and replaces the cache file content through the base class
	/// writer, passing "mail" for both the inbox and the sent list.
	/// </summary>
	protected void WriteLocalMailList( string filePath, GetInboxVO vo )
	{
		var content = JsonFx.Json.JsonWriter.Serialize( vo );
		WriteToCacheFile( "mail", filePath, content );
	}

	protected void WriteUnreadNotices(string filePath, int num)
	{
		WriteToCacheFile( "unreadnotice", filePath, num.ToString() );
	}

	protected void WriteAttachment( string filePath, AttachMentVO vo )
	{
		var content = JsonFx.Json.JsonWriter.Serialize(vo);
		WriteToCacheFile( "attachment", filePath, content );
	}

	protected void WriteUnreadAttachment(string filePath, int num)
	{
		WriteToCacheFile( "unreadattachment", filePath, num.ToString() );
	}

	//============================Notification==================================
	public void GetNotifications( int nid )
	{
		// A positive nid is sent as updateIds; 0 or less sends only the action, as
		// complteHandler_DelNotice does to refetch the full list.
		Dictionary<string, string> param = new Dictionary<string, string>();
		if( nid > 0 )
			param.Add( "updateIds", Convert.ToString( nid ) );
		param.Add( "action", "MailService.getNotification" );
		
		DServerConnection.instance.Post<GetNotificatonVO>( "api/mail/getnotification.php", param, complteHandler_GetNotification,null );
	}

	/// <summary>
	/// Counts notices with status 0, keeps that count in mUnreadNotices and in the unreadnotice
	/// cache, then forwards the whole reply; notices with statuses 0, 1, 0 store 2.
	/// </summary>
	private void complteHandler_GetNotification( GetNotificatonVO notis )
	{
		var unread = 0;
		foreach( var mail in notis.notifiactions ) {
			if( mail.status == 0 )
				unread++;
		}
		
		mUnreadNotices = unread;
		this.WriteUnreadNotices( this.unreadNoticePath, unread );
		SendNotification( "response_get_notification", notis );
	}

	public void GetAttachMent()
	{
		// With mockdata false and MAIL_SERVICE_POST true, this method posts attachmentlist.php and
		// handles the reply in complteHandler_GetAttachments.
		bool mockdata = false;
		if( MAIL_SERVICE_POST )
		{
			if( mockdata )
			{
				AttachmentsVO mockData = new AttachmentsVO();
				int attachNum = 15;
				mockData.Attachments = new AttachmentData[attachNum];
				//Attachment data
				for( int i = 0; i < attachNum; i++ )
				{
					mockData.Attachments[i] = new AttachmentData();
					mockData.Attachments[i].ID = i+1;
					mockData.Attachments[i].Month = 1;
					mockData.Attachments[i].Title = "test title "+i;
					mockData.Attachments[i].LifeTime = i*10;
					mockData.Attachments[i].Status = i<5?0:1;
					mockData.Attachments[i].Rewards = new QuestRewardNewVO[6];
					for( int n = 0; n < 6; n++ )
					{
						mockData.Attachments[i].Rewards[n] = new QuestRewardNewVO();
						if( n < 2 )
						{
							var gds = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
							mockData.Attachments[i].Rewards[n].card = gds.gds_GetDeckItemVO( (i+n/10+1)*1000 );
						}
						else
						{
							mockData.Attachments[i].Rewards[n].extra = new RewardItemVO();
							mockData.Attachments[i].Rewards[n].extra.type = 1;
							mockData.Attachments[i].Rewards[n].extra.subtype = n/10+i;
							mockData.Attachments[i].Rewards[n].extra.count = 1;
						}
						mockData.Attachments[i].Rewards[n].count = 1;
					}

				}
				complteHandler_GetAttachments(mockData);
			}
			else
			{
				Dictionary<string, string> param = new Dictionary<string, string>();
				param.Add( "action", "MailService.attachmentList" );
				
				DServerConnection.instance.Post<AttachmentsVO>( "api/mail/attachmentlist.php", param, complteHandler_GetAttachments, null );
			}
		}
		else
		{
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add( "action", "MailService.getAttachmentList" );
			param.Add( "maxId", maxAttachmentId.ToString() );

			
			DServerConnection.instance.Post<AttachMentVO>( "api/mail/getattachmentlist.php", param, complteHandler_GetAttachMent,null );
		}
	}

	/// <summary>
	/// Sets unreadAttachment to the number of attachments with Status 0 and forwards the reply;
	/// unlike complteHandler_GetAttachMent, it leaves mAttachMentVO and the cache files unchanged.
	/// </summary>
	private void complteHandler_GetAttachments( AttachmentsVO vo )
	{
		var proxy=Facade.RetrieveProxy(InboxProxy.NAME) as InboxProxy;
		var unread = 0;
		foreach( var mail in vo.Attachments ) {
			if( mail.Status == 0 )
				unread++;
		}
		unreadAttachment = unread;
		SendNotification( "response_get_attachment", vo );
	}

	/// <summary>
	/// Stores the reply in mAttachMentVO, which _notifyUpdateSent later writes to the attachment
	/// cache, and counts entries with status 0 as unread.
	/// </summary>
	private void complteHandler_GetAttachMent( AttachMentVO notis )
	{
		var playervo = PlayerInfoProxy.Instance();
		var proxy=Facade.RetrieveProxy(InboxProxy.NAME) as InboxProxy;
		var unread = 0;
		foreach( var mail in notis.mails ) {
			if( mail.status == 0 )
				unread++;
		}
		unreadAttachment = unread;
		this.mAttachMentVO = notis;
		SendNotification( "response_get_attachment", notis);
	}

	//============================Inbox Mail==================================
	public void GetInbox()
	{
		// The cached inbox is published first so views can draw at once; the server reply later
		// publishes the merged list again through _notifyUpdateInbox.
		SendNotification( "response_get_inbox", mInboxVO );
		
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add( "action", "MailService.getInbox" );
		param.Add( "maxId", maxMailId.ToString() );
		DServerConnection.instance.Post<GetInboxVO>( "api/mail/getinbox.php", param, complteHandler_GetInbox,null );
	}

	private void complteHandler_GetInbox( GetInboxVO newMails )
	{
		mInboxVO.newNotice = newMails.newNotice;
		mInboxVO.newAttachment = newMails.newAttachment;
		//add mails
		if( newMails.mails.Count > 0 )
		{
			// Removing each cached mail with a matching id before AddRange makes the server copies
			// replace the local ones instead of duplicating them.
			foreach( var mail in newMails.mails ) {
				var item = mail;
				mInboxVO.mails.RemoveAll( e => e.mailId == item.mailId );
			}

			mInboxVO.mails.AddRange( newMails.mails );
		}

		var playerInfoProxy = PlayerInfoProxy.Instance();
		// The unread count is the player's newMail counter minus the mails just fetched, so 5 new
		// and 3 fetched writes 2; a result of zero or less leaves the unread notice file as it
		// was.
		var unRead = playerInfoProxy.data.newMail;
		if( newMails.mails.Count > 0 )
		{
			unRead -= newMails.mails.Count;
		}

		if( unRead > 0 )
		{
			this.WriteUnreadNotices( this.unreadNoticePath, unRead );
		}

		_notifyUpdateInbox();
	}

	/// <summary>
	/// Shared tail of the inbox handlers: re-sorts, raises maxMailId to the newest id, keeps at
	/// most the 100 newest mails, stamps each as received by the current player, saves the cache
	/// and republishes.
	/// </summary>
	private void _notifyUpdateInbox()
	{
		var mailCount = mInboxVO.mails.Count;
		if( mailCount > 0 )
		{
			SortInbox();
			
			maxMailId = mInboxVO.mails[ 0 ].mailId;
			
			// With 130 mails, RemoveRange(100, 30) drops the 30 oldest, which sit at the end after
			// the descending sort.
			if( mailCount > 100 )
			{
				mInboxVO.mails.RemoveRange( 100, mailCount - 100 );
			}
		}
		
		var info = PlayerInfoProxy.Instance().data;
		foreach( var e in mInboxVO.mails )
		{
			e.sendToName = info.name;
			// int.Parse throws if the player's uid string is not numeric.
			e.sendToUid = int.Parse( info.uid );
			e.isInbox = true;
		}
		
		WriteLocalMailList( this.inboxMailPath, mInboxVO );
		SendNotification( "response_get_inbox", mInboxVO );
	}

	/// <summary>
	/// The ids are kept in mDelMails for the reply handler, so a second call before the reply
	/// replaces the list that handler removes. Sent mails are deleted only locally, with no
	/// request.
	/// </summary>
	public void DelMail( List<int> mailIds, bool isInbox = true )
	{
		mDelMails = mailIds;
		if( isInbox )
		{
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add( "action", "MailService.delMail" );
			param.Add( "mailIds", mailIds.IntArrayToStr() );
			DServerConnection.instance.Post<BaseVO>( "api/mail/delmail.php", param, complteHandler_DelInbox,null );
		}
		else
		{
			complteHandler_DelSent( null );
		}
	}

	/// <summary>
	/// An empty list sends nothing, and no reply notification follows; the ids are still stored in
	/// mDelNoticeIds.
	/// </summary>
	public void DelNotice( List<int> noticeIds )
	{
		mDelNoticeIds = noticeIds;
		if( noticeIds.Count > 0 )
		{
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add( "action", "MailService.delNotice" );
			param.Add( "noticeIds", noticeIds.IntArrayToStr() );
			DServerConnection.instance.Post<BaseVO>( "api/mail/delnotice.php", param, complteHandler_DelNotice,null );
		}
	}

	/// <summary>
	/// After the delete notification, the full notice list is fetched again with nid 0, which also
	/// refreshes the unread count.
	/// </summary>
	private void complteHandler_DelNotice( BaseVO vo )
	{
		SendNotification( "response_del_notification", vo );
		GetNotifications( 0 );
	}

	/// <summary>
	/// Removes the deleted ids from the cached inbox whatever vo contains, then saves and
	/// republishes through _notifyUpdateInbox.
	/// </summary>
	private void complteHandler_DelInbox( BaseVO vo )
	{
		SendNotification( "response_del_mail", vo );
		if( mDelMails != null && mInboxVO.mails != null )
		{
			foreach( var id in mDelMails ) {
				mInboxVO.mails.RemoveAll( e => e.mailId == id );
			}
		}

		_notifyUpdateInbox();
	}

	/// <summary>
	/// DelMail calls this directly with null, so the response notification carries null.
	/// </summary>
	private void complteHandler_DelSent( BaseVO vo )
	{
		SendNotification( "response_del_mail", null );
		if( mDelMails != null && mSentVO.mails != null )
		{
			foreach( var id in mDelMails ) {
				mSentVO.mails.RemoveAll( e => e.mailId == id );
			}
		}
		
		_notifyUpdateSent();
	}

	//============================Inbox Mail==================================
	public void GetMail( int mailId,int month )
	{
		// Kept so complteHandler_GetMail knows which cached mail to mark as read; a second GetMail
		// before the first reply changes which mail gets marked.
		mLastReadMailId = mailId;
		
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add( "action", "MailService.getMail" );
		param.Add( "mailId", mailId.ToString() );
		param.Add( "month", month.ToString() );
		DServerConnection.instance.Post<GetMailVO>( "api/mail/getmail.php", param, complteHandler_GetMail,null );
	}

	/// <summary>
	/// Marks the matching cached mail as read (status 1), which lowers unreadMessage, then saves.
	/// </summary>
	private void complteHandler_GetMail( GetMailVO vo )
	{
		SendNotification( "response_get_mail", vo );
		foreach( var mail in mInboxVO.mails )
		{
			if( mail.mailId == mLastReadMailId )
			{
				mail.status = 1;
			}
		}
		_notifyUpdateInbox();
	}

	//============================Inbox Attachment==================================
	public void GetAttach( int mailId,int month  )
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add( "action", "MailService.getAttachment" );
		param.Add( "mailId", mailId.ToString() );
		param.Add( "month", month.ToString() );
		DServerConnection.instance.Post<GetAttachmentVO>( "api/mail/getattachment.php", param, complteHandler_GetAttach,null );
	}

	private void complteHandler_GetAttach( GetAttachmentVO vo )
	{
		SendNotification( "response_read_attachment", vo );
		// Republishes and re-saves the cached inbox without changing it.
		_notifyUpdateInbox();
	}

	//============================Sent==================================
	public void GetSentMail()
	{
		// Publishes only the local sent list; nothing is requested from the server.
		SendNotification( "response_get_sentmail", mSentVO );
	}

	//============================Sent==================================
	public void SendMail( string name, string title, string body )
	{
		// sentMail holds this message locally. The reply lambda puts it back into mLastSentMail
		// before the handler runs, so if another SendMail started in the meantime, each reply
		// still completes its own message.
		var sentMail = mLastSentMail = new MailItemVO();
		mLastSentMail.sendToName = name;
		mLastSentMail.title = title;
		mLastSentMail.body = body;
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add( "action", "MailService.sendMail" );
		param.Add( "name", name );
		param.Add( "title", title );
		param.Add( "body", body );
		DServerConnection.instance.Post<SendMailVO>( "api/mail/sendmail.php", param, vo => { mLastSentMail = sentMail; complteHandler_SendMail( vo ); },null );
	}

	/// <summary>
	/// Completes the local copy with the sender from player data and with the id, recipient uid and
	/// leader from the reply, then appends it to the sent list.
	/// </summary>
	private void complteHandler_SendMail( SendMailVO vo )
	{
		SendNotification( "response_send_mail", vo );
		var info = PlayerInfoProxy.Instance().data;
		
		mLastSentMail.senderName = info.name;
		mLastSentMail.senderUid = int.Parse( info.uid );
		mLastSentMail.sendTime = System.DateTime.Now.ToLocalTime().ToString();
		mLastSentMail.sendTimestamp = System.DateTime.UtcNow.ToUnixTime();
		mLastSentMail.mailId = vo.mailId;
		mLastSentMail.sendToUid = vo.sendToUid;
		mLastSentMail.leader = vo.leader;
		mLastSentMail.isInbox = false;
		mSentVO.mails.Add( mLastSentMail );
		
		_notifyUpdateSent();
	}

	/// <summary>
	/// Sorts newest first so the 100-item trim drops the oldest, then writes both the sent list and
	/// mAttachMentVO to their caches before publishing.
	/// </summary>
	private void _notifyUpdateSent()
	{
		SortSent();
		if( mSentVO.mails.Count > 100 )
		{
			mSentVO.mails.RemoveRange( 100, mSentVO.mails.Count - 100 );
		}

		WriteLocalMailList( this.sentMailPath, mSentVO );
		this.WriteAttachment(this.attachmentPath, this.mAttachMentVO);
		SendNotification( "response_get_sentmail", mSentVO );
	}

	//============================Black==================================
	public void GetBlackList()
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add( "action", "MailService.getBlackList" );
		DServerConnection.instance.Post<GetBlackListVO>( "api/mail/getblacklist.php", param, complteHandler_GetBlackList,null );
	}

	private void complteHandler_GetBlackList( GetBlackListVO vo )
	{
		// Keeps the list so complteHandler_UnBlock and ContainBlockUID can work on it locally.
		mBListData = vo;
		SendNotification( "response_get_blacklist", vo );
	}

	public void postUserAction (ActionsVO act_param)
	{        
        Dictionary<string, string> param = new Dictionary<string, string>();
        // Forwards the action name and parameter from act_param unchanged to gateway.php.
        param.Add("param", act_param.param);
		param.Add("action", act_param.action);
		DServerConnection.instance.Post<GetBlackListVO>( "gateway.php", param, complteHandler_UserAction,null );
	}

	private void complteHandler_UserAction (BaseVO vo)
	{
		SendNotification( "response_user_action", vo );
	}

	public void Block( List<int> uids )
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add( "action", "MailService.block" );
		param.Add( "uids", uids.IntArrayToStr() );
		DServerConnection.instance.Post<BaseVO>( "api/mail/block.php", param, complteHandler_Block,null );
	}

	private void complteHandler_Block( BaseVO vo )
	{
		SendNotification( "response_block_mail", vo );
	}

	public void UnBlock( List<int> uids )
	{
		// Remembered for complteHandler_UnBlock, which removes these uids from the cached block
		// list.
		mLastUnBlockList = uids;

		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add( "action", "MailService.unblock" );
		param.Add( "uids", uids.IntArrayToStr() );
		DServerConnection.instance.Post<BaseVO>( "api/mail/unblock.php", param, complteHandler_UnBlock,null );
	}

	private void complteHandler_UnBlock( BaseVO vo )
	{
		SendNotification( "response_unblock_mail", vo );
		// If no block list has been fetched, nothing is removed and a null list is published.
		if( mBListData != null )
		{
			foreach( var id in mLastUnBlockList ) {
				mBListData.blackList.RemoveAll( e => e.uid == id );
			}
		}

		SendNotification( "response_get_blacklist", mBListData );
	}

	/// <summary>
	/// Searches the cached list in order, and returns false before GetBlackList has answered.
	/// </summary>
	public bool ContainBlockUID( int uid )
	{
		if( mBListData == null || mBListData.blackList == null )
			return false;

		foreach( var bl in mBListData.blackList )
		{
			if( bl.uid == uid )
				return true;
		}

		return false;
	}

	public void LootAttachment(int mailId,int month)
	{
		// This local flag hides the class constant; since it is true, the request goes to
		// attachmentreceive.php and completeHandler_ReceiveAttachment.
		bool MAIL_SERVICE_POST = true;
		Dictionary<string, string> param = new Dictionary<string, string>();
		if( MAIL_SERVICE_POST )
		{
			param.Add( "action", "MailService.attachmentReceive" );
			param.Add( "mailId", mailId.ToString() );
			param.Add( "month", month.ToString() );
			DServerConnection.instance.Post<BaseVO>( "api/mail/attachmentreceive.php", param, completeHandler_ReceiveAttachment,null );
		}
		else
		{
			param.Add( "action", "MailService.LootAttachment" );
			param.Add( "mailId", mailId.ToString() );
			param.Add( "month", month.ToString() );
			DServerConnection.instance.Post<GetMailVO>( "api/mail/lootattachment.php", param, complteHandler_GetLoot,null );
		}

	}

	/// <summary>
	/// Closes the attachment view and fetches the attachment list again.
	/// </summary>
	private void complteHandler_GetLoot( GetMailVO vo )
	{
		SendNotification( "module_close_attachment" );
		GetAttachMent();
	}

	private void completeHandler_ReceiveAttachment( BaseVO vo )
	{
		// Sends its notification only when the server reports success; a failure produces none.
		if( vo.success )
		{
			SendNotification( "response_attachment_received" );
		}
	}

	public void ReceiveAllAttachments()
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add( "action", "MailService.attachmentReceiveAll" );
		DServerConnection.instance.Post<BaseVO>( "api/mail/attachmentreceiveall.php", param, completeHandler_ReceiveAllAttachments, null );
	}

	private void completeHandler_ReceiveAllAttachments( BaseVO vo )
	{
		// Notifies only on success, like completeHandler_ReceiveAttachment.
		if( vo.success )
		{
			SendNotification( "response_all_attachments_received" );
		}
	}
}
