/*
 * Runs one small arena and handles its view's actions. A preload stores the arena ids and pushes
 * the module, and switching in asks PVPProxy to enter that arena. The load result either fills the
 * view or shows an error that pops the module. The loaded mData later serves the rank, refresh and
 * might-pool requests. View actions start battles, open player info, refresh rivals after a gem
 * check, or prompt for a streak item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using ValnoVia.Core;

public class SmallArenaMediator : ModuleMediator, IActionHandler
{
	public new const string NAME = "SmallArenaMediator";

	private FightingRoomVO mData;
	private int mBigArenaId;
	private int mSmallArenaId;
	private bool bContinue = true;
	
	public SmallArenaMediator(SmallArenaView view) 
		: base(SmallArenaMediator.NAME, view)
	{
		// Wired in the constructor so the view's actions reach handleAction.
		view.actionHandler = this;
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
	}
	
	public override string GetModuleName()
	{
		return "module_small_arena";
	}
	
	public override IList<string> ListNotificationInterests()
	{
		IList<string> res 	= base.ListNotificationInterests ();
		res.Add ("pvp_small_arena_loaded");
		res.Add ("module_option_arena_rank");
		res.Add ("pvp_arena_ranklist_loaded");
		res.Add ("module_option_arena_refresh");
		res.Add ("pvp_small_arena_reload");
		res.Add ("pvp_small_arena_preload");
		res.Add ("module_option_arena_rewards");
		res.Add ("pvp_small_arena_item_used");
		res.Add ("pvp_close_reward_dialog");
		res.Add ("module_option_arena_might_pool_small");
        return res;
	}

	public override void HandleNotification( INotification notification )
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
		case "pvp_small_arena_preload":
		{
			SmallArenaVO data 	= notification.Body as SmallArenaVO;
			mBigArenaId = data.bigArena;
			mSmallArenaId = data.childId;
			// These ids feed OnModuleSwitchedIn, so a preload must come before the module is
			// switched in.
			bContinue = true;
			Push(false, true);
			innerView.tryCloseRankingDialog();
		}break;
		
		case "pvp_small_arena_loaded":
		{				
			mData = notification.Body as FightingRoomVO;
			// On failure, the confirmation text comes from "error." plus the code, and closing it
			// pops the module.
			if (!mData.success)
			{
				string ctx = DataStr.getString("error." + mData.code);
				ConfirmationVO vo = new ConfirmationVO(ctx, "Tip", 1,	delegate(bool ok) {
					Pop(true);
				}, false);
				SendNotification("showConfirmation", vo);
			}
			else
			{
				// On success the arena status is broadcast, the view is filled, and the side bar
				// shows the current might pool.
				SendNotification("pvp_refresh_one_small_arena_status", mData.smallArena);
				innerView.SetContent(mData);
		        SendNotification("update_side_tool_bar_sprite", new SideButtonDataVO("might_pool", string.Empty, string.Empty, mData.mightPool.mightPoolCurrent.ToString()));
			}
		}break;
		
		case "pvp_small_arena_reload":
		{				
			mData = notification.Body as FightingRoomVO;
			innerView.SetContent(mData);
		}break;
		
		case "pvp_small_arena_item_used":
		{
			StreakItemUsedVO vo = notification.Body as StreakItemUsedVO;
			innerView.OnUsingItem(vo.chainEnd);
		}break;
		
		case "module_option_arena_refresh":
			innerView.ShowRefreshPrompt();
			break;
		
		case "module_option_arena_rank":
        {
            // Uses the loaded mData's ids, so a load must have arrived first.
            pvpProxy.getRankingList(mData.smallArena.bigArena, mData.smallArena.childId);
        }break;
		
		case "pvp_arena_ranklist_loaded":
		{
            ArenaRankingListVO vo = notification.Body as ArenaRankingListVO;
            innerView.ShowRankingDlg(vo);
		}break;
		
		case "module_option_arena_rewards":
			innerView.OnRewardsClick();
			break;
			
		case "pvp_close_reward_dialog":
			innerView.closeRewardDialog();
			break;
		case "module_option_arena_might_pool_small":
			innerView.mightPool.setContent(mData.mightPool);
			innerView.mightPool.show();
			break;

		}
	}
	
	public override void OnModuleSwitchedIn ()
	{
		MainContainer.SetOTABackground("bg_pvp", true);
		// The container is hidden before the enter request; the later loaded notification fills
		// the view.
		innerView.ShowContainer(false);
		((PVPProxy)this.Facade.RetrieveProxy("PVPProxy")).EnterSmallArena(mBigArenaId, mSmallArenaId);
	}

	public override void OnModuleSwitchedOut ()
	{		
	}
	
	public void handleAction(string action, object data, object sender)
	{
        HDebug.Log("action = " + action + "\n");

        switch (action)
		{
		case "ac_battle":
			ArenaRivalItemVO item = data as ArenaRivalItemVO;
            VersusProxy sceneProxy = (VersusProxy)this.Facade.RetrieveProxy("VersusProxy");
			sceneProxy.rival = item;
			sceneProxy.EnterVersusPlayer(item.uid.ToString(), mBigArenaId.ToString(), mSmallArenaId.ToString());

			break;
		case "ac_view_player":
			ArenaRankingVO rankVO = data as ArenaRankingVO;
			PlayerInfoProxy playerInfo = (PlayerInfoProxy) ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy");
			playerInfo.GetOtherPlayerInfo(rankVO.uid.ToString());
			
			break;
		case "ac_refresh_player":
			// The refresh is sent when it is free or affordable. For example, refreshGems 10 with
			// 5 gems and no free refresh opens payment instead.
			bool free = (bool) data;
			PlayerInfo local = PlayerInfoProxy.Instance().data as PlayerInfo;
			if (free || local.gems >= mData.smallArena.refreshGems)
			{
				pvpProxy.RefreshSmallArena(mData.smallArena.bigArena, mData.smallArena.childId);
			}
			else
			{
				PaymentProxy paymentProxy = (PaymentProxy)Facade.RetrieveProxy("PaymentProxy");
				paymentProxy.Payouts();
			} 
			break;
		case "ac_use_item_1day":
			// Once the item prompt is confirmed, the arena is entered again so the view reloads
			// with the item's effect.
			UseItemConfirmationVO uvo = new UseItemConfirmationVO(string.Empty, UseItemConfirmationVO.streak_1day_ItemId, 1 , true, delegate (bool ok) {
				if(ok)
                {
                    ((PVPProxy)Facade.RetrieveProxy("PVPProxy")).EnterSmallArena(mBigArenaId, mSmallArenaId);
                }
			}, UseItemConfirmationVO.UseItemType.NormalType); 
			uvo.bForceConfirm = true;
			SendNotification("module_use_item_prompt", uvo);
			break;
		}
	}

	private PVPProxy pvpProxy
	{
		// Looked up by name on each access.
		get{ return (PVPProxy)Facade.RetrieveProxy("PVPProxy"); }
	}
	
	public SmallArenaView innerView
	{
		get{ return this.ViewComponent as SmallArenaView; }
	}

}
