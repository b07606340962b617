/*
 * The module notification pushes this screen once and then fills the GuildDetailInfo view with the
 * guild it carries. Switching in lays a screen mask over the view's GameObject, and switching out
 * removes it. The view's close action pops the module.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Shows a guild's profile (module_guild_detail with its GuildItem) over the screen below it.
/// </summary>
public class GuildDetailInfoMediator : GameModuleMediator
{
	public new const string NAME = "GuildDetailInfoMediator";
	private GuildDetailInfo guildDetailInfo;

	public GuildDetailInfoMediator(GuildDetailInfo view)
		: base(NAME, view)
	{
		view.actionHandler = this;
		guildDetailInfo = view;
	}

	public override string GetModuleName()
	{
		return "module_guild_detail";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_guild_detail");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_guild_detail":
				GuildItem vo = notification.Body as GuildItem;
				// A body that is not a GuildItem is ignored, so the screen is neither pushed nor
				// changed.
				if (vo == null)
				{
					break;
				}
				// When the screen is already active, a new guild only refills the open view
				// instead of pushing a second copy.
				if (!isActive)
				{
					Push(true);
				}
				guildDetailInfo.SetContent(vo);
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		// Passing the view's GameObject ties the mask to this screen.
		MainContainer.ShowScreenMask(true, false, false, null, guildDetailInfo.gameObject);
	}

	public override void OnModuleSwitchedOut()
	{
		MainContainer.ShowScreenMask(false);
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case "close":
				// Close pops with false, leaving the screen below as it was.
				Pop(false);
				break;
		}
	}
}
