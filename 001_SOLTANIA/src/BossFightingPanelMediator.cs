/*
 * Drives the PVE boss fight screen. A battle-info notification stores the fight data, pushes this
 * module and hands the data to the view. When the view reports the end of the fight, the module is
 * popped. If the tap mini-game was on, the score is submitted and the result is shown only after
 * the submit reply arrives; otherwise the result is shown at once. Skips are only logged.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class BossFightingPanelMediator : ModuleMediator
{
	public const string NAME = "BossFightingPanelMediator";

	public PVEInfoVO fightingData;

	public BossFightingPanelMediator(BossFightingPanelView view)
		: base("BossFightingPanelMediator", view)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister();
		innerView.pkEndHandler += OnPkEnd;
		innerView.pkSkipHandler += OnPkSkip;
	}

	public override string GetModuleName()
	{
		return "module_boss_fighting";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("getBattleInfoOk");
		list.Add("restart_game");
		list.Add("submitPointsReturn");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
		case "getBattleInfoOk":
			// OnPkEnd and the submitPointsReturn case both read this field, so this case must run
			// first.
			fightingData = (notification.Body as PVEInfoVO);
			Push();
			innerView.SetContent(fightingData);
			break;
		case "restart_game":
			innerView.OnFatalError();
			break;
		case "submitPointsReturn":
			// Attaches the submit reply to the stored fight so the result notification carries
			// both.
			fightingData.submitPointsRet = (notification.Body as SubmitPointsRetVO);
			SendNotification("showPvEResult", fightingData);
			break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.HideSideBar(isHide: true);
		MainContainer.SetBackground("Bg/bg_boss");
	}

	public override void OnModuleSwitchedOut()
	{
	}

	public void OnPkEnd(object sender, SimpleEventArgs args)
	{
		Pop();
		// DotsController.points is static and reset by initForOneBattle, so it holds the taps of
		// this fight only.
		if (fightingData.showClick)
		{
			(Facade.RetrieveProxy("BossProxy") as BossProxy).SubmitPoints(fightingData.battle.boss.battleId, DotsController.points);
		}
		else
		{
			SendNotification("showPvEResult", fightingData);
		}
	}

	public void OnPkSkip(object sender, SimpleEventArgs args)
	{
		ApplicationProxy obj = Facade.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
		obj.SendCommonBILog("Skip_fighting_PVE");
	}

	public BossFightingPanelView innerView => base.ViewComponent as BossFightingPanelView;
}
