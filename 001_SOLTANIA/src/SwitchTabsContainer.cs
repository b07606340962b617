/*
 * Tracks which tab of a fixed set is selected. TabItems is indexed by the enum value, so the array
 * order must match Buy, Intro, Gift, or ShowTab and SetContent reach the wrong tab.
 */
using UnityEngine;

public class SwitchTabsContainer : MonoBehaviour
{
	public enum EVIPTab
	{
		Buy,
		Intro,
		Gift,
	}
	
	
	public SwitchTabItem[] TabItems;

	// 记录当前选中的
	private SwitchTabItem CurrentTab;


	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}


	public void ShowTab(EVIPTab tabIdx)
	{
		if(CurrentTab != TabItems[(int)tabIdx])
		{
			TabItems[(int)tabIdx].OnSelected(true);
		}
	}
	
	public void SetContent(EVIPTab idx, object obj)
	{
		TabItems[(int)idx].SetContent(obj);
	}
	
	/// <summary>
	/// Each tab's OnSelected(true) calls back here. The container sends OnSelected(false) to the
	/// previous tab before recording the new one, and does nothing when the current tab is selected
	/// again.
	/// </summary>
	public void OnSelected(SwitchTabItem tab)
	{
		if (tab != CurrentTab)
		{
			if (CurrentTab != null)
			{
				CurrentTab.OnSelected (false);
			}
			
			CurrentTab = tab;
		}
	}
}
