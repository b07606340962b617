/*
 * Routes side-bar notifications to ToolBarPanelView and sends side-bar clicks back out. It shows
 * and hides the bar and its menus by tag or context, and updates icon sprites, gray states, tips
 * and effects. It also answers tutorial pings with the matching object. Showing a named menu looks
 * up its MenuVO for the buttons, the buy-more flag and optional new-item tips. Each button click
 * plays a sound and is re-sent as sideBarClick with the module name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;

/// <summary>
/// Optional body for hideSideToolBar. Without it the defaults are bNow false, bHideBuyMore true and
/// no callback.
/// </summary>
public class HideSideBarParam{
	public bool bNow;
	public bool bHideBuyMore;
	public UIEventListener.VoidDelegate cb;
}
/// <summary>
/// Tool bar panel mediator.Linked with the sidebar at the right screen
/// </summary>
public class ToolBarPanelMediator : Mediator
{
	public new const string NAME = "ToolBarPanelMediator";
	public ToolBarPanelView innerView{get{return ViewComponent as ToolBarPanelView;}}
	
	public ToolBarPanelMediator(ToolBarPanelView view) : base(NAME, view) 
	{
	}
	
	override public void OnRegister ()
	{
		base.OnRegister ();
		// Subscribes on registration so that clicks in the view reach ButtonClickHandler.
		innerView.clickHandler += ButtonClickHandler;
	}
	
	override public IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests ();
		
		list.Add("userInfoUpdate");
		list.Add("showSideToolBar");
		list.Add("hideSideToolBar");
		list.Add("showSideToolBarByTag");
		list.Add("hideSideToolBarByTag");

		list.Add("fte_ping_hint_object");

		list.Add("enable_side_bar");
		list.Add("update_side_tool_bar_sprite");
		list.Add("set_side_bar_gray");
		list.Add("set_side_bar_tip");
		list.Add("hideSideToolBarTip");
		list.Add("set_sidebar_effect");

		// show or hide the side bar by context
		list.Add("showSideToolBarByContext");
		list.Add("hideSideToolBarByContext");
		return list;
	}

	
	override public void HandleNotification (PureMVC.Interfaces.INotification notification)
	{
		base.HandleNotification (notification);
		switch (notification.Name) {
		case "showSideToolBar":
			string menuName = notification.Body as string;
			MenuProxy menuProxy = Facade.RetrieveProxy("MenuProxy") as MenuProxy;
			MenuVO menuVO = menuProxy.GetMenu(menuName);
			// Shows the menu's buttons, then its buy-more option, then sets the home icon by clan.
			// Foil and collection tips are refreshed only for menus that have them.
			innerView.MoveUp(menuVO.menu);
			innerView.SetBuyMore(menuVO.hasBuyMore);
			FormatHomeIcon();
			if(menuVO.hasFoil)RefreshFoilNew();
			if(menuVO.hasCollection)RefreshCollectionNew();
			break;
		case "hideSideToolBar":
			bool bNow = false;
			bool bHideBuyMore = true;
			UIEventListener.VoidDelegate cb = null;
			HideSideBarParam hsbp = notification.Body as HideSideBarParam;
			if( null != hsbp ){
				bNow = hsbp.bNow;
				bHideBuyMore = hsbp.bHideBuyMore;
				cb = hsbp.cb;
			}
			innerView.MoveDown(bNow,cb);
			// Buy-more visibility is the inverse of bHideBuyMore, so by default it is hidden.
			innerView.SetBuyMore(!bHideBuyMore);
			break;
		case "showSideToolBarByContext":
			SideButtonParam sbp = notification.Body as SideButtonParam;
			innerView.ShowMenuByContext( sbp.tag, sbp.context );
			break;
		case "hideSideToolBarByContext":
			SideButtonParam hideParam = notification.Body as SideButtonParam;
			innerView.HideMenuByContext( hideParam.tag, hideParam.context );
			break;
		case "showSideToolBarByTag":
			innerView.ShowMenuByTag(notification.Body as string,true);
			break;
		case "hideSideToolBarByTag":
			// Both tag cases call ShowMenuByTag and differ only in the visibility flag.
			innerView.ShowMenuByTag(notification.Body as string,false);
			break;
		case "userInfoUpdate":
			var playerInfoVO = notification.Body as PlayerInfo;
			innerView.UpdateGems(playerInfoVO.gems);
			break;
		case "fte_ping_hint_object":
			string objName = notification.Body as string;
			GameObject obj = innerView.PingMenuByName( objName );
			// The pong is sent only when the view finds an object with that name.
			if( obj ){
				SendNotification( "fte_pong_hint_object" , obj );
			}
			break;
		case "enable_side_bar":
			SideButtonActionVO action = notification.Body as SideButtonActionVO;
			innerView.EnableMenuByTag( action.tag , action.enable );
			break;
		case "update_side_tool_bar_sprite":
			SideButtonDataVO data = notification.Body as SideButtonDataVO;
			innerView.UpdateMenu( data );
			break;
		case "set_side_bar_gray":
			SideButtonGrayVO grayVO = notification.Body as SideButtonGrayVO;
			innerView.SetIconGrayByTag( grayVO );
			break;
		case "set_side_bar_tip":
			SideButtonTipVO stipo = notification.Body as SideButtonTipVO;
			innerView.SetTipByTag( stipo );
			break;
		case "hideSideToolBarTip":
			string tag = notification.Body as string;
			// A null tag becomes an empty string before it reaches the view.
			innerView.ShowTip( false , tag == null ? string.Empty : tag);
			break;
		case "set_sidebar_effect":
			SideButtonEffectVO vo = notification.Body as SideButtonEffectVO;
			innerView.ShowEffectByEffectTag( vo );
			break;
		}
	}
	
	private void FormatHomeIcon(){
		var playerInfo = PlayerInfoProxy.Instance ().data;
		if (playerInfo != null) {
			// Clan 1 gets the camelot home sprite and any other value the druid sprite. Nothing
			// changes while player data is null.
			string sprite = playerInfo.clan == 1 ? "common_sprite_home_camelot":"common_sprite_home_druid";
			innerView.UpdateIconByTag("home",sprite);
		}
	}
	
	private void RefreshFoilNew(){
		var playerpref = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
		// The foil tip shows New until the foil screen has been entered, after which it is hidden.
		// RefreshCollectionNew does the same for collection.
		if( !playerpref.IsFoilEntered ){
			SendNotification("set_side_bar_tip",new SideButtonTipVO( "foil" , SideButtonTipVO.Type.New));
		}else{
			SendNotification("hideSideToolBarTip","foil");
		}
	}
	
	private void RefreshCollectionNew(){
		var playerpref = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
		if( !playerpref.IsCollectionEntered ){
			SendNotification("set_side_bar_tip",new SideButtonTipVO( "collection" , SideButtonTipVO.Type.New));
		}else{
			SendNotification("hideSideToolBarTip","collection");
		}
	}
	

	private void ButtonClickHandler (object target, SimpleEventArgs args) {
		// args.data carries the module name, which is forwarded unchanged as the sideBarClick
		// body.
		var modName = args.data as string;
		HDebug.Log("modName is "+modName);
		string sound = "UI/Sidebar/Tap";
		// Entering battle plays its own sound, and every other module plays the sidebar tap.
		if( modName == "menu_option_enter_battle" ){ sound="UI/Button/Battle"; }
		if( !string.IsNullOrEmpty(sound) ){ SoundHelper.PlaySFX (sound, 1); }
		SendNotification("sideBarClick",modName);
	}
}
