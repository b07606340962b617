/*
 * The mail editor ("module_compose_mail", optionally with a MailItemVO naming the recipient and
 * title): sends the mail through InboxProxy and closes once the server accepted it.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class ComposeMailMediator : GameModuleMediator
{
	public new const string NAME = "ComposeMailMediator";

	public ComposeMailMediator(ComposeMailView view) : base(NAME, view)
	{
		// The view raises these events from its send and close buttons, so those clicks reach
		// OnSend and OnClose.
		view.sendHandler += OnSend;
		view.closeHandler += OnClose;
	}

	public ComposeMailView composeView
	{
		get { return ViewComponent as ComposeMailView; }
	}

	public override string GetModuleName()
	{
		return "module_compose_mail";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_compose_mail");
		list.Add("response_send_mail");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_compose_mail":
				MailItemVO mail = notification.Body as MailItemVO;
				// Pushes only when inactive, so a second request while the editor is open refills
				// the fields without stacking it again.
				if (!isActive)
				{
					Push();
				}
				// A null body or null title gives empty fields, and SetContent also clears the
				// body text, so any unsent text is lost.
				composeView.SetContent(mail != null ? mail.sendToName : string.Empty, mail != null && mail.title != null ? mail.title : string.Empty);
				break;

			case "response_send_mail":
				SendMailVO vo = notification.Body as SendMailVO;
				// Only a successful reply closes the editor, and only while it is open; a failed
				// send leaves the typed text in place.
				if (isActive && vo != null && vo.success)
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

	void OnSend()
	{
		// The trimmed recipient and the body must both be non-empty, and the title may be empty; a
		// failed check returns silently with no message.
		string to = composeView.toInput.text.Trim();
		string body = composeView.bodyInput.text;
		if (to.Length == 0 || string.IsNullOrEmpty(body))
		{
			return;
		}
		InboxProxy proxy = Facade.RetrieveProxy(InboxProxy.NAME) as InboxProxy;
		proxy.SendMail(to, composeView.titleInput.text, body);
	}

	void OnClose()
	{
		Pop();
	}
}
