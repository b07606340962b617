/*
 * Handles the VIP gifts tab. Selecting it swaps the tab sprite and scale and asks VIPProxy for the
 * gift list. SetContent shows the content root, hides the info root and fills the weekly and
 * monthly views. Deselecting hides the content and clears both views, so the next fill starts
 * empty.
 */
using UnityEngine;

public class VIPSwitchTabItem_Gift : SwitchTabItem
{
	static private Vector3 SelectedScale = new Vector3(160.0f, 64.0f, 1.0f);
	static private Vector3 UnselectedScale = new Vector3(160.0f, 45.0f, 1.0f);
	
	public UISprite			TabBGSprite;
	public GameObject		ContentRoot;
	public GameObject		InfoRoot;
	
	public VIPWeeklyGift	WeeklyGiftView;
	public VIPMonthlyGift	MonthlyGiftView;
	
	public override void OnSelected(bool bSelected)
	{
		base.OnSelected (bSelected);
		if (bSelected)
		{
			TabBGSprite.spriteName = "guild_tab_pressed";
			TabBGSprite.gameObject.transform.localScale = SelectedScale;
			VIPProxy vipPxy = ApplicationFacade.Instance.RetrieveProxy("VIPProxy") as VIPProxy;
			vipPxy.GetVIPGiftsList();
		}
		else
		{
			ContentRoot.SetActive(false);
			ClearContent();
			TabBGSprite.spriteName = "button_nest_yellow";
			TabBGSprite.gameObject.transform.localScale = UnselectedScale;
		}
	}
	
	public override void SetContent(object content)
	{
		ContentRoot.SetActive(true);
		InfoRoot.SetActive(false);
		// A non-VIPGiftPacksVO argument makes this cast throw. A null argument passes the cast and
		// is skipped along with unsuccessful results.
		VIPGiftPacksVO vipGiftPacksVO = (VIPGiftPacksVO)content;
		if( vipGiftPacksVO != null && vipGiftPacksVO.success){
			WeeklyGiftView.SetContent(vipGiftPacksVO.WeeklyPacks);
			MonthlyGiftView.SetContent(vipGiftPacksVO.MonthlyPacks);
		}		
	}
	
	private void ClearContent()
	{
		WeeklyGiftView.ClearContent();
		MonthlyGiftView.ClearContent();
	}
}
