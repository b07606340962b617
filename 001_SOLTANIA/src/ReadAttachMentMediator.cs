/*
 * Shows one attachment over the inbox ("module_read_attachment" with its AttachmentData) and
 * receives its rewards through InboxProxy.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class ReadAttachMentMediator : GameModuleMediator
{
	public new const string NAME = "ReadAttachMentMediator";

	private AttachmentData data;

	public ReadAttachMentMediator(ReadAttachMentView view) : base(NAME, view)
	{
		// The view's claim and close buttons are wired once here and stay wired for the mediator's
		// lifetime.
		view.claimHandler += OnClaim;
		view.closeHandler += OnClose;
	}

	public ReadAttachMentView attachMentView
	{
		get { return ViewComponent as ReadAttachMentView; }
	}

	public override string GetModuleName()
	{
		return "module_read_attachment";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_read_attachment");
		list.Add("response_attachment_received");
		list.Add("module_close_attachment");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_read_attachment":
				// A second attachment that arrives while one is shown is dropped, as is a body of
				// any other type.
				if (isActive || !(notification.Body is AttachmentData))
				{
					break;
				}
				data = notification.Body as AttachmentData;
				Push(true, true);
				// The claim button is offered only for an attachment with Status 0 that is not yet
				// marked received.
				attachMentView.SetContent(data, data.Status == 0 && !data.bReceived);
				break;

			case "response_attachment_received":
				if (isActive)
				{
					// Marking the stored attachment as claimed means opening it again offers no
					// claim; the module then closes.
					data.bReceived = true;
					data.Status = 1;
					Pop(false);
				}
				break;

			case "module_close_attachment":
				if (isActive)
				{
					Pop(false);
				}
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		// The mask shown on switch-in is hidden again on switch-out, so both overrides must stay
		// paired.
		MainContainer.ShowScreenMask(true);
	}

	public override void OnModuleSwitchedOut()
	{
		MainContainer.ShowScreenMask(false);
	}

	void OnClaim()
	{
		InboxProxy proxy = Facade.RetrieveProxy(InboxProxy.NAME) as InboxProxy;
		// The answer arrives as response_attachment_received, which closes the module; until then
		// the module stays open.
		proxy.LootAttachment(data.ID, data.Month);
	}

	void OnClose()
	{
		Pop(false);
	}
}
