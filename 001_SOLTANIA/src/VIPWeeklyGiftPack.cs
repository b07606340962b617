/*
 * Fills one VIP gift pack: the level title, a claimed mark, the VIP icon and up to MAX_ITEMS
 * reward entries created from a prefab under a table. Card rewards get a click handler that shows
 * a screen mask and opens the reward.
 */
using UnityEngine;

public class VIPWeeklyGiftPack : MonoBehaviour 
{
	const int MAX_ITEMS = 4;
	
	public UILabel				TitleLabel;
	public OTA_UITexture		VIPIconForLVs;	// cross promotion. we always use this VIP icon to display
	public UISprite				MarkIcon;
	public UITable				ItemsRoot;
	public GameObject			ItemsPrefab;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void SetContent(int LV, QuestRewardNewVO[] items, bool bClaimed, string VIPIconName = ""){
		TitleLabel.text = DataStr.getString("vip.gift.text.level", LV); // lv
		MarkIcon.gameObject.SetActive( bClaimed );
		
		// An empty name falls back to "VIPLV_" plus the level, for example "VIPLV_3". A named icon
		// uses the DEFAULT pool.
		if( string.IsNullOrEmpty( VIPIconName )){
			VIPIconForLVs.SetMiscRes("VIPLV_" + LV, true);
		}
		else{
			VIPIconForLVs.SetMiscRes( VIPIconName , true, AssetPoolId.DEFAULT);
			
		}
		
		// Extra rewards are not shown. For example, six rewards show only the first four.
		int count = Mathf.Min( MAX_ITEMS, items.Length);
		for(int i = 0; i < count; i++)
		{
			GameObject go	= Object.Instantiate(ItemsPrefab) as GameObject;
			
			UIDragPanelContents scrollViewURLClick = go.AddComponent<UIDragPanelContents>();
			
			go.transform.parent = ItemsRoot.gameObject.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			CommonReward	item	= go.GetComponent<CommonReward>();
			item.SetContentCustomly(items[i],true, false, true);
			
			// Added to show cards
			if (item.IsCard()){
				item.openCardProfile = true;
				UIEventListener.Get(go).onClick = OnGiftItemClick;
			}	
			
			// Any page clicker on the prefab is disabled.
			UIDraggablePagesClicker draggablePanelContents = go.GetComponent<UIDraggablePagesClicker>();
			if(draggablePanelContents != null)
				draggablePanelContents.enabled = false;
	}
		ItemsRoot.repositionNow = true;
	}
	
	// Added to show cards
	private void OnGiftItemClick (GameObject obj) {
		// Only card rewards react: the mask is shown at 0.6 first, then the reward handles the
		// click.
		CommonReward itemReward = obj.GetComponent<CommonReward>();
		if (itemReward != null && itemReward.IsCard()) {
			MainContainer.ShowScreenMask (false, false, false, null, null, 0.6f);
			itemReward.OnClick();
		}
	}
}
