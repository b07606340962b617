/*
 * Builds the scrolling area list from an AreaListVO. Each item's click is forwarded through
 * listItemClickHandler, with the item as the sender.
 */
using System;
using UnityEngine;

public class AreaListView : MonoBehaviour
{
	public AreaListItemView areaListItemPrefab;
	
	public event EventHandler<EventArgs> listItemClickHandler;
	
	public DScrollList scrollList;
	
	void Awake ()
	{
		scrollList = GetComponent<DScrollList>();
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	private void clear()
	{
		scrollList.RemoveAll();
	}
	
	/// <summary>
	/// Removes the old rows, then instantiates one prefab per area in array order. Each item joins
	/// the scroll list before it is filled, and only the first row starts highlighted.
	/// </summary>
	public void createItems(AreaListVO vo)
	{
		clear();
		int totalItemNum = vo.areas.Length;
		for(int i=0;i<totalItemNum;i++)
		{
			QuestAreaVO itemVO = vo.areas[i];
			AreaListItemView item = Instantiate(areaListItemPrefab) as AreaListItemView;
			scrollList.AddItem(item.gameObject);
			item.SetContent(itemVO);
			item.clickHandler += ItemClickHandler;
			item.EnableHightLight(i==0);
		}
	}
	
	
	/// <summary>
	/// Called directly, so listItemClickHandler needs a subscriber before any item is clicked.
	/// </summary>
	private void ItemClickHandler(object target,EventArgs args)
	{
		listItemClickHandler(target,args);
	}
	
	public void OnAnimEnd()
	{
		scrollList.dragPanel.repositionClipping = true;
	}
}
