/*
 * Connects the arena lobby view to PureMVC notifications and the PVP proxy. It registers itself as
 * the view's action handler and stores the big arena data from "pvp_big_arena_loaded" before
 * pushing it into the view. It also forwards ranking results, status refreshes and item updates to
 * the view, and turns the view's "ac_enter" and "ac_get_rank" actions into a preload notification
 * or a ranking request. Switching the module in requests fresh arena data, and switching out
 * clears the event arena id.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

using ValnoVia.Core;

public class ArenaLobbyMediator : ModuleMediator, IActionHandler
{
	public const string NAME = "ArenaLobbyMediator";

	/// <summary>
	/// Latest big arena from "pvp_big_arena_loaded"; handleAction and the might pool option read
	/// it, so they rely on that notification having arrived first.
	/// </summary>
	BigArenaVO bigArenaData;

	public ArenaLobbyMediator(ArenaLobby view) : base(NAME, view)
	{
		view.actionHandler = this;
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
	}

	public override string GetModuleName()
	{
		return "module_arena_lobby";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> notiList = base.ListNotificationInterests ();

		notiList.Add("pvp_big_arena_loaded");
		notiList.Add ("pvp_arena_result_loaded");

        notiList.Add("menu_option_dummy_ranklist");
        notiList.Add("response_get_blacklist");
        notiList.Add("response_get_dummy_ranklist");

        notiList.Add("item_list_updated");
        notiList.Add("pvp_refresh_one_small_arena_status");
        notiList.Add("pvp_lobby_entrance_expire_update");
        notiList.Add("pvp_close_reward_dialog");
        notiList.Add("module_option_arena_might_pool_big");

		return notiList;
	}

	public override void HandleNotification (INotification notification)
	{
		base.HandleNotification (notification);

		switch (notification.Name)
		{
        case "pvp_big_arena_loaded":
			// The module is pushed only when it is not already on top of the stack, so returning
			// from an inner dialog keeps the current module and background.
			bigArenaData = notification.Body as BigArenaVO;

			ModuleStackProxy msp = ApplicationFacade.Instance.RetrieveProxy
				("ModuleStackProxy") as ModuleStackProxy;
			string moduleName = msp.PeekModule();
			if (moduleName != GetModuleName())
			{
				// only reset if not resuming from inner dlg/module closing
				MainContainer.SetBackground("Bg/bg_deck");
				Push(false, true);
			}

			// The countdown base is taken before SetContent, so pre-open timers count from the
			// moment the data arrived.
			innerView.countDownBeginTime = Time.timeSinceLevelLoad;
			innerView.SetContent(bigArenaData);

			// Checks the Active toggle and rebuilds the list with the active filter, whichever tab
			// was shown before.
			innerView.buttonActive.isChecked = true;
			innerView.OnActiveButtonClick();

			// fte
			SendNotification("fte_command_msg", "fte_command_currency_arena");

			// Shows the current might pool value on the side toolbar button.
			SendNotification("update_side_tool_bar_sprite", new SideButtonDataVO("might_pool",
			                                                                        string.Empty,
			                                                                        string.Empty,
			                                                                        bigArenaData.mightPool.mightPoolCurrent.ToString()
			                                                                        ));
			break;

		case "pvp_arena_result_loaded":
			innerView.ShowLadder(notification.Body as ArenaRankingListVO);

			break;

        case "menu_option_dummy_ranklist":
            pvpProxy.getRankingList_dummy();
            break;

        case "response_get_dummy_ranklist":
            innerView.ShowLadder_dummy(notification.Body as ArenaRankingListVO);
            break;

        case "pvp_refresh_one_small_arena_status":
            SmallArenaVO vo = notification.Body as SmallArenaVO;
            if (innerView.mData == null || innerView.mData.children == null)
                break;

            foreach( SmallArenaVO item in innerView.mData.children )
            {
                // The child is matched on both big arena and child id. UpdateStatus then redraws
                // only the current selection, so a change to another child shows when that child
                // is next selected.
                if( item.bigArena == vo.bigArena && item.childId == vo.childId )
                {
                    item.arenaStatus = vo.arenaStatus;
                    innerView.UpdateStatus();
                }
            }
            break;

            case "item_list_updated":
                // Item counts affect the header and the red or white cost label, so both are
                // redrawn; with no data this returns early.
                if (innerView.mData == null || innerView.mData.children == null)
                    return;

                innerView.SetHeader();

                innerView.UpdateStatus();
                break;

            case "pvp_lobby_entrance_expire_update":
                // Rebuilds the list while keeping the tab that is currently checked.
                if (innerView.buttonActive.isChecked)
                {
                    innerView.OnActiveButtonClick();
                }
                else
                {
                    innerView.OnExpiredButtonClick();
                }
                break;

            case "pvp_close_reward_dialog":
                innerView.closeRewardDialog();
                break;

            case "module_option_arena_might_pool_big":
                innerView.mightPool.setContent(bigArenaData.mightPool);
                innerView.mightPool.show();
                break;
		}
	}

	public override void OnModuleSwitchedIn ()
	{
		// The side toolbar's dummy item button is shown only when specialItemCountdown is 0 or
		// more; its sprite and message are built from specialItemId. In all other cases it is
		// hidden.
		MainContainer.SetBackground("Bg/bg_boss");

		MainContainer.SetOTABackground("bg_pvp", true);
		innerView.SetHeader();

		string cmdshowSideToolBar = "hideSideToolBarByTag";
		string dummyTag = "dummyitem";
		if (bigArenaData != null && bigArenaData.specialItemCountdown >= 0)
		{
			cmdshowSideToolBar = "showSideToolBarByTag";
			string spriteName = "common_sprite_dummyitem_" + bigArenaData.specialItemId;
			string messageId = "sidebar.dummyitem." + bigArenaData.specialItemId;
			SendNotification("update_side_tool_bar_sprite", new SideButtonDataVO(dummyTag,spriteName, messageId, string.Empty));
		}
		SendNotification(cmdshowSideToolBar, dummyTag);

		// load list
        if (!CardProxy.isCardBrowerRepeating)
        {
            pvpProxy.GetBigArena();
        }
	}

	public override void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut();
		// Resetting the event arena id stops a later list build from selecting that arena
		// automatically.
		PVPProxy.eventBigArenaId = 0;
	}

	public void handleAction (string action, object data, object sender)
	{
		switch (action) {
		case "ac_enter":
			SmallArenaVO vo = data as SmallArenaVO;
			// Stamps the big arena id on the small arena before the preload, because the small
			// arena VO is sent on its own.
			vo.bigArena = bigArenaData.bigArenaId;
			SendNotification("pvp_small_arena_preload", vo);

			break;
		case "ac_get_rank":
			SmallArenaVO vo2 = data as SmallArenaVO;
			// Requests the ranking for one child of the current big arena.
			pvpProxy.getRankingList2(bigArenaData.bigArenaId, vo2.childId);
            break;
        }
	}

	/// <summary>
	/// Both properties look up their object again on each access instead of caching it.
	/// </summary>
	public ArenaLobby innerView
	{
		get { return ViewComponent as ArenaLobby; }
	}

	private PVPProxy pvpProxy
	{
		get { return Facade.RetrieveProxy("PVPProxy") as PVPProxy; }
	}
}
