using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable 1591

public class BigArenaMediator : ModuleMediator, ValnoVia.Core.IActionHandler
{
	public new const string NAME = "BigArenaMediator";
	
	// Convenient reference to the inner view.
	public BigArenaView innerView { get { return this.ViewComponent as BigArenaView; } }
	
	// Reference to the PVP proxy.
	private PVPProxy pvpProxy { get { return Facade.RetrieveProxy("PVPProxy") as PVPProxy; } }
	
	private BigArenaVO bigArenaData;
	
	public BigArenaMediator (BigArenaView view) : base(NAME, view)
	{
		view.actionHandler = this;
	}
	
	
	// OnRegister() is called when the mediator is registered with PureMVC.
	public override void OnRegister()
	{
		base.OnRegister();
	}
	
	
	public override string GetModuleName ()
	{
		return "module_big_arena";
	}
	
	
	// This method should return a list of notifications that this mediator
	// will listen to. PureMVC will call HandleNotification() whenever a
	// notification in this list is sent.
	public override IList<string> ListNotificationInterests ()
	{
		IList<string> res = base.ListNotificationInterests();
		
		// add our own notifications here.
		res.Add("pvp_big_arena_loaded");
		res.Add("pvp_arena_result_loaded");
		res.Add("menu_option_dummy_ranklist");
		res.Add("response_get_blacklist");
		res.Add("response_get_dummy_ranklist");
		return res;
	}
	
	
	// Whenever any of the notifications this mediator is interested in are sent,
	// PureMVC will call this method.
	public override void HandleNotification (PureMVC.Interfaces.INotification notification)
    {
		base.HandleNotification(notification);
		switch(notification.Name)
		{
		case "pvp_big_arena_loaded":
			bigArenaData = notification.Body as BigArenaVO;
			Push(false, true);
			break;
		case "pvp_arena_result_loaded": // show world ladder here.
			innerView.ShowLadder(notification.Body as ArenaRankingListVO);
			break;
		case "menu_option_dummy_ranklist":
			pvpProxy.getRankingList_dummy();
			break;
		case "response_get_dummy_ranklist":
			innerView.ShowLadder_dummy(notification.Body as ArenaRankingListVO);
			break;
		}
	}
	
	/*
    * This method is called by PureMVC as soon as your module is about to enter
     * the door (typically when Push is called). Use this to load any assets
     * you need or to restore your specific state as necessary.
     *
     */
	public override void OnModuleSwitchedIn () {
		MainContainer.SetOTABackground ("bg_pvp", true);
		
		if (bigArenaData != null) {
			innerView.SetContent(bigArenaData);
			bool bSpecialTimeIsReady = bigArenaData.specialItemCountdown >= 0;
			string idTag = "dummyitem";
			string sEvent = bSpecialTimeIsReady ? "showSideToolBarByTag" : "hideSideToolBarByTag";
			SendNotification(sEvent, idTag);
			if(bSpecialTimeIsReady)
			{
				string sprite_name = "common_sprite_dummyitem_" + bigArenaData.specialItemId;
				             HDebug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ spName=" + sprite_name + "\n");
				SendNotification ("update_side_tool_bar_sprite", 
				                  new SideButtonDataVO (idTag, sprite_name, string.Empty, string.Empty)
				                  );
			}
		}
	}

	/*
    * Called by PureMVC as soon as you QUIT your module (typically when Pop is
     * called. Use this to free up resources your module is consuming. Free up
     * as much as you possibly can, your module won't be needing any of it for
     * the remainder of the user's session.
     *
     */
	public override void OnModuleSwitchedOut () {
	}
	
	
	#region ValnoVia.Core.IActionHandler implementation
	public void handleAction (string action, object data, object sender)
	{
		switch(action)
		{
		case "ac_enter":
		{
			SmallArenaVO vo = data as SmallArenaVO;
			vo.bigArena = this.bigArenaData.bigArenaId;
			SendNotification("pvp_small_arena_preload", vo);
		}
		break;
			
		case "ac_get_rank":
		{
			SmallArenaVO vo = data as SmallArenaVO;
			// ladder button clicked
			PVPProxy pvp = Facade.RetrieveProxy("PVPProxy") as PVPProxy;
			pvp.getRankingList2(this.bigArenaData.bigArenaId, vo.childId);
		}
		break;
			
		}
	}
	#endregion
}
