/*
 * PureMVC mediator linking the deck editor view to notifications. When the view raises its
 * edit-end event, the module is popped and "deckEdirOver" is sent. Switching the module in reloads
 * the card page and shows the side toolbar group that fits FTEMediator.bIsInFTEScreen; switching
 * out clears the page and resets shared flags. HandleNotification opens the editor, answers
 * tutorial pings with pong notifications that carry slot objects, handles the back buttons and tab
 * switching, and saves the deck before the inventory opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using System;

public class NewDeckEditPanelMediator : ModuleMediator
{
	/// <summary>
	/// new hides the base class's NAME with this mediator's own name.
	/// </summary>
	public new const string NAME = "NewDeckEditPanelMediator";
	
	public static bool useOldDeckEdit = false;
	
	public NewDeckEditPanelMediator( NewDeckEditPanelView view ) : base( NAME, view )
	{
	}
	
	public override void OnRegister()
	{
		base.OnRegister();
		
		innerView.editEndHandler+=OnEditEnd;
	}
	
	public override string GetModuleName()
	{
		return "module_new_deck_editor";
	}
	
	public override void OnModuleSwitchedIn()
	{
		// The current page is reloaded on every switch in.
		innerView.SetCardPage(innerView.GetCurPageNum());
		AssetPool.Instance.Release(AssetPoolId.CARD_640);
		innerView.SetSortEnable(false);
		
		
		if(FTEMediator.bIsInFTEScreen){
			SendNotification("hideSideToolBarByTag", "normal");
			SendNotification("showSideToolBarByTag", "fte");
		} else {
			SendNotification("hideSideToolBarByTag", "fte");
			SendNotification("showSideToolBarByTag", "normal");
		}
	}
	
	public override void OnModuleSwitchedOut()
	{
		innerView.cardPage.ClearPageContent();
		CardBrowser.bCouldNotBeShown = false;
		innerView.cardPage.canDragY = true;
		// The cursor depth shared by KbUICursor is reset on leaving.
		KbUICursor.SCursorZ = 0.0f;
	}
	
	public override IList<string> ListNotificationInterests()
    {
		// The base list is extended so that the base class's notifications are still delivered.
		IList<string> list = base.ListNotificationInterests();
		list.Add("fte_ping_drag_object");
		list.Add("module_new_deck_editor");
		list.Add("menu_option_deck_editor_back");//from side toolbar: back button has been clicked
		list.Add("menu_option_deck_editor_back_from_fte");//from fte side toolbar: back button has been clicked
		list.Add("menu_option_deck_editor_switch_tab");//from side toobar: switch tab between squad
		list.Add("fte_ping_hint_object_no_click");
		list.Add("module_open_inventory");
		return list;
	}
    
    public void checkFTE()
    {
        bool inFTE = FTEProxy.IsInFTEStage();
        if (inFTE)
        {
		    SendNotification("fte_command_msg", "fte_command_deck_edit");
		}
		else
		{
			SendNotification("fte_command_msg", "fte_command_deck_edit_vault");
		}
    }
	
	public override void HandleNotification( INotification notification )
	{
		// The base handler runs before the cases below.
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_new_deck_editor":
				innerView.bToVault = false;
				innerView.SetCurPageNum(1);
				// The page is reset to 1 before pushing. The body must be a boxed int, or the cast
				// throws.
				Push(false, true);
				innerView.SetEditor((int)notification.Body);
				innerView.GetOut();
                checkFTE();
				break;
			case "fte_ping_hint_object_no_click":
				if(innerView == null || innerView.enabled == false){
					break;
                }

				// For a body like "fte_hint_card_picker_slot_3,5", slots 3 and 5 are each looked
				// up. A non-numeric piece makes int.Parse throw.
				string pingID = notification.Body as string;
				string key = "fte_hint_card_picker_slot_"; 
                int k = pingID.IndexOf(key);
                if (k >= 0){
                    string strSlotIds = pingID.Substring(k + key.Length);
                    string[] ids = strSlotIds.Split(',');
                    foreach (string s1 in ids)
                    {
                        int slot_id = int.Parse(s1);
                        GameObject slotObj = innerView.cardPage.FindSlotObject(slot_id);
                        if (slotObj != null)
                        {
                            SendNotification("fte_pong_hint_object_no_click", slotObj);
                        }
                    }
                }
                else
                {
                    // This form replies only with the first empty storage slot, if there is one.
                    key = "fte_hint_card_team_empty_slot";
                    k = pingID.IndexOf(key);
                    if (k >= 0)
                    {
                        StorageItem emptySlot = innerView.editor.storage.GetEmptySlot();
                        if (emptySlot != null)
                        {
                            SendNotification("fte_pong_hint_object_no_click", emptySlot.gameObject);
                        }
                    }
                }
				break;
			case "fte_ping_drag_object":
				// return leaves HandleNotification entirely when the view is inactive.
				if(!innerView.active)return;
				
				string iRetData = notification.Body as string;
				string key1 = "fte_hint_card_picker_";
                // The prefix must start the string. "fte_hint_card_picker_2,4" pings items 2 and
                // 4, and a pong is sent for each even if PingItem returns null.
                if (iRetData.IndexOf(key1) == 0)
                {
					 string strSlotIds = iRetData.Substring(key1.Length);
	                 string[] ids = strSlotIds.Split(',');
	                 foreach (string s1 in ids)
	                 {
	                     int slot_id = int.Parse(s1);
	                     GameObject obj = innerView.cardPage.PingItem(slot_id);
	                     SendNotification("fte_pong_hint_object_drag", obj);
	                 }
                }
				break;
			case "menu_option_deck_editor_back":
				MainContainer.MoveDownSidebar(null);
				innerView.OnClickGoBack();
				break;
			case "menu_option_deck_editor_back_from_fte":
				MainContainer.MoveDownSidebar(null);
				innerView.OnClickGoBack();
				// The tutorial back button also saves the deck and then heads home.
				SendNotification("save_deck", "menu_option_go_home");
				break;
			case "menu_option_deck_editor_switch_tab": 		//from side toolbar: switch tab.
				int iRet = (int)notification.Body;
				innerView.SwitchSquad(iRet);
				break;
			case "module_open_inventory":
				// bToVault is set before save_deck is sent, and only when the view is active in
				// the hierarchy.
				if(innerView.gameObject.activeInHierarchy){
					innerView.bToVault = true;
					SendNotification("save_deck", "invalid_module");
				}
				break;
		}
	}
	
	public void OnEditEnd(object sender, SimpleEventArgs args)
	{
		// The module is popped before the end-of-edit notification goes out.
		Pop(true);
		SendNotification("deckEdirOver");
	}
	
	/// <summary>
	/// This is null when ViewComponent is not a NewDeckEditPanelView.
	/// </summary>
	public NewDeckEditPanelView innerView{
		get{return ViewComponent as NewDeckEditPanelView;}
	}
}
