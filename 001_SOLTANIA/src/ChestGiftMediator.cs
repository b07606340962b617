/*
 * Registers for the open and close notifications, pushes the module only when an open arrives
 * while it is inactive, and fills the view on every open, so a second result replaces the shown
 * items without pushing again. The view's close button and the close notification both go through
 * Close, which pops only while the module is active.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Shows the items of a chest opened in the gift box (module_chest_gift with the GiftBoxResultVO)
/// over the gift box, until closed or module_chest_gift_close.
/// </summary>
public class ChestGiftMediator : GameModuleMediator
{
	public new const string NAME = "ChestGiftMediator";

	public ChestGiftMediator(GuildChestGiftView view)
		: base(NAME, view)
	{
		// The view reports its button clicks back through handleAction.
		view.actionHandler = this;
	}

	public GuildChestGiftView innerView
	{
		get { return ViewComponent as GuildChestGiftView; }
	}

	public override string GetModuleName()
	{
		return "module_chest_gift";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_chest_gift");
		list.Add("module_chest_gift_close");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_chest_gift":
				if (!isActive)
				{
					Push(true);
				}
				innerView.SetContent(notification.Body as GiftBoxResultVO);
				break;
			case "module_chest_gift_close":
				Close();
				break;
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case GuildChestGiftView.AC_CLOSE_BTN_CLICKED:
				Close();
				break;
		}
	}

	private void Close()
	{
		if (isActive)
		{
			Pop(false);
		}
	}
}
