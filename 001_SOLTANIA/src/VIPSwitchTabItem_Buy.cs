/*
 * The Buy tab of the VIP page. Selecting it shows its content, switches the tab background sprite
 * and size, and resets the packs to the first one. Deselecting hides the content and restores the
 * yellow background. SetContent passes an ItemsVO to the pack container and logs a warning for
 * anything else.
 */
using UnityEngine;

public class VIPSwitchTabItem_Buy :SwitchTabItem
{
	public UISprite TabBGSprite;
	private static Vector3 SelectedScale = new Vector3(160, 64, 1);
	private static Vector3 UnselectedScale = new Vector3(160, 45, 1);
	public VIPPackContainer PacksContent;
	public GameObject ContentRoot;
	public GameObject InfoRoot;

	#region Functions
	public override void OnSelected (bool bSelected)
	{
		// The base call reports selection to the container first, and the container then deselects
		// the previously selected tab.
		base.OnSelected(bSelected);
		ContentRoot.SetActive(bSelected);
		if(bSelected)
		{
			InfoRoot.SetActive(true);
			TabBGSprite.spriteName = "guild_tab_pressed";
			TabBGSprite.gameObject.transform.localScale = SelectedScale;
			PacksContent.Reset();
		}
		else
		{
			TabBGSprite.spriteName = "button_nest_yellow";			
			TabBGSprite.gameObject.transform.localScale = UnselectedScale;
		}
	}

	public override void SetContent (object content)
	{
		ItemsVO packs = content as ItemsVO;
		if(packs == null)
		{
			Debug.LogWarning("Invalid VIP packs, please check VIPService.getVIPPacks!");
			return;
		}
		PacksContent.SetPacks(packs);
	}
	#endregion
}
