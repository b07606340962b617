using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Opens the guild gate when GuildService.getGuild finds the player in no guild. Join asks for the
/// first page of guilds (the join screen then replaces the gate); create opens the create screen.
/// </summary>
public class GuildGateMediator : GuildModuleMediator
{
	public new const string NAME = "GuildGateMediator";
	private GuildGateView guildGateView;

	public GuildGateMediator(GuildGateView view)
		: base(NAME, view)
	{
		view.actionHandler = this;
		guildGateView = view;
	}

	public override string GetModuleName()
	{
		return "module_guild_gate";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("notification_open_guild_gate");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "notification_open_guild_gate":
				if (!isActive)
				{
					Push(false, true);
				}
				guildGateView.SetContent(notification.Body as GuildVO);
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground("Bg/bg_deck");
		MainContainer.HideSideBar(true, null);
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case GuildGateView.AC_JOIN_BTN_CLICKED:
				guildProxy.lookupGuild(string.Empty, "0", GuildJoinView.LOOKUP_COUNT, true, 1);
				break;
			case GuildGateView.AC_CREATE_BTN_CLICKED:
				SendNotification("notification_open_guild_create", data);
				break;
			case GuildGateView.AC_CLOSE_BTN_CLICKED:
				Pop(true);
				break;
		}
	}
}
