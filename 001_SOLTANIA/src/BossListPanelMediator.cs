/*
 * Loads and shows the boss list for either normal quests or a city-event map. A request
 * notification records the quest type (and map id for city events) and pushes the module;
 * switching in then asks BossProxy for the list with those values. The reply shows a timeout alert
 * for two city-event errors, falls back to the quest module when the list is empty, or fills the
 * view. Picking a boss flags the quest panel and enters the versus fight.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class BossListPanelMediator : ModuleMediator
{
	public const string NAME = "BossListPanelMediator";

	/// <summary>
	/// Set by the request notification before Push, then read on switch-in and when a fight is
	/// entered.
	/// </summary>
	private QuestType mQuestType;

	/// <summary>
	/// Only assigned for city-event requests.
	/// </summary>
	private string mMapId;

	public BossListPanelMediator(BossListPanelView view) : base("BossListPanelMediator", view)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister();
		innerView.bossFightHandler += OnBossFighting;
	}

	public override string GetModuleName()
	{
		return "module_boss_list";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("getBossList");
		list.Add("getBossListOk");
		list.Add("getCityEventBossListOfMap");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
		case "getBossList":
			mQuestType = QuestType.normal;
			Push();
			break;
		case "getCityEventBossListOfMap":
			mMapId = (notification.Body as string);
			mQuestType = QuestType.cityEvent;
			Push();
			break;
		case "getBossListOk":
		{
			BossListVO bossListVO = notification.Body as BossListVO;
			// Only two error codes are handled here; any other non-zero code falls through to the
			// list check below.
			if (bossListVO.logicCode != 0)
			{
				switch (bossListVO.logicCode)
				{
				case ELogicCode.CITY_EVENT_END_ERROR:
					CityEventCityDetailsView.ShowTimeOutAlert(false, false);
					return;
				case ELogicCode.CITY_EVENT_HIDE_ERROR:
					CityEventCityDetailsView.ShowTimeOutAlert(true, false);
					return;
				}
			}
			// A missing or empty list sends the player back to the quest screen instead of showing
			// an empty panel.
			if (bossListVO.bossList == null || bossListVO.bossList.Length == 0)
			{
				SendNotification("sideBarClick", "module_quest");
			}
			else
			{
				innerView.SetContent(bossListVO);
			}
			break;
		}
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground("Bg/bg_boss");
		MainContainer.SetOTABackground("bg_battle");
		(Facade.RetrieveProxy("BossProxy") as BossProxy).GetBossList(mQuestType, mMapId);
	}

	public override void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut();
	}

	public void OnBossFighting(object sender, SimpleEventArgs args)
	{
		BossItemVO bossItemVO = args.data as BossItemVO;
		if (bossItemVO != null)
		{
			QuestPanelMediator questPanelMediator = Facade.RetrieveMediator("QuestPanelMediator") as QuestPanelMediator;
			questPanelMediator.SetDirty();
			VersusProxy versusProxy = Facade.RetrieveProxy("VersusProxy") as VersusProxy;
			// The battle id goes as a string together with the stored quest type.
			versusProxy.EnterVersusBoss(bossItemVO.battleId.ToString(), mQuestType, "bossList");
		}
	}

	public BossListPanelView innerView => base.ViewComponent as BossListPanelView;
}
