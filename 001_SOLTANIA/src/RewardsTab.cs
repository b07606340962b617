/*
 * Header row of the reward dialog. It shows the title, passes title and text to an optional
 * notice, and switches the might and rank tab visuals through alpha. Tab clicks go to the nearest
 * PVPRewardDialog parent, which rebuilds the list and calls SelectTab back.
 */
using UnityEngine;

public class RewardsTab : MonoBehaviour 
{
	public NoticeItem notice;
	
	public UILabel lb_title;

	public UISprite sp_might	;
	public UISprite sp_rank		;

	public UISprite sp_might_bg	;
	public UISprite sp_rank_bg	;

	void  Awake()
	{
	}

	public void SetContent(string title, string ctx)
	{
		PrideRo.Utils.SetLabel(lb_title, title);
        if(notice != null)
        {
            notice.SetContent(title, ctx, false);
        }
	}

	public void SelectTab(int id)
	{
		// Id 0 lights the might sprites; any other id lights the rank ones.
		sp_might.alpha 		= id == 0 ? 1 : 0;
		sp_rank.alpha	 	= id == 0 ? 0 : 1;

		sp_might_bg.alpha 	= id == 0 ? 1 : 0;
		sp_rank_bg.alpha	= id == 0 ? 0 : 1;

	}
	
	public void OnTabSelect(int buttonId)
	{
		// Clicks are dropped when the tab is not under a PVPRewardDialog.
		PVPRewardDialog dialog = NGUITools.FindInParents<PVPRewardDialog>(gameObject);
		if (dialog != null)
		{
			dialog.OnTabClick(buttonId);
		}
	}
	
	public void OnClickMight()
	{
		OnTabSelect(0);
	}
	
	public void OnClickRank()
	{
		OnTabSelect(1);
	}
}
