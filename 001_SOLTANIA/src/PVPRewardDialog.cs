/*
 * Shows a scrollable rewards list with a might tab (index 0) and a rank tab (index 1). A Show
 * method stores the rank, the reward arrays and the default tab, then activates the object.
 * OnEnable then calls OnTabClick, which clears the panel, builds an optional header and one item
 * per reward, and stacks them downward through the shared mOffsetY. When mRewards is set, the tab
 * picks its might or rank array; otherwise the single RewardsData array is listed under either
 * tab.
 */
using UnityEngine;

[AddComponentMenu("CardGame/PVP/PVPRewardDialog")]
public class PVPRewardDialog : MonoBehaviour 
{   
	public ValnoVia.Core.IActionHandler actionHandler;
	public PVPBaseItem	itemPrefab;
	public RewardsTab tabPrefab;
	public UIDraggablePanel dragPanel;
	public bool HasHeader = true;
	
	protected RewardsTab mHeader;	
	
	protected    string 		mTag;
	protected    int   		mCurrentRank;
	protected    int   		mCollectedRewards;
	protected    int   		mNumberOfRewards ;
	protected    AllRewardsVO	mRewards;
	protected    ArenaRewardVO[]    RewardsData ;
	protected    int		    mDefaultTabIndex;
	/// <summary>
	/// Running vertical position for the next child. It is reset to zero before each rebuild and
	/// grows by each child's height plus 10.
	/// </summary>
	protected    float    mOffsetY = 0;	
	public    void show(bool show = true)
	{
		this.gameObject.SetActive(show);		
	}	

	void OnEnable()
	{
		MainContainer.ShowScreenMask(true, false, false);
		// OnEnable runs inside show(true), after a Show method has stored its data, so the list is
		// built only once some Show call has filled RewardsData.
		if (RewardsData != null)
		{
			OnTabClick(mDefaultTabIndex);
		}
		
//      Disable offertool if it is the only one 
		ApplicationFacade.Instance.SendNotification("notification_apply_offertool_from_single_view", false);
	}
	
	void OnDisable()
	{
		MainContainer.ShowScreenMask(false, false, false);
//      Enable offertool if it is the only one 
		ApplicationFacade.Instance.SendNotification("notification_apply_offertool_from_single_view", true);
	}
	
	public void ShowNewRewards(SmallArenaVO vo)
	{
		mCurrentRank 		= vo.rank;
		mCollectedRewards 	= vo.GetCollectedNum();
		mNumberOfRewards	= vo.GetTotalNum();
		mRewards 			= vo.rewards;
		mDefaultTabIndex 	=  0;
		RewardsData = vo.rewards.might;

		this.show(true);
		
	}
	
	public void ShowDummyRewards(AllRewardsVO vo, int rank)
	{
		mCurrentRank 		= rank;
		mDefaultTabIndex 	=  1;
		mRewards 			= vo;
		RewardsData = vo.rank ;
		this.show(true);
		
	}
	
	public void ShowRankRewards(ArenaRewardVO[] vo, int rank, int defaultIndex = 1)
	{
		mRewards = null;
		mCurrentRank 		= rank;
		RewardsData = vo;
		mDefaultTabIndex = defaultIndex;
		this.show(true);
	}

	
	protected virtual void SetHeader()
	{
		if (HasHeader)
	    {
		    // Negative ranks are clamped to 0 for the title text.
		    string title = DataStr.getString("pvp.rewards.title.rank", Mathf.Max(0, mCurrentRank));
			if (mTag == "might")
			{
				title = DataStr.getString("pvp.rewards.title.might", mCollectedRewards, mNumberOfRewards);
			}
			
		    string ctx = DataStr.getString("pvp.rewards.desc." + mTag);
			
		    mHeader = Instantiate(this.tabPrefab) as RewardsTab;
		    AddItem(mHeader.transform);
		    mHeader.SetContent(title, ctx);		
	    }
	}
	
	protected void ResetList()
	{
		int count = dragPanel.transform.GetChildCount();
		// Unity defers Destroy to the end of the frame, so the child count and indices stay valid
		// for the whole loop.
		for (int i = 0; i < count; i++)
		{
			Transform t = dragPanel.transform.GetChild(i);
			Destroy(t.gameObject);
		}
	}
	
	protected virtual void SetRewards()
	{
		ArenaRewardVO[] rewards;
		if (mRewards == null)
		{
			rewards = RewardsData;
		}
		else
		{
			// With the full reward set present, the current tag picks the array: "might" gives
			// might and any other tag gives rank.
			rewards = mTag == "might" ? mRewards.might : mRewards.rank;	
		}
		
		AddRewardItems(rewards);
	}

	protected void AddRewardItems(ArenaRewardVO[] rewards)
	{
		int len = rewards.Length;
		for (int i = 0; i < len; i++)
		{
			PVPRewardItem item = Instantiate(this.itemPrefab) as PVPRewardItem;
			item.data = rewards[i];
			item.card_Prefab.TouchToOpenCardProfile = true;
			AddItem(item.transform);
		}
	}

	protected void AddItem(Transform t)
	{
		t.transform.parent 		= dragPanel.transform;
		t.transform.localScale 	= Vector3.one;
		// Each child sits at the negated running offset. For example, a header 40 high puts the
		// first reward at y = -50.
		t.localPosition 		= new Vector3(0,  -mOffsetY, 0);
		
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
		// The vertical size of the bounds is used as the step, despite the variable's name.
		float width = b.size.y;
		mOffsetY += width + 10;
	}

	public void onCloseClick()
	{
		show(false);
	}

	public virtual void OnTabClick(int bId) 
	{
		// A tab other than the default is only logged, and the rebuild below still runs for it.
		if (bId != mDefaultTabIndex)
		{
			HDebug.Log("mTag: " + mTag + " couldn't be clicked\n");
		}
		// Only id 0 maps to "might"; every other id maps to "rank".
		mTag = bId == 0? "might" : "rank" ;

        // The offset must be zeroed before ResetList and the rebuild, or new items would continue
        // below the old layout.
        mOffsetY = 0 ;
		ResetList();

		SetHeader();
		SetRewards();

		if (HasHeader)
		{
		    // mHeader exists only when HasHeader is true, so SelectTab is guarded by the same
		    // flag.
		    mHeader.SelectTab(bId);
		}
		dragPanel.ResetPosition();
	}
}
