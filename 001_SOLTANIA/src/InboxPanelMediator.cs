/*
 * The inbox module ("module_inbox", optionally with a tab number): lists what InboxProxy brings
 * for the chosen tab, opens mails and attachments, shows notices, unblocks players, receives all
 * attachments, and keeps the unread count on the home screen up to date.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Keeps one tab of the inbox view filled from InboxProxy. Switching tab records it, empties the
/// list and asks the proxy for that tab's data. Each response notification rebuilds the list only
/// if it belongs to the tab still recorded. Every row added to the view is also appended to rows
/// with the object it stands for, so the view's click index finds that object again. Clicks turn
/// into notifications for the reading modules, a confirmation dialog, or proxy calls, and received
/// attachments make the attachment tab ask for its list again.
/// </summary>
public class InboxPanelMediator : GameModuleMediator
{
	public new const string NAME = "InboxPanelMediator";

	private InboxPanelView.Tab tab = InboxPanelView.Tab.Mail;
	/// <summary>
	/// Parallel to the view's rows. AddRow appends to both, and every rebuild clears both first, so
	/// rows[i] is the object behind view row i.
	/// </summary>
	private List<object> rows = new List<object>();

	public InboxPanelMediator(InboxPanelView view) : base(NAME, view)
	{
		view.tabHandler += ShowTab;
		view.itemHandler += OnItemClick;
		view.composeHandler += OnCompose;
		view.receiveAllHandler += OnReceiveAll;
		view.closeHandler += OnClose;
	}

	public InboxPanelView inboxView
	{
		get { return ViewComponent as InboxPanelView; }
	}

	InboxProxy inboxProxy
	{
		get { return Facade.RetrieveProxy(InboxProxy.NAME) as InboxProxy; }
	}

	public override string GetModuleName()
	{
		return "module_inbox";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_inbox");
		list.Add("inbox_display_index");
		list.Add("response_get_inbox");
		list.Add("response_get_sentmail");
		list.Add("response_get_notification");
		list.Add("response_get_blacklist");
		list.Add("response_get_attachment");
		list.Add("response_attachment_received");
		list.Add("response_all_attachments_received");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		object body = notification.Body;
		switch (notification.Name)
		{
			case "module_inbox":
				if (!isActive)
				{
					Push();
				}
				// A number in the body picks the tab by its Tab value, e.g. 5 opens Attachment;
				// any other body opens received mail.
				ShowTab(body is int ? (InboxPanelView.Tab)(int)body : InboxPanelView.Tab.Mail);
				break;

			case "inbox_display_index":
				if (isActive)
				{
					ShowTab((InboxPanelView.Tab)(int)body);
				}
				break;

			case "response_get_inbox":
				// The home screen count is sent on every inbox answer, whichever tab is shown, as
				// unread mails plus unread notices.
				SendNotification("command_update_inbox_unread", inboxProxy.unreadMessage + inboxProxy.unreadNotices);
				if (Showing(InboxPanelView.Tab.Mail))
				{
					ShowMails((body as GetInboxVO).mails);
				}
				break;

			case "response_get_sentmail":
				if (Showing(InboxPanelView.Tab.Sent))
				{
					ShowMails((body as GetInboxVO).mails);
				}
				break;

			case "response_get_notification":
				if (Showing(InboxPanelView.Tab.Notice))
				{
					inboxView.ClearItems();
					rows.Clear();
					foreach (NotificationItemVO notice in (body as GetNotificatonVO).notifiactions)
					{
						// A notice counts as unread while its status is 0.
						AddRow(notice, notice.subject, notice.name, notice.status == 0);
					}
				}
				break;

			case "response_get_blacklist":
				GetBlackListVO black = body as GetBlackListVO;
				if (Showing(InboxPanelView.Tab.BlockList) && black != null && black.blackList != null)
				{
					inboxView.ClearItems();
					rows.Clear();
					foreach (BlackListItemVO player in black.blackList)
					{
						// Blocked players show the unblock prompt text as their second line and
						// are never marked unread.
						AddRow(player, player.name, DataStr.getString("inbox.footer.unblock"), false);
					}
				}
				break;

			case "response_get_attachment":
				AttachmentsVO attachments = body as AttachmentsVO;
				if (Showing(InboxPanelView.Tab.Attachment) && attachments != null && attachments.Attachments != null)
				{
					inboxView.ClearItems();
					rows.Clear();
					foreach (AttachmentData attachment in attachments.Attachments)
					{
						AddRow(attachment, attachment.Title, attachment.LifeTime.ToString(), attachment.Status == 0);
					}
				}
				break;

			case "response_attachment_received":
			case "response_all_attachments_received":
				if (Showing(InboxPanelView.Tab.Attachment))
				{
					// After one or all attachments are received, the list is requested again, and
					// its answer rebuilds the tab.
					inboxProxy.GetAttachMent();
				}
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground("Bg/bg_deck");
	}

	// The list follows the proxy's answers also under a mail being read, so it is current when the mail closes.
	bool Showing(InboxPanelView.Tab which)
	{
		return tab == which;
	}

	void ShowTab(InboxPanelView.Tab which)
	{
		tab = which;
		rows.Clear();
		inboxView.SetTab(tab);
		switch (tab)
		{
			case InboxPanelView.Tab.Mail:
				inboxProxy.GetInbox();
				break;
			case InboxPanelView.Tab.Sent:
				inboxProxy.GetSentMail();
				break;
			case InboxPanelView.Tab.Notice:
				inboxProxy.GetNotifications(0);
				break;
			case InboxPanelView.Tab.BlockList:
				inboxProxy.GetBlackList();
				break;
			case InboxPanelView.Tab.Attachment:
				inboxProxy.GetAttachMent();
				break;
		}
	}

	void ShowMails(List<MailItemVO> mails)
	{
		inboxView.ClearItems();
		rows.Clear();
		foreach (MailItemVO mail in mails)
		{
			string who = mail.isInbox ? mail.senderName : mail.sendToName;
			// Only received mail with status 0 is marked unread, never sent mail. For sent mail
			// the second line names the recipient, then two spaces and the send time.
			AddRow(mail, mail.title, who + "  " + mail.sendTime, mail.isInbox && mail.status == 0);
		}
	}

	void AddRow(object row, string title, string info, bool unread)
	{
		rows.Add(row);
		inboxView.AddItem(title, info, unread);
	}

	void OnItemClick(int index)
	{
		// Ignores indexes outside the current rows, such as a click that arrives after a rebuild
		// emptied the list.
		if (index < 0 || index >= rows.Count)
		{
			return;
		}
		object row = rows[index];
		if (row is MailItemVO)
		{
			SendNotification("module_read_mail", row);
		}
		else if (row is NotificationItemVO)
		{
			NotificationItemVO notice = row as NotificationItemVO;
			SendNotification("showConfirmation", new ConfirmationVO(notice.body, notice.subject, ConfirmationVO.BUTTON_OK));
			// Asks the proxy again with this notice's nid, where opening the tab asks with 0.
			inboxProxy.GetNotifications(notice.nid);
		}
		else if (row is BlackListItemVO)
		{
			BlackListItemVO player = row as BlackListItemVO;
			string text = DataStr.getString("chat.unblock.confirm", player.name);
			SendNotification("showConfirmation", new ConfirmationVO(text, string.Empty, ConfirmationVO.BUTTON_OK_CANCEL, delegate(bool yes)
			{
				if (yes)
				{
					// Unblocks only on the confirm button, and only for this one player's uid.
					inboxProxy.UnBlock(new List<int> { player.uid });
				}
			}));
		}
		else if (row is AttachmentData)
		{
			SendNotification("module_read_attachment", row);
		}
	}

	void OnCompose()
	{
		SendNotification("module_compose_mail");
	}

	void OnReceiveAll()
	{
		inboxProxy.ReceiveAllAttachments();
	}

	void OnClose()
	{
		Pop();
	}
}
