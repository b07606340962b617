/*
 * Drives the world map through notifications. A castles response pushes the module if needed and
 * refills the view. A marching request saves the marcher's destination only when it has a route,
 * and the save response then opens the march module. Enter and rank notifications reach the view
 * only while the module is active.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// The castle siege world map (module_castle_world_map). CastleService.getCastles fills it; the
/// side bar "castle_worldmap" marches toward the chosen castle (the destination is saved, then the
/// march screen opens in the scene of the road's first castle), enters the castle the marcher
/// stands at, or shows the siege ranking.
/// </summary>
public class CastleWorldMapMediator : GameModuleMediator
{
	public const string NAME = "CastleWorldMapMediator";
	private CastleWorldMapView worldMapView;

	public CastleWorldMapMediator(CastleWorldMapView view)
		: base(NAME, view)
	{
		view.actionHandler = this;
		worldMapView = view;
	}

	public CastleSiegeProxy csp
	{
		get { return Facade.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy; }
	}

	public override string GetModuleName()
	{
		return "module_castle_world_map";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("notification_get_castles_response");
		list.Add("module_castle_worldmap_marching");
		list.Add("save_dest_response");
		list.Add("module_castle_worldmap_enter");
		list.Add("module_castle_siege_rank_response");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "notification_get_castles_response":
				if (!isActive)
				{
					Push(false, true);
				}
				worldMapView.SetContent(notification.Body as CastleSiegeVO);
				break;
			case "module_castle_worldmap_marching":
				// With no route nothing is saved, so no save_dest_response follows and the march
				// screen stays closed.
				if (isActive && worldMapView.marcher.HasRoute())
				{
					worldMapView.marcher.SaveDest();
				}
				break;
			case "save_dest_response":
				if (isActive)
				{
					OpenMarching();
				}
				break;
			case "module_castle_worldmap_enter":
				if (isActive)
				{
					worldMapView.marcher.EnterCastle();
				}
				break;
			case "module_castle_siege_rank_response":
				if (isActive)
				{
					worldMapView.ShowRank(notification.Body as ArenaRankingListVO);
				}
				break;
		}
	}

	private void OpenMarching()
	{
		CastlePath path = worldMapView.marcher.curRoute.GetCurPath();
		// For a marcher partway along a road from castle 3 to castle 5, the road's Origin "3"
		// picks the scene. With no road left, the castle the marcher stands at is used.
		string scene = CastleMarcher.GetCastleSceneName(path != null ? path.Origin : worldMapView.marcher.ReachedCastleID);
		// These static fields are set before the open notification is sent, so they are in place
		// when it is handled.
		CastleMarchingMediator.sceneName = scene;
		CastleMarchingMediator.bundleURL = OTA_UITexture.GetSceneResURL(scene);
		CastleMarchingMediator.bundleVersion = GDSProxy.Instance.GetOTAResVersion(scene, "5");
		SendNotification("open_castle_siege_marching_module");
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground(null);
		MainContainer.MoveUpSideBar("castle_worldmap");
		CastleMarcher marcher = worldMapView.marcher;
		if (marcher.curRoute != null)
		{
			// Reports again the castle the marcher last stood at on each switch-in, but only once
			// a route object exists.
			marcher.ReachedCastle(marcher.ReachedCastleID);
		}
	}

	public override bool NeedRefreshWhenGoBack(string fromModule = null)
	{
		// Coming back from any module refreshes the map: DoRefreshData asks for the castle list,
		// and its response refills the view.
		return true;
	}

	public override void DoRefreshData()
	{
		csp.getCastles(null);
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case CastleWorldMapView.AC_STORY_BTN_CLICKED:
				SendNotification("module_castle_story");
				break;
			case CastleWorldMapView.AC_CLOSE_BTN_CLICKED:
				Pop(true);
				break;
		}
	}
}
