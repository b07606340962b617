/*
 * Holds the shop's scrolling list of ShopItem rows. SetContent destroys the existing rows, creates
 * one row per enabled item under itemTable, wires each to the given buy callback, and then
 * repositions the table. RefreshUI pushes new data into the rows with matching item ids, and
 * RefreshTitleBar shows the player's gold and friend points. Two optional buttons show information
 * confirmations.
 */
using UnityEngine;
using System.Collections.Generic;
using ValnoVia.Core;
using PrideRo;

public class ShopView : MonoBehaviour
{
	public ShopItem itemPrefab;
	public UITable itemTable;

	public UILabel goldCount;
	public UILabel fpCount;
	public UIDraggablePanel dragPanel;
	
	public List<ShopItem> itemList = new List<ShopItem> ();

	public GameObject clicked1;
	public GameObject clicked2;

	void Awake(){
		if (clicked1 != null) {
			UIEventListener.Get (clicked1).onClick = OnClick1;
		}

		if (clicked2 != null) {
			UIEventListener.Get (clicked2).onClick = OnClick2;
		}
	}

	void OnEnable(){
		if (itemTable != null) {
			itemTable.Reposition ();
		}
	}

	/// <summary>
	/// Sets the content.init and construct whole list.
	/// </summary>
	/// <param name="items">Items.</param>
	/// <param name="callBack">Call back.</param>
	public void SetContent(ItemVO[] items,ShopItem.BuyHandle callBack){  
		//clear first
		foreach(ShopItem shopItem in itemList)
		{
			// DestroyImmediate removes the old rows at once, so the Reposition at the end lays out
			// only the new rows.
			DestroyImmediate(shopItem.gameObject);
		}
		itemList.Clear ();

		foreach(ItemVO itemVO in items)
		{
			// Items with enable 0 get no row.
			if(itemVO.enable == 0)
			{
				continue;
			}
			ShopItem shopItem = Instantiate(itemPrefab) as ShopItem;
			shopItem.transform.parent = itemTable.gameObject.transform;
			// Resets local position and scale after parenting, so each row keeps the prefab's size
			// and the table decides where it goes.
			shopItem.transform.localPosition = new Vector3(0f,0f,0f);
			shopItem.transform.localScale = new Vector3(1f,1f,1f);
			shopItem.Data = itemVO;
			shopItem.buyHandler = callBack;
			itemList.Add(shopItem);
		}
		itemTable.Reposition();
	}
	
	public void RefreshTitleBar(bool refreshPanel = true){
		goldCount.text = PlayerInfoProxy.GetPlayerInfo().gold.ToString();
		fpCount.text = PlayerInfoProxy.GetPlayerInfo().friendPoint.ToString();
		// When false, the reset is skipped so the list keeps its scroll position.
		if (refreshPanel)		
			dragPanel.ResetPosition ();
	}
	
	/// <summary>
	/// Refreshs the content.refresh GRID after player buyed successfully.
	/// </summary>
	/// <param name="items">Items.</param>
	public void RefreshUI(ItemVO[] items)
	{
		foreach(ItemVO data in items)
		{
			RefreshOne(data);
		}
	}
	
	public void OnHomeClick()
	{
		ApplicationFacade.Instance.SendNotification("menu_option_go_home");
	}
	
	private void RefreshOne(ItemVO newData)
	{
		foreach(ShopItem item in itemList)
		{
			// Every row with the same id is updated. Items without a row are ignored.
			if(item.Data.itemId == newData.itemId)
			{
				item.Data = newData;
			}
		}	
	}

	public void OnClick1(GameObject obj){
		ConfirmationVO confirmationData = new ConfirmationVO(DataStr.getString("chrome.gold.confirmation"),
		                                                     string.Empty,1);
		ApplicationFacade.Instance.SendNotification("showConfirmation",confirmationData);
	}

	public void OnClick2(GameObject obj){
		ConfirmationVO confirmationData = new ConfirmationVO(DataStr.getString("chrome.charm.confirmation"),
		                                                     string.Empty,1);
		ApplicationFacade.Instance.SendNotification("showConfirmation",confirmationData);
	}

}
