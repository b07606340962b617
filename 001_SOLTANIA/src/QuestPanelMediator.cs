/*
 * Mediates between the quest panel view and the quest and guild boss proxies. Clicks and view
 * actions become proxy requests. Reply notifications switch currMode between the map list, a
 * city's area list and the guild boss list, and push the result into the view. selectedCityId and
 * currentQuestType, set on clicks and on entering a quest, are reused for later refetches, rank
 * requests and boss lists, and dataIsDirty defers an area refetch until the module is shown again.
 * RefreshSideBar keeps the side toolbar in line with the mode, quest type and boss list.
 */
using System;
using PureMVC.Interfaces;
using ValnoVia.Core;
using UnityEngine;

public class QuestPanelMediator : ModuleMediator , IActionHandler
{
    /// <summary>
    /// Map clicks are accepted only in MapList, and switching in refetches bosses only in
    /// GuildBossList.
    /// </summary>
    enum QuestPanelMode{
        MapList = 0,
        AreaList,
        GuildBossList,
    }

	new public const string NAME = "QuestPanelMediator";
	
    /// <summary>
    /// Set when a map is clicked or a quest is entered; used for area refetches, guild boss lists
    /// and rank reward requests.
    /// </summary>
    private String selectedCityId = string.Empty;
    /// <summary>
    /// A one-shot city to focus, handed to the next map list and then cleared.
    /// </summary>
    private String focusCityId = string.Empty;

    /// <summary>
    /// When set, the next switch-in refetches the selected city's areas.
    /// </summary>
    private bool dataIsDirty = false;
    /// <summary>
    /// Boss list from the latest map or area reply; RefreshSideBar shows a boss button only when it
    /// has entries.
    /// </summary>
    private BossItemVO[] bossList;

    /// <summary>
    /// The last map list reply, redrawn without a server call when the guild boss view closes, so a
    /// map list reply must arrive before that action.
    /// </summary>
    private MapListVO mapListCache;

    public QuestPanelView questPanelView { get { return this.ViewComponent as QuestPanelView; } }
    private QuestType currentQuestType = QuestType.normal;

    private QuestPanelMode currMode = QuestPanelMode.MapList;


    public QuestPanelMediator(QuestPanelView view)
		: base(NAME, view)
	{
		// Area clicks arrive as events; the view's other commands go through handleAction.
		view.itemClickHandler += this.AreaListItemClickHandler;
        view.actionEvent = this;
	}

    public override string GetModuleName()
    {
        return "module_quest";
    }

	public override void OnRegister()
	{
		base.OnRegister();
	}

	// about notification
	public override System.Collections.Generic.IList<string> ListNotificationInterests()
	{
		System.Collections.Generic.IList<string> retList = base.ListNotificationInterests();
		
		retList.Add("mapListReply");
		retList.Add("areaListReply");
		retList.Add("userInfoUpdate");
        retList.Add("module_quest_area");
		retList.Add("guildBossList");
		retList.Add("fte_ping_hint_object");
		retList.Add("enterQuest");
        retList.Add("questCompletionReward");
		retList.Add("city_event_get_rank_rewards_list");
		retList.Add("city_event_get_rank_rewards_list_reply");
        retList.Add("get_city_event_leadboard");
        retList.Add("get_city_event_leadboard_reply");
		retList.Add("get_city_event_allicne_leaderboard");
		retList.Add("get_city_event_alliacne_leaderboard_replay");
		retList.Add("cCityEventGetResultReply");
        retList.Add("on_focus_city_on_map");
        retList.Add("getCityEventBossList");//通知地图上对应城市下的boss刷新
		return retList;
	}

    public override void OnModuleSwitchedIn()
    {
        if (dataIsDirty)
        {
			// The refetch runs in a delayed callback, is skipped when no city is selected, and
			// clears the dirty flag only when it fires while the panel is still shown; once another
			// module (a fight's result) is shown over it, it waits for the next switch-in.
			FPSDisplay.SetTimeout (350, ()=>
			{
				if (!isActive)
				{
					return;
				}
        		QuestProxy qp = Facade.RetrieveProxy("QuestProxy") as QuestProxy;
				if(!String.IsNullOrEmpty(selectedCityId))
				{
			    	qp.GetAreas(selectedCityId, currentQuestType);
				}
				dataIsDirty = false;
			});
        }
        // In guild boss mode the list is requested again on every switch-in.
        if (currMode == QuestPanelMode.GuildBossList)
        {
            GuildBossProxy qp = Facade.RetrieveProxy("GuildBossProxy") as GuildBossProxy;
            if(!String.IsNullOrEmpty(selectedCityId))
			{
		    	qp.GetGuildBossList(selectedCityId);
			}
        }

        MainContainer.SetCameraBackGround(Color.black);
        SendNotification("open_chat_panel", false);
        this.questPanelView.RefreshGuildMap();

        this.RefreshSideBar();
    }

    public override void OnModuleSwitchedOut()
    {
    }

    public void SetDirty()
    {
        dataIsDirty = true;
    }

	public override void HandleNotification (INotification notification)
	{
		base.HandleNotification (notification);
		switch (notification.Name) {
            case "enterQuest":
                QuestEnterVO errorInfo = notification.Body as QuestEnterVO;
                // Only the ended and hidden city event errors stop here with an alert; other
                // failure codes fall through and update the selection as a success would.
                if (errorInfo != null && errorInfo.logicCode != ELogicCode.SUCCESS)
                {
                    switch (errorInfo.logicCode)
                    {
                        case ELogicCode.CITY_EVENT_END_ERROR:
                            CityEventCityDetailsView.ShowTimeOutAlert(false, true);
                            return;
                        case ELogicCode.CITY_EVENT_HIDE_ERROR:
                            CityEventCityDetailsView.ShowTimeOutAlert(true, true);
                            return;
                    }
                }
                string areaId = errorInfo.id;
                // Cuts the area id at its last underscore to get the city id: "3_2_5" gives "3_2".
                this.selectedCityId = areaId.Substring(0, areaId.LastIndexOf('_'));
                this.currentQuestType = errorInfo.questType;
                            
                // Only an active boss quest that lists limited bosses marks data dirty, so
                // returning to the panel reloads the city's areas; any other entry cancels a
                // pending refetch.
                if (isActive && errorInfo.questType == QuestType.boss && errorInfo.limitedBoss != null && errorInfo.limitedBoss.Length > 0)
                {
                    dataIsDirty = true;
                }else{
                    dataIsDirty = false;
                }
                break;
			case "module_quest_area":
				QuestProxy qp2 = Facade.RetrieveProxy("QuestProxy") as QuestProxy;
				qp2.GetAreas(this.selectedCityId, this.currentQuestType);
				break;
            case "on_focus_city_on_map":
                OpenModuleWithParameterVO mlvo = notification.Body as OpenModuleWithParameterVO;
                // Body must be an OpenModuleWithParameterVO; the focus is used by the next
                // mapListReply.
                focusCityId = mlvo.parameter;
                QuestProxy qp3 = Facade.RetrieveProxy("QuestProxy") as QuestProxy;
                qp3.GetMaps();
                break;
			case "mapListReply":
				// A map list reply resets the panel to the plain map: normal quest type, MapList
				// mode and a fresh module stack.
				dataIsDirty = false;
				this.currentQuestType = QuestType.normal;
                currMode = QuestPanelMode.MapList;

                this.ClearStack();
                this.Push(false,true);
                MapListVO mapListVO = notification.Body as MapListVO;
                this.questPanelView.ShowMapList(mapListVO.maps, this.MapListItemClickHandler, this.focusCityId);
                // Cleared after use so later map list replies do not refocus the same city.
                focusCityId = String.Empty;

                SendNotification("showSideToolBar", "quest_map");

                this.bossList = mapListVO.bossList;
                this.RefreshSideBar();
                SendNotification("fte_command_msg", "fte_command_worldmap");

                this.mapListCache = mapListVO;
                
				break;
			case "areaListReply":
                currMode = QuestPanelMode.AreaList;

				AreaListVO areaListVO = notification.Body as AreaListVO;
				this.currentQuestType = areaListVO.type;
				// Pushes the module only when it is not already active.
				if (!isActive)
				{
					this.Push(false, true);
				}
				
				// Map markers are redrawn only when the reply includes maps, with no city to
				// focus.
				if (areaListVO.maps != null) {
					this.questPanelView.ShowMapList (areaListVO.maps, this.MapListItemClickHandler, String.Empty);
				}
				
				this.questPanelView.ShowAreaList (areaListVO);

				this.bossList = areaListVO.bossList;
				this.RefreshSideBar();
                SendNotification("fte_command_msg", "fte_command_arealist");

                // The completing-city ad trigger is set before the general ad request is sent.
                if (areaListVO.cityCompleting)
                {
                    SendNotification("notification_interstitial_ads_type", INTERSTITIALADS_TRIGGERTYPE.Completing_City);
                }

                SendNotification("notification_get_interstitial_ads"); //AW 6495, the ads request
				break;
            case "guildBossList":
                // The mode changes only when the boss list arrives, not when it is requested.
                currMode = QuestPanelMode.GuildBossList;

                GuildBossList bossList = notification.Body as GuildBossList;
                questPanelView.ShowGuildBossView(bossList);
                break;
            case "questCompletionReward":
                AreaListVO outline = notification.Body as AreaListVO;
                this.questPanelView.RefreshClaimStatus(outline);
                break;
            case "userInfoUpdate":
                PlayerInfo playerinfo = notification.Body as PlayerInfo;
                this.questPanelView.SetPlayerInfo(playerinfo);
                break;
            case "fte_ping_hint_object":
                // Skips the ping while the view component is disabled; a pong is sent only when
                // the view finds an object for the key.
                if (questPanelView.enabled == false)
                {
                    return;
                }
                string key = notification.Body as string;
                GameObject obj = questPanelView.PingFTE(key);
                if (obj)
                {
                    SendNotification("fte_pong_hint_object", obj);
                }
                break;
			case "city_event_get_rank_rewards_list":
                int cityEventRankRewardsType = 1;    //0城内, 1个人, 2联盟
                QuestProxy qp = Facade.RetrieveProxy("QuestProxy") as QuestProxy;
                // Maps the selected city's event type to a rank reward type: 1 gives 2, 0 gives 1,
                // and any other type keeps 1. Type 2 instead uses the notification body, which
                // must then be a boxed int, and falls back to 1 when the body is absent.
                int type = qp.areaListVO.extraCityDetails.type;
                if (type == 1)
                {
                    cityEventRankRewardsType = 2;
                }else if(type == 0)
                {
                    cityEventRankRewardsType = 1;
                }else if(type == 2)
                {
                    cityEventRankRewardsType = notification.Body != null ? (int)notification.Body : 1; //0城内, 1个人, 2联盟
                }
                qp.GetCityEventRankRewards(selectedCityId, cityEventRankRewardsType);
                break;
			case "city_event_get_rank_rewards_list_reply":
				CityEventRankRewardsVO cityEventRankRewardsVO = notification.Body as CityEventRankRewardsVO;
				this.questPanelView.ShowCityEventRankRewards(true, cityEventRankRewardsVO);
				break;
			case "cCityEventGetResultReply":
				CityEventResultVO cityEventResultVO = notification.Body as CityEventResultVO;
				this.questPanelView.ShowCityEventResult(true, cityEventResultVO);
				break;
        	case "get_city_event_leadboard":
                QuestProxy qp1 = Facade.RetrieveProxy("QuestProxy") as QuestProxy;
                // The leaderboard requests use the map the view currently shows, not
                // selectedCityId.
                string cityID = questPanelView.GetCurrentMapID();
                qp1.GetCityEventLeadBoard(cityID);
                break;
        	case "get_city_event_leadboard_reply":
                ArenaRankingListVO leadboard = notification.Body as ArenaRankingListVO;
                this.questPanelView.ShowCityEventRankList(true, leadboard);
				break;

			case "get_city_event_allicne_leaderboard":
				QuestProxy qp4 = Facade.RetrieveProxy("QuestProxy") as QuestProxy;
				string currMapID = questPanelView.GetCurrentMapID();
				qp4.GetCityEventAlliacneLeadBoard(currMapID);
				break;

			case "get_city_event_alliacne_leaderboard_replay":
				CityEventAllianceLeaderBoardVO allianceLeaderVO = notification.Body as CityEventAllianceLeaderBoardVO;
				this.questPanelView.ShowCityEventAllianceRankList(allianceLeaderVO);
				break;
			case "getCityEventBossList":
				//刷新boss列表
				if(String.IsNullOrEmpty(selectedCityId))
		            return;
				// Forwards the refresh as getCityEventBossListOfMap only when a city is selected
				// and the panel is enabled and active in the hierarchy.
				if (this.questPanelView.enabled && this.questPanelView.gameObject.activeInHierarchy)
				{
					string cityOfMapID = selectedCityId;
					SendNotification("getCityEventBossListOfMap", cityOfMapID);
				}
				break;
		}
	}

    /// <summary>
    /// Only area mode shows the area toolbar, and its city event ranking buttons are hidden for
    /// other quest types. Of the two boss buttons, the unused one is always hidden, and the chosen
    /// one shows only when bossList has entries. For example, a city event with two bosses hides
    /// bossList and shows cityEventBossList.
    /// </summary>
    public void RefreshSideBar()
    {
        if (currMode == QuestPanelMode.AreaList)
        {
            SendNotification("showSideToolBar", "quest_area");
            if (currentQuestType != QuestType.cityEvent)
            {
                ApplicationFacade.Instance.SendNotification("hideSideToolBarByTag", "get_city_event_leadboard");
                ApplicationFacade.Instance.SendNotification("hideSideToolBarByTag", "city_event_get_rank_rewards_list");
            }
        }

        string showSideBoss = string.Empty;
        string hideSideBoss = string.Empty;
        if (currentQuestType == QuestType.cityEvent)
        {
            hideSideBoss = "bossList";
            showSideBoss = "cityEventBossList";
        }
        else
        {
            hideSideBoss = "cityEventBossList";
            showSideBoss = "bossList";
        }
        SendNotification("hideSideToolBarByTag", hideSideBoss);
        if (bossList != null && bossList.Length > 0)
        {
            SendNotification("showSideToolBarByTag", showSideBoss);
        }
        else
        {
            SendNotification("hideSideToolBarByTag", showSideBoss);
        }
    }

    public void MapListItemClickHandler(object data)
    {
        // Clicks arriving outside MapList mode are ignored.
        if (currMode != QuestPanelMode.MapList)
            return;

        QuestMapVO vo = data as QuestMapVO;
        if (vo.mapType == "guild"){
            // A locked guild map offers to open the guild module instead of loading bosses.
            if (vo.locked){
                ConfirmationVO confirmationVO = new ConfirmationVO(DataStr.getString("guild.boss.noGuild"), string.Empty, ConfirmationVO.ButtonLayoutT.OK, (bool yes) =>
                {
                    if (yes)
                    {
                        SendNotification("sideBarClick", "module_guild");
                    }
                }, false);
                ApplicationFacade.Instance.SendNotification("showConfirmation", confirmationVO);
                return;
            }
            selectedCityId = vo.id;
            // Guild bosses use the boss quest type; the mode switches when the guildBossList reply
            // arrives.
            currentQuestType = QuestType.boss;
            GuildBossProxy bossProxy = Facade.RetrieveProxy("GuildBossProxy") as GuildBossProxy;
            bossProxy.GetGuildBossList(vo.id);
        }else{
            if (vo.locked)
            {
                ConfirmationVO confirmationVO = new ConfirmationVO(DataStr.getString("quest.map.lock"), string.Empty, ConfirmationVO.ButtonLayoutT.OK);
                ApplicationFacade.Instance.SendNotification("showConfirmation", confirmationVO);
                SoundHelper.PlaySFX("UI/Quest/Map/Locked");
                return;
            }

            selectedCityId = vo.id;

            QuestProxy qp = Facade.RetrieveProxy("QuestProxy") as QuestProxy;
            if (vo.mapType == "cityEvent")
            {
                currentQuestType = QuestType.cityEvent;
            }
            else {
                currentQuestType = QuestType.normal;
            }

            // An ended city event asks for its result instead of its areas.
            if (currentQuestType == QuestType.cityEvent
                && vo.extraMapInfo != null
                && vo.extraMapInfo.hasEnded) {
                qp.GetCityEventResult(vo.id);
            }
            else {
                qp.GetAreas(vo.id, currentQuestType);
            }
        }
        // Reached only after a request was sent; the locked paths return earlier with their own
        // feedback.
        SoundHelper.PlaySFX("UI/Button/Tap");
    }

	/// <summary>
	/// The reply to EnterQuest comes back as enterQuest, which derives selectedCityId from the area
	/// id.
	/// </summary>
	public void AreaListItemClickHandler(object target, EventArgs args)
	{
		AreaListItemView view = target as AreaListItemView;
		HDebug.Log("area id = " + view.vo.id);
		QuestProxy qp = Facade.RetrieveProxy("QuestProxy") as QuestProxy;
		qp.EnterQuest(view.vo.id, view.vo.questType);
        SoundHelper.PlaySFX("UI/Button/Tap");
    }

    /// <summary>
    /// Commands raised by the view through actionEvent; unrecognized commands are ignored. ViewBoss
    /// and GetResult expect data to be a boxed int, and UnleashBoss expects a GuildBossVO.
    /// </summary>
    public void handleAction(string cmd, object data, object sender)
    {
        switch (cmd)
        {
            case "claim":
                QuestProxy qp = Facade.RetrieveProxy("QuestProxy") as QuestProxy;
                qp.ClaimQeustRewards(data.ToString());
                break;
            case "ViewBoss":
                GuildBossProxy bossProxy = Facade.RetrieveProxy("GuildBossProxy") as GuildBossProxy;
                bossProxy.ViewBoss((int)data);
                break;
            case "UnleashBoss":
                bossProxy = Facade.RetrieveProxy("GuildBossProxy") as GuildBossProxy;
                bossProxy.UnleashBoss(data as GuildBossVO);
                break;
            case "GetResult":
                bossProxy = Facade.RetrieveProxy("GuildBossProxy") as GuildBossProxy;
                bossProxy.GetResult((int)data);
                break;
            case "OnCloseGuildBoss":
                // Returns to the cached map list without contacting the server.
                currMode = QuestPanelMode.MapList;
                this.questPanelView.ShowMapList(mapListCache.maps, this.MapListItemClickHandler, string.Empty);
                break;
            case "RefreshBosslist":
                // Refreshes only while the guild boss view is the current mode.
                if (currMode == QuestPanelMode.GuildBossList)
                {
                    bossProxy = Facade.RetrieveProxy("GuildBossProxy") as GuildBossProxy;
                    bossProxy.GetGuildBossList(selectedCityId);
                }
                break;

        }
    }
}
