/*
 * Shows a castle's final boss and runs its fight. module_castle_boss stores the boss data, pushes
 * the module if needed and fills the view. The view's button actions reach handleAction, which
 * calls CastleSiegeProxy. module_castle_boss_battle hands the fight to the view to play, and when
 * the view raises pkEndHandler, the stored battle is shown as the result. bossData, childBossData
 * and battleData always hold the last values received, and later actions reuse them.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// A castle's final boss (module_castle_boss with CastleService.viewBoss's CastleBossVO): fights a
/// chosen difficulty, or continues a lost fight (CastleService.castleBattle2), plays the fight
/// (module_castle_boss_battle), views the boss again or goes back into the castle.
/// </summary>
public class CastleBossMediator : GameModuleMediator
{
	public const string NAME = "CastleBossMediator";

	private CastleBossVO bossData;
	/// <summary>
	/// Set by BeginFight and reused by ContinueFight, so a continue always targets the last
	/// difficulty chosen.
	/// </summary>
	private ChildBossVO childBossData;
	/// <summary>
	/// Stored when the fight arrives and read again in OnBattleEnd, which receives no battle of its
	/// own.
	/// </summary>
	private GuildBossBattle battleData;

	public CastleBossMediator(CastleBossView view)
		: base(NAME, view)
	{
		view.actionHandler = this;
		view.pkEndHandler += OnBattleEnd;
	}

	public CastleBossView castleBossView
	{
		get { return ViewComponent as CastleBossView; }
	}

	public CastleSiegeProxy csp
	{
		get { return Facade.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy; }
	}

	public override string GetModuleName()
	{
		return "module_castle_boss";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_castle_boss");
		list.Add("module_castle_boss_battle");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_castle_boss":
				bossData = notification.Body as CastleBossVO;
				if (!isActive)
				{
					// A second module_castle_boss while the module is open only refreshes the
					// view.
					Push(false, true);
				}
				castleBossView.SetContent(bossData);
				break;
			case "module_castle_boss_battle":
				battleData = notification.Body as GuildBossBattle;
				// Chat is closed before the fight starts to play.
				SendNotification("close_chat");
				castleBossView.SetBattle(battleData);
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground("Bg/bg_boss");
		MainContainer.HideSideBar(true, null);
	}

	public void OnBattleEnd(object sender, SimpleEventArgs args)
	{
		castleBossView.ShowResult(battleData);
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case "BeginFight":
				childBossData = data as ChildBossVO;
				csp.FightCastleBoss(bossData, childBossData, (int)GuildBossVO.BattleCmd.NEW_FIGHT);
				break;
			case "ContinueFight":
				// Sends the same boss and child as the last fight, with the continue command in
				// place of a new fight.
				csp.FightCastleBoss(bossData, childBossData, (int)GuildBossVO.BattleCmd.CONTINUE_FIGHT);
				break;
			case "ReEnterBoss":
				csp.ViewCastleBoss(bossData.castleId);
				break;
			case "QuitBoss":
				// Fetches the castle's status first, then popAndEnterCastle runs as the completion
				// handler.
				csp.getEnterCastleStatus(bossData.castleId, csp.popAndEnterCastle);
				break;
		}
	}
}
