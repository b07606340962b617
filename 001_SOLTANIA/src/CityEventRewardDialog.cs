/*
 * Lists arena or city-event rewards in a scrolling panel and rebuilds its children on each tab
 * selection. The Show methods store the rank, the reward arrays and the default tab. Enabling the
 * object, or ShowRankRewards itself, then calls OnTabClick, which clears the panel, adds an
 * optional header and one item per reward, and stacks them with a running offset. City-event solo
 * and alliance rewards arrive through SetCityEventRewardData. The solo and alliance toggles
 * redisplay the matching set, with leadertype from QuestProxy locking one side and the first
 * alliance view requesting its rewards by notification.
 */
using UnityEngine;
using ValnoVia.Core;
using PrideRo;
using PureMVC.Patterns;

[AddComponentMenu("CardGame/PVP/PVPRewardDialog")]
public class CityEventRewardDialog : MonoBehaviour {
	public IActionHandler actionHandler;
	public PVPBaseItem itemPrefab;
	public RewardsTab tabPrefab;
	public UIDraggablePanel dragPanel;

	protected RewardsTab mHeader;
	protected string mTag;
	public bool HasHeader;
	public ToggleButton soloBtn;
	public ToggleButton alliacneBtn;
	private bool isFirst;
	
	protected int mCurrentRank;
	protected int mCollectedRewards;
	protected int mNumberOfRewards;
	
	protected AllRewardsVO mRewards;
	protected ArenaRewardVO[] RewardsData;
	
	protected int mDefaultTabIndex;
	
	protected CityEventRankRewardsVO cityEventRewardData;
	protected CityEventRankRewardsVO alliacneReward;
	
	/// <summary>
	/// Running vertical offset for the next added item. OnTabClick sets it to zero before each
	/// rebuild.
	/// </summary>
	protected float mOffsetY = 0;


	private bool bSoloList = true;
	private QuestProxy proxy;
	
	int leadertype;
	
	public void show(bool show=true) {
		gameObject.SetActive(show);
	}
	
	void OnEnable () {
		MainContainer.ShowScreenMask (true, false, false, null, null, 0.6f);
		// Rebuilds only when a Show method has supplied data. onCloseClick clears RewardsData, so
		// reopening without new data leaves the panel as it was.
		if (RewardsData != null) {
			OnTabClick(mDefaultTabIndex);
		}
		ApplicationFacade.Instance.SendNotification("notification_apply_offertool_from_single_view",false);
	}
	
	void OnDisable () {
		isFirst=false;
		MainContainer.ShowScreenMask (false, false, false, null, null, 0.6f);
		ApplicationFacade.Instance.SendNotification("notification_apply_offertool_from_single_view",true);
	}
	
	public void ShowNewRewards ( SmallArenaVO vo ) {
		mCurrentRank = vo.rank;
		
		mCollectedRewards = vo.GetCollectedNum();
		mNumberOfRewards = vo.GetTotalNum();
		mRewards = vo.rewards;
		mDefaultTabIndex = 0;
		
		// The whole reward set is kept in mRewards, so SetRewards can pick the might or rank array
		// by tab. Tab 0 is the might tab.
		RewardsData = vo.rewards.might;
		show();
	}
	
	public void ShowDummyRewards(AllRewardsVO vo, int rank)
	{
		mCurrentRank = rank;
		mDefaultTabIndex = 1;
		
		mRewards = vo;
		RewardsData = vo.rank;
		show();
	}
	
	
	public void ShowRankRewards( ArenaRewardVO[] vo, int rank, int defaultIndex = 1) {
		proxy = PureMVC.Patterns.Facade.Instance.RetrieveProxy("QuestProxy") as QuestProxy;
		leadertype = proxy.areaListVO.extraCityDetails.type;//0,1
		
		// An alliance-only event diverts the first call to the alliance toggle, which requests the
		// alliance rewards, and returns without drawing.
		if (leadertype == 1 && !isFirst) {
			OnAllianceButtonClick();
			soloBtn.isChecked = false;
			alliacneBtn.isChecked = true;
			return;
			
		} 
		
		if (vo == null || leadertype==1 && !isFirst) {
			return;
		}
		
		// Clearing mRewards makes SetRewards use RewardsData directly, whatever the tab.
		mRewards = null;
		mCurrentRank = rank;
		RewardsData = vo;
		mDefaultTabIndex = defaultIndex;
		show();
		OnTabClick(mDefaultTabIndex);
	}
	
	public  void SetCityEventRewardData(CityEventRankRewardsVO vo){
		// Type 1 is stored as the solo rewards and any other type as the alliance rewards.
		if (vo.type == 1) {//solo reward
			cityEventRewardData = vo;
		} else {//alliance reward
			alliacneReward = vo;
		}
		
	}
	
	protected virtual void SetHeader () {
		
		if (this.HasHeader) {
			// A negative rank shows as 0. On the might tab the title instead shows collected and
			// total counts, for example 3 of 10.
			string ranking = DataStr.getString("pvp.rewards.title.rank", Mathf.Max(0, mCurrentRank));
			
			if (this.mTag == "might") {
				ranking = DataStr.getString("pvp.rewards.title.might", this.mCollectedRewards, this.mNumberOfRewards);
			}
			
			string desc = DataStr.getString("pvp.rewards.desc." + this.mTag);
			this.mHeader = Instantiate(this.tabPrefab) as RewardsTab;
			AddItem(this.mHeader.transform);
			this.mHeader.SetContent( ranking, desc );
		}
	}
	
	protected void ResetList()
	{
		// Unity's Destroy takes effect at the end of the frame, so the child count and indices
		// stay valid while this loop runs.
		int total = dragPanel.transform.GetChildCount();
		for(int i = 0; i < total; ++i)
		{
			Transform t = dragPanel.transform.GetChild(i);
			Destroy(t.gameObject);
		}
	}
	
	protected virtual void SetRewards () {
		ArenaRewardVO[] rewards;
		if (this.mRewards == null) {
			rewards = RewardsData;
		}
		else {
			rewards = mTag == "might" ? this.mRewards.might : this.mRewards.rank;
		}
		if(rewards != null)
		{
			AddRewardItems(rewards);
		}
	}
	
	protected void AddRewardItems( ArenaRewardVO[] rewards ) {
		for(int i = 0, total = rewards.Length; i < total; ++i)
		{
			PVPRewardItem item = Instantiate(this.itemPrefab) as PVPRewardItem;
			item.data = rewards[i];
			item.card_Prefab.TouchToOpenCardProfile = true;
			AddItem(item.transform);
		}
	}
	
	protected void AddItem(Transform t) {
		t.transform.parent = dragPanel.transform;
		t.transform.localScale = Vector3.one;
		
		t.localPosition = new Vector3(0, -mOffsetY, 0);
		// Each item is placed at the current offset, and the offset then grows by the item's NGUI
		// bounds height plus a 10-unit gap. Items 80 tall land at y 0, -90 and -180.
		float height = NGUIMath.CalculateRelativeWidgetBounds(t).size.y;
		mOffsetY += height + 10;
	}
	
	public void onCloseClick(){
		bSoloList = true;
		soloBtn.isChecked = true;
		RewardsData= null;
		show(false);
	}
	
	public virtual void OnTabClick(int bId) {
		// A tab other than the default is only logged and is still rendered.
		if (bId != this.mDefaultTabIndex) {
			HDebug.Log("mTag: "+ mTag + " couldn't be clicked\n");
		}
		
		// 0 selects the "might" tag and any other id selects "rank". The tag drives both the
		// header strings and the choice of reward array.
		this.mTag = bId == 0 ? "might" : "rank";
		
		mOffsetY = 0;
		ResetList();
		SetHeader();
		SetRewards();
		
		if (this.HasHeader) {
			this.mHeader.SelectTab(bId);
		}
		
		dragPanel.ResetPosition();
	}

	public void OnSoloButtonClick(){
		if (leadertype == 1) {
			alliacneBtn.isChecked = true;
			return;
		} 
		bSoloList = true;
		ShowRankRewards(cityEventRewardData.rewards, mCurrentRank, mDefaultTabIndex);
		OnTabClick(mDefaultTabIndex);
	}
	public void OnAllianceButtonClick(){
		if (leadertype == 0) {
			soloBtn.isChecked = true;
			return;
		} 
		bSoloList = false;
		// The first alliance view requests rewards with argument 2. Later views redisplay the
		// stored alliance set, and OnDisable clears isFirst.
		if (!isFirst) {
			isFirst=true;
			//fetch alliacne
			ApplicationFacade.Instance.SendNotification("city_event_get_rank_rewards_list",2);
		} else  {
			ShowRankRewards(alliacneReward.rewards, mCurrentRank, mDefaultTabIndex);
			OnTabClick(mDefaultTabIndex);
		} 
	} 
}
