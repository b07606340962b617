/*
 * The module notification keeps its GuildBossResult in resultData, pushes the screen only when it
 * is not already active, and fills the view. Later button actions read battleId from that stored
 * result. Every action first fetches GuildBossProxy by name, even for close, which does not use
 * it.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// The guild raid result (module_guild_boss_result with a GuildBossResult): shows it, rolls the
/// dice for the player (GuildService.roll, whose answer comes back here), re-enters the boss
/// (GuildService.viewBoss) or closes.
/// </summary>
public class GuildBossResultMediator : GameModuleMediator
{
	public const string NAME = "GuildBossResultMediator";

	/// <summary>
	/// This holds the result from the last module_guild_boss_result. Roll and reEnter read its
	/// battleId, so such a notification must have arrived before those buttons are used.
	/// </summary>
	private GuildBossResult resultData;

	public GuildBossResultMediator(GuildBossResultView view)
		: base(NAME, view)
	{
		view.actionHandler = this;
	}

	public GuildBossResultView guildBossResultView
	{
		get { return ViewComponent as GuildBossResultView; }
	}

	public override string GetModuleName()
	{
		return "module_guild_boss_result";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_guild_boss_result");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_guild_boss_result":
				// Using as turns any other body type into null, and SetContent then receives that
				// null.
				resultData = notification.Body as GuildBossResult;
				if (!isActive)
				{
					Push(false, true);
				}
				// The view is refilled on every notification, so a second result while the screen
				// is open replaces the first one in place.
				guildBossResultView.SetContent(resultData);
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground("Bg/bg_boss");
		MainContainer.HideSideBar(true, null);
	}

	public override void handleAction(string action, object data, object sender)
	{
		GuildBossProxy guildBossProxy = Facade.RetrieveProxy("GuildBossProxy") as GuildBossProxy;
		switch (action)
		{
			case "roll":
				guildBossProxy.RollDice(resultData.battleId);
				break;
			case "reEnter":
				// The screen is popped before ViewBoss asks the server for the boss.
				Pop(false);
				guildBossProxy.ViewBoss(resultData.battleId);
				break;
			case "close":
				// Close differs from reEnter's pop only in the flag it passes to Pop.
				Pop(true);
				break;
		}
	}
}
