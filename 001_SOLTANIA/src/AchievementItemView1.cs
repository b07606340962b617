/*
 * Achievement entry whose reward list is always shown expanded and whose claim button sends the
 * claim request itself. SetContent keeps the AchievementItemVO, fills title, description and
 * progress, then builds item and card rewards under RewardsListRoot and lays them out left to
 * right. Claiming marks the entry claimed at once and calls ClaimAchievements on the achievement
 * proxy. A successful reply is stored on the proxy, announced through module_achievement and shown
 * as a masked toaster for this achievement. Clicking the entry sends the achievement to
 * module_achievement_detail.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AchievementItemView1 : MonoBehaviour
{
	//UI references taken from prefabRes.
	public Card CardPrefab;
	public ItemObj ItemPrefab;
	public OTA_UITexture Icon;
	public UILabel Title;
	public UILabel Description;
	public UILabel Tips;
	public UILabel ProgressLabel;
	public UISlider Progress;
	public GameObject ShowRewardsTrigger;
	public GameObject ClaimTrigger;
	public UniformTweenScale RewardsScaleEffect;
    public UniformTweenScale BGScaleEffect;
    public TweenPosition RewardsPosEffect;

    public GameObject RewardsListRoot;

	public int RewardItemsSpace;
	
	public GameObject CompletedMark;

    string imageName;
	//Icon key ID
	public int ID = -1;
    List<GameObject> RewardsList;
    bool bClaimed = false;
	public bool bRewardsListExpanded = false;
	
	//References outside of this view.
	public AchievementView1 Owner;
	
	//Automatically computed values that might be caching.
	bool bHasCardReward = false;
	
	/// <summary>
	/// Only checked for subscribers in OnClick; the detail notification goes out only when
	/// something has subscribed.
	/// </summary>
	public event EventHandler<SimpleEventArgs> itemClickHandler;
	
	/// <summary>
	/// Set by SetContent; sent with the detail notification and shown by the claim toaster.
	/// </summary>
	AchievementItemVO achieve;
	
	void Start ()
	{
	}
	
	private void Update ()
	{
	}
	
	/// <summary>
	/// Without a subscriber, or before SetContent has supplied an achievement, the click does
	/// nothing.
	/// </summary>
	public void OnClick () {
		if (itemClickHandler != null && achieve != null) {
				ApplicationFacade.Instance.SendNotification ("module_achievement_detail", achieve);
		}
	}
	
	private void OnShowRewardsClicked (GameObject obj)
	{
		Owner.AddExpandingItemsNumber ();
	
		if (bRewardsListExpanded == true) {
			PlayAnimationEffect (false);
		} else {
			PlayAnimationEffect (true);
		}
	
		bRewardsListExpanded = !bRewardsListExpanded;
		SoundHelper.PlaySFX("UI/Button/Tap", 1);
	}
	
	/// <summary>
	/// While tutorial stage 0 is not complete, the detail view is opened too. The Owner counter is
	/// raised here and again inside OnShowRewardsClicked, which also flips the reward tweens.
	/// </summary>
	private void OnClaimClicked (GameObject obj)
	{
        if(!FTEProxy.IsStageComplete (0))
        {
            OnClick();
        }
        
	    BGScaleEffect.Toggle ();
		Owner.AddExpandingItemsNumber ();
		
		OnShowRewardsClicked(obj);
		
		// bClaimed is set before the request goes out, so later clicks send no second claim; a
		// failed reply leaves it set.
		if (!bClaimed) {
		
			SoundHelper.PlaySFX("UI/Achievements/Claim", 1);
			
			bClaimed = true;
			UpdateTrigger (bClaimed, true);
			AchievementProxy achievementProxy = (AchievementProxy)ApplicationFacade.Instance.RetrieveProxy("achievement_proxy");
	
			achievementProxy.ClaimAchievements(ID, OnClaimResponsed);
		}
	}
	
	/// <summary>
	/// The returned VO replaces the proxy's achievementVO before the notification, so listeners
	/// read the updated data.
	/// </summary>
	private void OnClaimResponsed (AchievementVO itemClaimVO)
	{
		if (itemClaimVO.success) {
			bClaimed = true;
			UpdateTrigger (bClaimed, true);
			AchievementProxy achievementProxy = ApplicationFacade.Instance.RetrieveProxy("achievement_proxy") as AchievementProxy;
			achievementProxy.achievementVO = itemClaimVO;
			ApplicationFacade.Instance.SendNotification("module_achievement", achievementProxy.achievementVO);
			
			// Toaster
			ToasterVO toaster = new ToasterVO();
			toaster.isMask = true;
			toaster.obj = achieve;
			ApplicationFacade.Instance.SendNotification("module_toaster", toaster);
		}
	}


	
    void UpdateRewardsListRoot() {
        if (!bRewardsListExpanded) {
            RewardsListRoot.SetActive(false);
        }
    }
	
	/// <summary>
	/// Pairs with the AddExpandingItemsNumber calls; hiding a collapsed root waits until the
	/// animation ends.
	/// </summary>
	void OnExpandAnimationFinished () {
		Owner.DecreaseExpandingItemsNumber ();
        UpdateRewardsListRoot();
	}
	
	/// <summary>
	/// Snapping sets all three tweens to their end (1) or start (0) at once; animating activates
	/// the root first so the list is visible while it moves.
	/// </summary>
	void PlayAnimationEffect (bool forward, bool bJumpInstantly = false) {
		if (bJumpInstantly) {
			float val = forward ? 1 : 0;
			RewardsScaleEffect.JumpTo(val);
            BGScaleEffect.JumpTo(val);
			RewardsPosEffect.JumpTo(val);
		}
		else {
            RewardsListRoot.SetActive(true);
			RewardsScaleEffect.Play (forward);
            BGScaleEffect.Play(forward);
			RewardsPosEffect.Play(forward);
		}
	}
	
	/// <summary>
	/// A null vo returns before anything changes, leaving the previous content on screen.
	/// </summary>
	public void SetContent (AchievementItemVO vo, bool bOutOfScreen) {
		if (vo == null) {
			return;
		}
		achieve = vo;
		bHasCardReward = false;
		AddTriggerListener ();
		
		ID = vo.ID;
        imageName = vo.imageName;
		if (bOutOfScreen == false) {
	        if (string.IsNullOrEmpty(imageName)) {
	            Icon.SetAchievementIcon (ID);
	        } else {
	            Icon.SetAchievementIcon (imageName);
	        }
		}
	
		Title.text = vo.GetTitle ();
		Description.text = vo.GetDescription ();
		
        int currentCount = vo.GetCurrentStep();
        int totalCount = vo.GetTotalStep();
        // A total of zero would divide by zero below, so it becomes 100: current 7, total 0 shows
        // 7/100 and a slider at 0.07.
        if (totalCount == 0)
        {
            Debug.LogWarning("Total step is invalid: " + vo.GetTitle());
            totalCount = 100;
        }
        // Clamping makes an overshoot count as complete: current 12, total 10 shows 10/10 and,
        // when unclaimed, the claim button.
        if (currentCount > totalCount)
        {
            Debug.LogWarning("Total step is less than current step!!! " + vo.GetTitle());
            currentCount = totalCount;
        }
        ProgressLabel.text = currentCount + "/" + totalCount;
        bool isClaimed = vo.IsClaimed();
        UpdateTrigger(isClaimed, currentCount == totalCount);
        // A claimed entry always shows a full bar whatever its step counts.
        if (isClaimed) { Progress.sliderValue = 1f; }
        else { Progress.sliderValue = currentCount * 1f / totalCount; }
        	
		//Rewards
		List<GDS_CardVO> rewardCards = new List<GDS_CardVO>();
		List<RewardBaseVO> rewardItems = new List<RewardBaseVO>();
		vo.GetRewards (ref rewardCards, ref rewardItems);
		
		if (RewardsList == null) {
			RewardsList = new List<GameObject> ();
		} else {
			foreach (var oldReward in RewardsList) {
				if (oldReward != null) {
					Destroy (oldReward);
				}
			}
			RewardsList.RemoveRange (0, RewardsList.Count);
		}
		
		//Item rewards
		foreach (var item in rewardItems) {
			ItemObj itemRes = Instantiate (ItemPrefab) as ItemObj;
			item.fixData();
			AttachRewardItem(itemRes.gameObject);
			itemRes.SetContent (item);
		}
		
		//Card rewards
		foreach (var card in rewardCards) {
            Card cardRes = Instantiate(CardPrefab) as Card;
			// Count label for the card: Title's font, transform scale 20, bottom-right pivot at
			// (26, -28) and z -20, set as lb_num before the card's SetContent.
			UILabel lbres = NGUITools.AddWidget<UILabel>(cardRes.gameObject);
			lbres.font = Title.font;
			lbres.transform.localScale = new Vector3(20, 20, 1);
			lbres.pivot = UIWidget.Pivot.BottomRight;
			lbres.transform.localPosition = new Vector3(26, -28, -20);
			cardRes.lb_num = lbres;
			
			DeckItemVO cardItem = card.ToDeckItemVO();
			cardItem.count = card.count;
			
			AttachRewardItem(cardRes.gameObject);
			cardRes.SetContent (cardItem, null, false, false);
			
			bHasCardReward = true;
		}
		
		// Layout and tween registration run after both loops so every reward object is already in
		// RewardsList.
		RewardsListRoot.SetActive(true);
		ItemsAutoLayout();
		SetRewardsScaleEffect (RewardsScaleEffect);

		
		// Always expanded, whatever the claim state.
		ExpandRewardsListInstantly (true);
	}
	
	
	/// <summary>
	/// ClaimTrigger is activated first because GetComponentInChildren without includeInactive
	/// ignores inactive objects; UpdateTrigger may hide it again afterwards.
	/// </summary>
	void AddTriggerListener () {
        ClaimTrigger.SetActive(true);
		var triggerClaim = ClaimTrigger.GetComponentInChildren<UIEventListener> ();
		
		triggerClaim.onClick = OnClaimClicked;
	}
	
	/// <summary>
	/// Also stores bClaimed. The claim button shows only for a complete, unclaimed entry, and the
	/// completed mark only once it is claimed.
	/// </summary>
	void UpdateTrigger (bool bClaimed, bool bCompleted) {
		this.bClaimed = bClaimed;
		if (bClaimed) {
			ClaimTrigger.SetActive (false);
			CompletedMark.SetActive (true);
		} else {
			CompletedMark.SetActive (false);
			if (bCompleted == true) {
				ClaimTrigger.SetActive (true);
			} else {
				ClaimTrigger.SetActive (false);
			}
		}
	}
	
	/// <summary>
	/// Setting transform.parent keeps the world transform, so the prefab's local position and scale
	/// are saved and restored under the new parent, with z lowered by one.
	/// </summary>
	void AttachRewardItem (GameObject obj) {
		RewardsList.Add (obj);
		
		var tPos = obj.transform.localPosition;
		var tScale = obj.transform.localScale;
		
		obj.transform.parent = RewardsListRoot.transform;
		obj.transform.localPosition = new Vector3 (tPos.x, tPos.y, tPos.z - 1);
		obj.transform.localScale = tScale;
	}
	
	/// <summary>
	/// Places visible rewards left to right: widths 80 and 100 with RewardItemsSpace 10 give x = 0
	/// and 90; inactive objects are skipped.
	/// </summary>
	void ItemsAutoLayout () {
		float posX = 0;
		foreach (var item in RewardsList) {
			if (item.activeInHierarchy == false) {
				continue;
			}
			
			item.transform.localPosition = new Vector3 (posX, 0, 0);
			var bounds = NGUIMath.CalculateRelativeWidgetBounds (item.transform);
			var width = bounds.size.x;
			posX += width + RewardItemsSpace;
		}
	}
	
	void SetRewardsScaleEffect (UniformTweenScale scaleEffect)
	{
		foreach (var item in RewardsList) {
			scaleEffect.AddTarget (item);
		}
	}
	
	/// <summary>
	/// The tweens are not snapped here, only the flag and the root's visibility change. An expanded
	/// root is cycled off and on so that OnDisable and OnEnable run.
	/// </summary>
	void ExpandRewardsListInstantly (bool bExpand)
	{
		bRewardsListExpanded = bExpand;
		UpdateRewardsListRoot();

        if (bExpand)
        {
            RewardsListRoot.SetActive(false);
            RewardsListRoot.SetActive(true);
        }
	}
	
	/// <summary>
	/// True reloads the icon; false hands the texture back to AssetPool by a URL and version built
	/// from ID, keeping the GameObject active.
	/// </summary>
	public void SetActive(bool bActive)
	{
		if(bActive)
        {
			if (string.IsNullOrEmpty(imageName))
			{
				Icon.SetAchievementIcon(ID);
			}
			else
			{
				Icon.SetAchievementIcon(imageName);
			}
		}
		else
		{
			//release texture, but stay gameobject active
			string resName = OTA_UITexture.GetAchievementIconResName(ID);
			int resVer = GDSProxy.Instance.GetOTAResVersion(resName, "4");
			string resUrl = OTA_UITexture.GetMiscResURL(resName);
			AssetPool.Instance.Release(AssetPoolId.ACHIEVEMENT_ICON, resUrl, resVer);
		}		
	}
}
