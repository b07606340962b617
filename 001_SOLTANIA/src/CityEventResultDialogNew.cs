/*
 * Standalone city-event result dialog with four tabs: solo rewards (0), solo ranking (1), alliance
 * rewards (2) and alliance ranking (3). ShowResult stores the result and activates the object
 * through ShowRankRewards. When RewardsData is set, OnEnable then masks the screen and draws the
 * current tab through OnTabSelect, which clears the drag panel and fills it with reward items or a
 * ranking list. The tab handlers switch the stored data and the tab index. When the result has no
 * alliance data, the alliance handlers restore the previous toggle instead.
 */
using UnityEngine;

[AddComponentMenu("CardGame/PVP/PVPRewardDialog")]
public class CityEventResultDialogNew : MonoBehaviour
{
	public PVPRankingDialog cityEventRankingDialogPrefab;
	PVPRankingDialog cityEventRankingDialog;
	public UIDraggablePanel dragPanel;
	public PVPBaseItem itemPrefab;
	public ValnoVia.Core.IActionHandler actionHandler;
	public UIImageButton closeBtn;
	
	private CityEventResultVO resultVO = null;
	
	public UIPanel clipPanel;
	
	public ToggleButton soloRankBtn;
	public ToggleButton soloRewardBtn;
	public ToggleButton allianceRankBtn;
	public ToggleButton allianceRewardbtn;
	
	protected int mCurrentRank;
    protected int mCollectedRewards;
    protected int mNumberOfRewards;
    protected AllRewardsVO mRewards;
    protected ArenaRewardVO[] RewardsData;
    protected object rankVo;
	
	protected int mDefaultTabIndex = 0;

    protected float mOffsetY = 0;
	
	/// <summary>
	/// Toggle of the last tab shown successfully. It is checked again when an alliance tab has no
	/// data.
	/// </summary>
	private ToggleButton activeBtn;

	void Start()
	{}

	void OnEnable()
	{
		// decrease alpha value
		MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
		if (RewardsData!=null)
			OnTabSelect(mDefaultTabIndex);
		
		ApplicationFacade.Instance.SendNotification("notification_apply_offertool_from_single_view", false);
	}

	void OnDisable()
	{
		// recover alpha value
		MainContainer.ShowScreenMask(false);
		ApplicationFacade.Instance.SendNotification("notification_apply_offertool_from_single_view", true);
	}
	
		/// <summary>
		/// Destroys the previous ranking list and creates a new one under the drag panel at y 8.
		/// </summary>
		void InitRankingList()
	{
		if (cityEventRankingDialog != null)
			GameObject.Destroy(cityEventRankingDialog.gameObject);
		
		cityEventRankingDialog = GameObject.Instantiate(cityEventRankingDialogPrefab) as PVPRankingDialog;
		cityEventRankingDialog.transform.parent = dragPanel.transform;
		cityEventRankingDialog.transform.localScale = Vector3.one;
		cityEventRankingDialog.transform.localPosition = new Vector3(0, 8, 0);
		cityEventRankingDialog.gameObject.SetActive(true);
	}
	
	protected void SetRewards()
	{
		ResetList();
		
		// Tabs 0 and 2 draw reward items from RewardsData, which the click handlers set to the
		// solo or alliance rewards. Every other tab draws the solo rank list, and
		// OnClickRankAlliance then replaces it.
		if (mDefaultTabIndex == 0 || mDefaultTabIndex == 2)
		{
			AddRewardItems(RewardsData);
		}
		else
		{
			AddRankingItems(resultVO.rankList);
		}
	}
	
	public void OnTabSelect (int bId)
	{
		// Each tab switch puts the scroll panel and its clip area back to fixed starting values
		// before the new list is built.
		dragPanel.transform.localPosition		= new Vector3(12, -138, -10f);
		clipPanel.clipRange 					= new Vector4(310, -185, clipPanel.clipRange.z, clipPanel.clipRange.w);
		
		mDefaultTabIndex = bId;
		
		SetRewards();
	}
	
	private void AddRankingItems(object vo)
	{
		InitRankingList();
		
		cityEventRankingDialog.setList(vo, string.Empty);
	}
	
	public void ShowResult (CityEventResultVO vo)
	{
		this.resultVO = vo;
		activeBtn = soloRewardBtn;
		
		vo.rankList.mergeSelfData();
		if(vo.allianceRankList != null)
			vo.allianceRankList.mergeSelfData();
		
		ShowRankRewards(vo.cityEventRewards, vo.extraCityDetails.rank, 0);
		
		mDefaultTabIndex = 0;
	}
	
	/// <summary>
	/// Stores the rewards and rank, then activates the dialog. If the object was inactive, OnEnable
	/// draws the tab set here.
	/// </summary>
	public void ShowRankRewards (ArenaRewardVO[] vo, int rank, int defaultIndex = 1)
	{
		mRewards = null;
        mCurrentRank = rank;
        RewardsData = vo;
		
		mDefaultTabIndex = defaultIndex;
		
		show(true);
	}

    public void show(bool show = true)
    {
        gameObject.SetActive(show);
    }
	
	  /// <summary>
	  /// Instantiates one item per reward and stacks the items downward. mOffsetY restarts at 0 so
	  /// the list begins at the top of the drag panel.
	  /// </summary>
	  protected void AddRewardItems(ArenaRewardVO[] rewards)
    {
        mOffsetY = 0;

        for (int i = 0, max = rewards.Length; i < max; ++i)
        {
            PVPRewardItem item = Object.Instantiate(itemPrefab) as PVPRewardItem;
            item.data = rewards[i];
			item.card_Prefab.TouchToOpenCardProfile = true;
            AddItem(item.transform);
        }
    }
	
    /// <summary>
    /// Places t at the running offset, then advances the offset by t's measured height plus a
    /// 10-unit gap, e.g. items 80 high land at 0, -90 and -180.
    /// </summary>
    protected void AddItem(Transform t)
    {
		t.transform.parent = dragPanel.transform;
        t.transform.localScale = Vector3.one;
        t.localPosition = new Vector3(0, -mOffsetY, 0);
		Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(t);
        float height = bound.size.y;
        mOffsetY += height + 10;
    }
	
    /// <summary>
    /// Destroys every current child of the drag panel, including a ranking list. Unity removes them
    /// at the end of the frame.
    /// </summary>
    protected void ResetList()
    {
        int count = dragPanel.transform.GetChildCount();
        for (int i=0; i<count; i++)
        {
            Transform t = dragPanel.transform.GetChild(i);
            Destroy(t.gameObject);
        }
    }
	
	/// <summary>
	/// Checks the solo reward toggle again and clears RewardsData, so a later OnEnable draws
	/// nothing until new rewards are set.
	/// </summary>
	public void onCloseClick()
	{
		soloRewardBtn.isChecked = true;
		rankVo = null;
		mDefaultTabIndex = 0;
        RewardsData = null;
		show(false);
	}
	
	public void OnClickMight()
	{
		activeBtn = soloRewardBtn;
		ShowRankRewards(resultVO.cityEventRewards, resultVO.extraCityDetails.rank, 0);

		OnTabSelect(0);
	}

	public void OnClickRank()
	{
		activeBtn = soloRankBtn;

		OnTabSelect(1);
		AddRankingItems(resultVO.rankList);
	}
	
	/// <summary>
	/// With no alliance rewards the click is undone: the previous toggle is checked again and this
	/// one is unchecked. Otherwise the alliance rewards are shown with the player's solo rank.
	/// </summary>
	public void OnClickMightAlliance()
	{
		if (resultVO.allianceRewards == null)
		{
			activeBtn.isChecked = true;
			allianceRewardbtn.isChecked = false;
			return;
		}
		ShowRankRewards(resultVO.allianceRewards, resultVO.extraCityDetails.rank, 0);
		
		OnTabSelect(2);
		activeBtn = allianceRewardbtn;
	}
	
	/// <summary>
	/// Tab 3 first draws the solo ranking through SetRewards. The panel is then cleared and the
	/// alliance ranking is added in its place.
	/// </summary>
	public void OnClickRankAlliance()
	{
		if(resultVO.allianceRankList == null)
		{
			activeBtn.isChecked = true;
			allianceRankBtn.isChecked = false;
			return;
		}
		
		OnTabSelect(3);

		ResetList();
		AddRankingItems(resultVO.allianceRankList);
		
		activeBtn = allianceRankBtn;
	}
}
