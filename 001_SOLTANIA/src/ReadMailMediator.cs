/*
 * Reads one mail ("module_read_mail" with its MailItemVO): a received mail's text is fetched
 * through InboxProxy, which also marks it read. The player can reply, delete it or block its
 * sender.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class ReadMailMediator : GameModuleMediator
{
	public new const string NAME = "ReadMailMediator";

	/// <summary>
	/// The mail that was shown last, set by "module_read_mail"; reply, delete, block and the
	/// "response_get_mail" branch all read it.
	/// </summary>
	private MailItemVO mail;

	public ReadMailMediator(ReadMailView view) : base(NAME, view)
	{
		view.replyHandler += OnReply;
		view.deleteHandler += OnDelete;
		view.blockHandler += OnBlock;
		view.closeHandler += OnClose;
	}

	public ReadMailView readMailView
	{
		get { return ViewComponent as ReadMailView; }
	}

	InboxProxy inboxProxy
	{
		get { return Facade.RetrieveProxy(InboxProxy.NAME) as InboxProxy; }
	}

	public override string GetModuleName()
	{
		return "module_read_mail";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_read_mail");
		list.Add("response_get_mail");
		list.Add("response_del_mail");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_read_mail":
				mail = notification.Body as MailItemVO;
				if (mail == null)
				{
					// A body that is not a MailItemVO is ignored: nothing is pushed and the view
					// is left unchanged.
					break;
				}
				Push();
				readMailView.SetContent(mail, FromPlayer());
				if (mail.isInbox)
				{
					// Only a received mail fetches its text; a sent mail shows the body its
					// MailItemVO already carries, and SetBody shows null as empty.
					inboxProxy.GetMail(mail.mailId, mail.month);
				}
				break;

			case "response_get_mail":
				GetMailVO vo = notification.Body as GetMailVO;
				// A body that arrives after this module has gone inactive is dropped; otherwise it
				// is stored on the mail as well as shown.
				if (isActive && vo != null && vo.success)
				{
					mail.body = vo.body;
					readMailView.SetBody(vo.body);
				}
				break;

			case "response_del_mail":
				if (isActive)
				{
					Pop();
				}
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground("Bg/bg_deck");
	}

	bool FromPlayer()
	{
		// Only received mail with a positive senderUid counts; senderUid 0 or a sent mail gives
		// false, which hides the reply and block buttons.
		return mail.isInbox && mail.senderUid > 0;
	}

	void OnReply()
	{
		MailItemVO reply = new MailItemVO();
		reply.sendToName = mail.senderName;
		reply.title = "Re: " + mail.title;
		// The reply is an outgoing mail addressed to the original sender, so a mail titled "Hello"
		// gets the reply title "Re: Hello".
		reply.isInbox = false;
		SendNotification("module_compose_mail", reply);
	}

	void OnDelete()
	{
		inboxProxy.DelMail(new List<int> { mail.mailId }, mail.isInbox);
	}

	void OnBlock()
	{
		// The uid is copied now, so the confirmation callback blocks this sender even if mail is
		// replaced before the player answers.
		int uid = mail.senderUid;
		string text = DataStr.getString("chat.block.confirm", mail.senderName);
		SendNotification("showConfirmation", new ConfirmationVO(text, string.Empty, ConfirmationVO.BUTTON_OK_CANCEL, delegate(bool yes)
		{
			if (yes)
			{
				inboxProxy.Block(new List<int> { uid });
			}
		}));
	}

	void OnClose()
	{
		Pop();
	}
}
