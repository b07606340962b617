/*
 * Shows weekly VIP gift packs. SetContent instantiates one pack prefab per data entry under a
 * table and records it in GiftItems. ClearContent destroys them all. The claim trigger, wired in
 * Start, asks VIPProxy to claim the weekly gifts.
 */
using UnityEngine;
using System.Collections.Generic;

public class VIPWeeklyGift : MonoBehaviour 
{
	
	public UITable				PacksRoot;
	public GameObject			PackPrefab;
	public UILabel				EndTime;
	public UIEventListener		ClaimTrigger;
	
	private List<GameObject>		GiftItems;
	
	// Use this for initialization
	void Start () 
	{
		ClaimTrigger.onClick = OnClaim;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Each call appends new packs without removing earlier ones, so callers clear first.
	/// VIPSwitchTabItem_Gift does this on deselect.
	/// </summary>
	public void SetContent(VIPGiftPacksData weeklyGift)
	{
		int count = weeklyGift.Packs.Length;
		for(int i = 0; i < count; i++)
		{
			GameObject go	= Object.Instantiate(PackPrefab) as GameObject;
			go.transform.parent = PacksRoot.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			if ( GiftItems == null )
				GiftItems = new List<GameObject>();
			GiftItems.Add (go);
			VIPWeeklyGiftPack pack	= go.GetComponent<VIPWeeklyGiftPack>();
			
			VIPGiftPackData data = weeklyGift.Packs[ i ];
			pack.SetContent(data.LV, data.Items, data.bClaimed, data.VIPIconName);
		}
		// Asks the table to lay out the new children.
		PacksRoot.repositionNow = true;
	}
	
	public void OnClaim(GameObject obj)
	{
		VIPProxy vipPxy = ApplicationFacade.Instance.RetrieveProxy("VIPProxy") as VIPProxy;
		vipPxy.ClaimVIPWeeklyGifts();	
	}
	
	/// <summary>
	/// Destroys every recorded pack and empties the list, which is then reused by the next
	/// SetContent.
	/// </summary>
	public void ClearContent()
	{
		if ( GiftItems == null )
			return;
		for(int i = 0; i < GiftItems.Count; i++ )
		{
			GameObject.DestroyObject(GiftItems[i]);
			GiftItems[i] = null;
		}
		GiftItems.Clear();
	}
}
