/*
 * Each module_castle_enter_state stores the castle id and refreshes the view, pushing the module
 * only when it is closed. handleAction turns the view's actions into CastleSiegeProxy calls,
 * passing the id as a string. A defence attack first tells the difficulty mediator which defence,
 * then fetches the castle status with that mediator's completion handler. The mini-map back
 * notification reuses the back action. A garrison battle result re-fetches the status of the
 * stored castle.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Inside a castle (module_castle_enter_state with the CastleInfoVO of CastleService.enter and of
/// every castle action, which all answer with it). Sends the view's actions to CastleSiegeProxy;
/// attacking a defence goes through the difficulty choice, the garrison and the boss through
/// their own screens. Keeps the castle id for the battles that start from here.
/// </summary>
public class CastleEnterStateMediator : GameModuleMediator
{
	public const string NAME = "CastleEnterStateMediator";
	private CastleEnterStateView enterStateView;
	/// <summary>
	/// Holds 0 until the first module_castle_enter_state arrives, and every action below uses it.
	/// </summary>
	private int castleId;

	public CastleEnterStateMediator(CastleEnterStateView view)
		: base(NAME, view)
	{
		view.actionHandler = this;
		enterStateView = view;
	}

	public CastleSiegeProxy csp
	{
		get { return Facade.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy; }
	}

	public int GetCastleId()
	{
		return castleId;
	}

	public override string GetModuleName()
	{
		return "module_castle_enter_state";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_castle_enter_state");
		list.Add("notification_close_castle_enter_state");
		list.Add(ApplicationFacade.NOTIFICATION_Back_CASTLE_MINI_MAP);
		list.Add("module_castle_garrison_battle_result");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_castle_enter_state":
				CastleInfoVO vo = notification.Body as CastleInfoVO;
				castleId = vo.castleId;
				if (!isActive)
				{
					Push(false, true);
				}
				enterStateView.SetContent(vo);
				break;
			case "notification_close_castle_enter_state":
				if (isActive)
				{
					Pop(false);
				}
				break;
			case ApplicationFacade.NOTIFICATION_Back_CASTLE_MINI_MAP:
				if (isActive)
				{
					// Takes the same path as the view's back button.
					handleAction(CastleEnterStateView.AC_BACK, null, enterStateView);
				}
				break;
			case "module_castle_garrison_battle_result":
				// Refreshes the stored castle after a garrison battle. The completion handler runs
				// when the status answer arrives.
				csp.getEnterCastleStatus(castleId.ToString(), csp.updateGarrisonsBattleResultStatus_complete);
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground("Bg/bg_deck");
	}

	public override void handleAction(string action, object data, object sender)
	{
		string id = castleId.ToString();
		switch (action)
		{
			case CastleEnterStateView.AC_DECLARE_WAR:
				csp.declareWar(id);
				break;
			case CastleEnterStateView.AC_CLAIM:
				csp.claim(id);
				break;
			case CastleEnterStateView.AC_GARRISON:
				// data is "0" when the garrison already sits in this castle and "1" otherwise, as
				// chosen by the view.
				csp.upgradeGarrison(id, data as string);
				break;
			case CastleEnterStateView.AC_UPGRADE:
				// The defence type is sent as its enum number in text form.
				csp.upgradeNPC(id, ((int)(CastleMarcher.DefenseItemTypeEnum)data).ToString());
				break;
			case CastleEnterStateView.AC_ATTACK:
				CastleSelectDifficultMediator select = Facade.RetrieveMediator(CastleSelectDifficultMediator.NAME) as CastleSelectDifficultMediator;
				// The difficulty mediator gets the castle and defence before the status request,
				// whose completion handler continues the flow.
				select.SetDefenseItem(id, (CastleMarcher.DefenseItemTypeEnum)data);
				csp.getEnterCastleStatus(id, csp.getSelectDifficultyData_completedHandler);
				break;
			case CastleEnterStateView.AC_ATTACK_GARRISON:
				csp.getVSInfoGarrison(id);
				break;
			case CastleEnterStateView.AC_BOSS:
				csp.ViewCastleBoss(id);
				break;
			case CastleEnterStateView.AC_BACK:
				// Reloads the castle list, and popAndGetCastle completes the return.
				csp.getCastles(csp.popAndGetCastle);
				break;
		}
	}
}
