/*
 * Connects the shop view to PureMVC notifications. A shop list from the server rebuilds the view's
 * rows and pushes the module. A successful purchase updates the bought rows and then shows a
 * success confirmation. User-info updates refresh the currency bar while the shop is the top
 * module. Every row's purchase goes through BuyItem, which compares the sale price times the
 * quantity with the player's balance of the item's cost type, then either opens payment or asks
 * ItemProxy to buy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using PrideRo;
/// <summary>
/// Shop mediator.
/// In fact,not only shop but all in-game players' items are managed here
/// As the name indicates,it's a mediator which links between player's game-data
/// and display and sends/breceives net events.
/// </summary>
public class ShopMediator:ModuleMediator
{
	public new const string NAME = "ShopMediator";
	public ShopView shopView{get{return ViewComponent as ShopView;}}

	public ShopMediator(ShopView view):base(NAME, view) 
	{
	}
	
	override public void OnRegister()
	{
		base.OnRegister();
	}
	
	override public IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("getShopListOk");
		list.Add("fte_complete_fte");
		list.Add("buy_item_ok");
		list.Add("module_open_inventory");
		list.Add("userInfoUpdate");
		return list;
	}
	
	override public string GetModuleName(){
		return "module_shop";
	}
	
	override public void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground ("Bg/bg_deck");
		shopView.RefreshTitleBar ();

		// Marks the inventory side button with a dot when the player's global pack has changed.
		if( PlayerInfoProxy.GetPlayerInfo().globalPackChanged ){
			this.SendNotification ("set_side_bar_tip", new SideButtonTipVO ("inventory" , SideButtonTipVO.Type.Point ));
		}
	}
	
	override public void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut();
		// The body is null, which the toolbar mediator turns into an empty tag.
		SendNotification("hideSideToolBarTip");
	}
	
	override public void HandleNotification( INotification notification ){ 
		base.HandleNotification( notification );
		
		switch( notification.Name ){
		case "fte_complete_fte":
			var itemProxy = Facade.RetrieveProxy ("ItemProxy") as ItemProxy;
			// When the tutorial completes, ItemProxy is asked for the item manifest of the current
			// user and world.
			itemProxy.GetItemsManifest (ApplicationVO.uid,ApplicationVO.world);
			break;
		case "getShopListOk":
			// shop item GRID requests from server.
			ItemVO[] items = notification.Body as ItemVO[];
			// base:deck and changes content.
			shopView.SetContent(items,BuyItem);
			Push(false,true);
			break;
		case "buy_item_ok":
			ItemVO[] bouts = notification.Body as ItemVO[];
			shopView.RefreshUI(bouts);

			// must show confirmation after collection module has been loaded
			FPSDisplay.SetTimeout (50, delegate() {
				ConfirmationVO confirmationData = new ConfirmationVO(
					DataStr.getString("item.buySuccess"),
					string.Empty,1,null,false);
				SendNotification("showConfirmation",confirmationData);
			});

			break;
		case "module_open_inventory":
			var moduleStackProxyForOpenInventory = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
			var itemProxyForInventory = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
			// Passes 2 to OpenInventory when the shop is on top of the module stack, and 1
			// otherwise.
			if( moduleStackProxyForOpenInventory.PeekModule() == "module_shop" ){
				itemProxyForInventory.OpenInventory(2);
			}else{
				itemProxyForInventory.OpenInventory(1);
			}
			break;
		case "userInfoUpdate":
			var moduleStackProxyForUserInfo = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
			if( moduleStackProxyForUserInfo.PeekModule() == "module_shop" ){
				// Passes false so the currency labels update without resetting the list's scroll
				// position.
				shopView.RefreshTitleBar(false);
			}
			break;
		}
	}
	
	// buy item logic
	private void BuyItem(ItemVO itemData,int count)
	{
		var needCost = itemData.GetPriceSale() * count;
		var playerinfoProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
		var cost = playerinfoProxy.GetResourceByName(itemData.GetCostType());
		
		// For example, a sale price of 60 and a quantity of 3 need 180. With only 150 of that
		// resource, the payment flow opens and nothing is bought.
		if(cost < needCost)
		{
			var paymentProxy = ApplicationFacade.Instance.RetrieveProxy("PaymentProxy") as PaymentProxy;
			paymentProxy.Payouts();
			return;
		}
		(Facade.RetrieveProxy("ItemProxy") as ItemProxy).BuyItems(itemData.itemId,count);
	}
}
