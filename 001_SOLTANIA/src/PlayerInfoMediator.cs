/*
 * Connects the player profile screen to the rest of the game through PureMVC notifications. The
 * constructor gives the view callbacks for name changes, ticket purchases and currency tips.
 * HandleNotification switches the screen between the local player's data and another player's
 * OtherInfoVO, and records which is shown in bIsOtherPlayer and otherInfo. changeMenu reads that
 * state to choose which side-toolbar buttons appear. Confirmation dialogs carry callbacks that
 * reach back into the chat, item and player proxies.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class PlayerInfoMediator : ModuleMediator
{
	public const string NAME = "PlayerInfoMediator";
	
	private PlayerInfo data;
	private bool bIsOtherPlayer = false;
	public string otherPlayerID;
	private PlayerInfoView theView;
	private OtherInfoVO otherInfo;
	
	private static Dictionary<string, int> rx;
	private static Dictionary<string, int> ry;
	

	/// <summary>
	/// Wires the view's Action fields to this mediator's handlers. The view invokes them directly
	/// on clicks, so this mediator must be built with the view before any of those buttons are
	/// pressed.
	/// </summary>
	public PlayerInfoMediator(PlayerInfoView view)
		: base(NAME, view)
	{
		theView = view;
		view.changeNameHandler = OnEvent;

		view.arenaTicketHandler = OnArenaTicket;
		view.summonStoneHandler = OnGochaTicket;

		view.goldExclaimHandler = OnGoldExclaim;
		view.jewelryExclaimHandler = OnJewelryExclaim;
	}

	
	public override void OnRegister()
	{
		base.OnRegister();
	}

	public override IList<string> ListNotificationInterests()
	{
		// Extends the base class's interest list rather than replacing it, so notifications
		// handled by base.HandleNotification still arrive.
		IList<string> list = base.ListNotificationInterests();

        ///Module
        list.Add("module_player_info");
		list.Add("module_player_info_other");
		list.Add("menu_option_playerinfo_mute");
		list.Add("player_info_refresh");
		
		list.Add("buy_item_ok");
		list.Add("module_online_realms_list");
		list.Add ("module_change_realms");
		list.Add ("notification_full_deck");
		list.Add ("notification_full_deck_stop");
        
		return list;
	}
	
	public override string GetModuleName()
	{
		return "module_player_info";
	}
	
	/// <summary>
	/// Runs on every switch into the module: sets the background, the toolbar and the name label,
	/// then loads fresh local data. The screen mask comes back only when the VIP mediator is
	/// registered and reports it is still showing.
	/// </summary>
	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground("Bg/bg_deck");
		changeMenu();
		playerInfoView.ResetName();
		RefreshData();

		VIPMediator vipMedicator = ApplicationFacade.Instance.RetrieveMediator("VIP_mediator") as VIPMediator;
		if (vipMedicator!=null && vipMedicator.IsShowing)
		{
			MainContainer.ShowScreenMask(true);
		}
	}

	public override void OnModuleSwitchedOut()
	{
		HDebug.Log("playerinfo out");
		SendNotification("hideSideToolBarTip");
	}
	
	public void changeMenu()
	{
		SendNotification("hideSideToolBarByTag", "other"); // 无论如何都要隐藏other
		
		// For another player, the block and unblock buttons are toggled as a pair, so exactly one
		// stays visible, chosen by whether the chat proxy already blocks that uid. otherInfo must
		// be set before this runs.
		if (bIsOtherPlayer)
		{
			SendNotification("hideSideToolBarByTag", "myself");
			SendNotification("hideSideToolBarByTag", "levelup");
			
			SendNotification("showSideToolBarByTag", "other");
			
			KBChatProxy proxy = ApplicationFacade.Instance.RetrieveProxy("kbChatProxy") as KBChatProxy;
			if (proxy.HasBlock(otherInfo.info.uid))
			{
				SideButtonParam bp = new SideButtonParam("other", "inbox.footer.block");
				SendNotification("hideSideToolBarByContext", bp);
				bp = new SideButtonParam("other", "inbox.footer.unblock");
				SendNotification("showSideToolBarByContext", bp);
			}else{
				SideButtonParam bp = new SideButtonParam("other", "inbox.footer.block");
				SendNotification("showSideToolBarByContext", bp);
				bp = new SideButtonParam("other", "inbox.footer.unblock");
				SendNotification("hideSideToolBarByContext", bp);
			}
		}else{
			SendNotification("hideSideToolBarByTag", "other");
			SendNotification("showSideToolBarByTag", "myself");
			// The levelup tag shows only from level 11 upward: level 10 hides it and level 11
			// shows it. The tip that follows carries the unspent points count.
			if(PlayerInfoProxy.GetPlayerInfo().level>=11)
			{
				SendNotification("showSideToolBarByTag", "levelup");
			}
			else
			{
				SendNotification("hideSideToolBarByTag", "levelup");
			}
			SendNotification("set_side_bar_tip", new SideButtonTipVO(SideButtonTipVO.Type.Point, "levelup", PlayerInfoProxy.GetPlayerInfo().points));
		}
		SendNotification("hideSideToolBarByTag", "backpack");
	}
	
	public void RefreshData()
	{
		// Only the local player is re-read from PlayerInfoProxy. Another player's page stays as
		// module_player_info_other last set it.
		if (!bIsOtherPlayer)
		{
			playerInfoView.SetPlayerInfoContent(PlayerInfoProxy.GetPlayerInfo(), bIsOtherPlayer);
		}
		
	}
	
	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		
		switch (notification.Name)
		{
		case "module_player_info":
			Push(false);
            PlayerInfoProxy proxy1d = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;

			bIsOtherPlayer = false;
			// Local data here comes from the proxy instance's data field, while RefreshData uses
			// the static GetPlayerInfo.
			playerInfoView.SetPlayerInfoContent(proxy1d.data, bIsOtherPlayer);
			changeMenu();
			break;
			
		case "module_player_info_other":
			// otherInfo is stored before changeMenu runs, because that method reads
			// otherInfo.info.uid for the block buttons.
			otherInfo = notification.Body as OtherInfoVO;
			Push(false);
			bIsOtherPlayer = true;
			playerInfoView.SetContent(otherInfo, bIsOtherPlayer);
			changeMenu();
            otherPlayerID = otherInfo.playerInfo.uid;
			break;
			
		case "menu_option_playerinfo_mute":
			// The prompt key switches to the unblock text when the uid is already blocked. In both
			// cases a yes answer goes to blockOrUnblockPlayer.
			string msg = "chat.block.confirm";
			KBChatProxy proxy = ApplicationFacade.Instance.RetrieveProxy("kbChatProxy") as KBChatProxy;
			if (proxy.HasBlock(otherInfo.info.uid))
			{
				msg = "chat.unblock.confirm";
			}
			string text = DataStr.getString(msg, new object[]{otherInfo.info.name});
			ConfirmationVO vo13 = new ConfirmationVO(text, string.Empty, (int)ConfirmationDialogBase.ConfirmationType.YES_NO, blockOrUnblockPlayer);
			
			ApplicationFacade.Instance.SendNotification("showConfirmation", vo13);
			
			break;
		case "player_info_refresh":
			RefreshData();
			changeMenu();
			break;

		case "buy_item_ok":
			theView.refreshTwoTicketItem();
			break;

		case "module_online_realms_list":
			RealmsInfosVO RIvo = notification.Body as RealmsInfosVO;
			// A failed realm list leaves the screen unchanged.
			if(RIvo.success)
			{
				theView.ShowReamlsSelection(RIvo);
			}
			else
			{}
			break;
		case "module_change_realms":
			RealmSwitchVO RSvo = notification.Body as RealmSwitchVO;
			if(RSvo.success)
			{
				theView.RefreshRealmStatus(RSvo);
				// A successful reply with Result 0 keeps the player here and shows the realm
				// status dialog. Any other Result triggers the restart below.
				if(RSvo.Result==0)
				{
					theView.ShowRealmExceptionFromServer(RSvo);
				}
				else
				{
				ApplicationFacade.Instance.SendNotification("restart_game");//连接成功，就重启游戏。
				}
			}
			else
			{
			}
			break;
		case "notification_full_deck":
		{
			string warnningText = DataStr.getString("Warning.text.ignore");
			// Yes opens the card enhance module through the side bar. No tells the player proxy to
			// start ignoring the full-deck warning.
			ConfirmationVO vo2 = new ConfirmationVO(warnningText, string.Empty, (int)ConfirmationDialogBase.ConfirmationType.YES_NO, delegate(bool yes) {
				if(true == yes)
				{
					SendNotification("sideBarClick", "module_card_enhance");
				}
				else
				{
					PlayerInfoProxy thisproxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
					thisproxy.StartCardFullWarningIgnore();
				}
			});
			SendNotification("showConfirmation", vo2);
		}
			break;
		case "notification_full_deck_stop":
		{
			string warnningText = DataStr.getString("Warning.text.stop");
			// Same dialog shape as the full-deck warning, except that declining does nothing.
			ConfirmationVO vo2 = new ConfirmationVO(warnningText, string.Empty, (int)ConfirmationDialogBase.ConfirmationType.YES_NO, delegate(bool yes) {
				if(true == yes)
				{
					SendNotification("sideBarClick", "module_card_enhance");
				}
				else
				{
					
				}
			});
			SendNotification("showConfirmation", vo2);
		}
			break;
		default:
			break;
		}
	}
	
	public PlayerInfoView playerInfoView
	{
		get { return ViewComponent as PlayerInfoView; }
	}
	
	//-------------View Event Handle Start-------------
	public void OnEvent(string e)
	{
		// e comes from PlayerInfoView, either after a submitted name edit ("changeName") or a
		// failed format check ("invalidName").
		switch(e)
		{
		case "changeName":
			// Rejects empty input and names equal to the current one, raw or trimmed. For example,
			// current name "Ann" with input " Ann " resets the field instead of charging an item.
			if(string.IsNullOrEmpty(playerInfoView.nameInput.text) 
				|| playerInfoView.nameInput.text == PlayerInfoProxy.GetPlayerInfo().name
				|| playerInfoView.nameInput.text.Trim() == PlayerInfoProxy.GetPlayerInfo().name)
			{
				playerInfoView.ResetName();
				return;
			}
			
			// A name change costs one name item. The prompt's answer comes back in
			// UseItemCallBack, which sends the trimmed input to the proxy.
			UseItemConfirmationVO vo101 = new UseItemConfirmationVO(string.Empty, UseItemConfirmationVO.nameItemID, 1, false, UseItemCallBack, UseItemConfirmationVO.UseItemType.NormalType);

			SendNotification("module_use_item_prompt", vo101);
			break;
		
		case "invalidName":
			ServerTipMsg serverMsg = new ServerTipMsg();
			serverMsg.key = "tips.changename.errorformat";
			SendNotification("server_msg_to_client", new ServerTipMsg[]{serverMsg});
			break;
		}
	}

	private void blockOrUnblockPlayer(bool isAccpet)
	{
		// Declining changes nothing. Accepting passes the shown player's uid, name and hero to
		// mutePlayer, whichever prompt text was displayed.
		if (isAccpet)
		{
			BlockPlayerVO playerToBlock = new BlockPlayerVO(otherInfo.info.uid, otherInfo.info.name, otherInfo.info.hero);
			KBChatProxy proxy = ApplicationFacade.Instance.RetrieveProxy("kbChatProxy") as KBChatProxy;
			proxy.mutePlayer(playerToBlock);
		}
	}
	
	public void UseItemCallBack(bool ok)
	{
		if(ok)
		{
			PlayerInfoProxy proxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
			proxy.ChangeName(playerInfoView.nameInput.text.Trim());
		} else {
			playerInfoView.ResetName();
		}
	}
	//--------------View Event Handle End--------------

	void OnArenaTicket()
	{
		ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		ItemVO vo = itemProxy.FindItem(UseItemConfirmationVO.arenaTicketID);
		// A missing item counts as zero owned, and the prompt receives owned plus one, so 2
		// tickets gives 3. On yes, exactly one ticket is bought.
		int owned = vo == null ? 0 : vo.itemCount;
		
		UseItemConfirmationVO vo0 = new UseItemConfirmationVO(string.Empty, UseItemConfirmationVO.arenaTicketID, owned + 1, 
			false, 
			delegate(bool ok)
			{
				if(ok)
				{
					ItemProxy proxy = Facade.RetrieveProxy("ItemProxy") as ItemProxy;
					proxy.BuyItems(UseItemConfirmationVO.arenaTicketID, 1);
				}
			}, UseItemConfirmationVO.UseItemType.PlayInfoType);
		SendNotification("module_use_item_prompt", vo0);
	}
	
	void OnGochaTicket()
	{
		// Same flow as OnArenaTicket, using the gacha ticket id.
		ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		ItemVO vo = itemProxy.FindItem(UseItemConfirmationVO.gachaTicketID);
		int owned = vo == null ? 0 : vo.itemCount;

		UseItemConfirmationVO vo0 = new UseItemConfirmationVO(string.Empty, UseItemConfirmationVO.gachaTicketID, owned + 1, false, 
			delegate(bool ok) {
				if(ok)
				{
					ItemProxy proxy = Facade.RetrieveProxy("ItemProxy") as ItemProxy;
					proxy.BuyItems(UseItemConfirmationVO.gachaTicketID, 1);
				}
			}, UseItemConfirmationVO.UseItemType.PlayInfoType);
		SendNotification("module_use_item_prompt", vo0);
	}

	void OnGoldExclaim()
	{
		// The gold and friend-point tips are plain OK-only dialogs with no callback.
		string goldTip = DataStr.getString("playerInfo.gold.confirmation");
		ConfirmationVO vo = new ConfirmationVO(goldTip, string.Empty, (int)ConfirmationDialogBase.ConfirmationType.ONLY_OK);
		SendNotification("showConfirmation", vo);
	}

	void OnJewelryExclaim()
	{
		string friendTip = DataStr.getString("playerInfo.friendPoint.confirmation");
		ConfirmationVO vo = new ConfirmationVO(friendTip, string.Empty, (int)ConfirmationDialogBase.ConfirmationType.ONLY_OK);
		SendNotification("showConfirmation", vo);
	}

}
