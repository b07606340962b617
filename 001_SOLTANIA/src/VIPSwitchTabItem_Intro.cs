/*
 * Handles the VIP intro tab. Selecting it shows the info root and asks VIPProxy for the intro
 * list. SetContent takes an array of description strings and builds or reuses one VIPIntroItem per
 * entry under the table. OnSelectItem tracks a single selected item and shows its text in Details.
 */
using UnityEngine;

public class VIPSwitchTabItem_Intro : SwitchTabItem
{
	static private Vector3 SelectedScale = new Vector3(160.0f, 64.0f, 1.0f);
	static private Vector3 UnselectedScale = new Vector3(160.0f, 45.0f, 1.0f);
	
	public UISprite			TabBGSprite;
	public GameObject		ContentRoot;
	public GameObject		InfoRoot;
	public UITable			ListRootTable;
	public GameObject		ListItemPrefab;
	public UILabel			Details;
	
	private VIPIntroItem	CurrentSelectedItem = null;
	private VIPIntroItem[]	Items = null;
	
	public override void OnSelected(bool bSelected)
	{
		base.OnSelected (bSelected);
		if (bSelected)
		{
			InfoRoot.SetActive(true);
			TabBGSprite.spriteName = "guild_tab_pressed";
			TabBGSprite.gameObject.transform.localScale = SelectedScale;
			VIPProxy vipPxy = ApplicationFacade.Instance.RetrieveProxy("VIPProxy") as VIPProxy;
			vipPxy.GetVIPIntrosList();
		}
		else
		{
			ContentRoot.SetActive(false);
			TabBGSprite.spriteName = "button_nest_yellow";
			TabBGSprite.gameObject.transform.localScale = UnselectedScale;
		}
	}
	
	public void OnSelectItem(VIPIntroItem item)
	{
		// Picking the current item again does nothing. Otherwise the previous item is deselected
		// before Details changes.
		if (item != CurrentSelectedItem)
		{
			if (CurrentSelectedItem != null)
				CurrentSelectedItem.OnSelected(false);
			CurrentSelectedItem = item;
			Details.text = item.Description;
		}
	}
	
	public override void SetContent(object content)
	{
		ContentRoot.SetActive(true);
		string[]	descs = (string[])content;
		int count = descs.Length;
		bool bChanged = false;
		// An array shorter than the new list is destroyed and rebuilt. One at least as long is
		// reused, and any items past count keep their earlier content.
		if (Items != null && Items.Length < count)
		{
			ReleaseItems();
		}
		if (Items == null)
		{
			Items = new VIPIntroItem[count];
			bChanged = true;
		}
		
		for(int i = 0; i < count; i++)
		{
			if (Items[i] == null)
			{
				GameObject go = Object.Instantiate(ListItemPrefab) as GameObject;
				Items[i] = go.GetComponent<VIPIntroItem>();
				go.transform.parent = ListRootTable.gameObject.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;
			}
			// Items are numbered from 1.
			Items[i].SetContent(this, i+1, descs[i]);
		}
		ListRootTable.repositionNow = true;
		
		// The first item is preselected only when the array was newly allocated.
		if (bChanged && Items != null && Items.Length > 0)
			Items[0].OnSelected(true);
	}
	
	/// <summary>
	/// Destroys every item's GameObject and drops the array, so the next SetContent allocates a new
	/// one.
	/// </summary>
	private void ReleaseItems()
	{
		if (Items != null)
		{
			for (int i = 0; i < Items.Length; ++i)
			{
				Object.Destroy(Items[i].gameObject);
				Items[i] = null;
			}
			Items = null;
		}
	}
}
