/*
 * Shows one achievement entry whose reward list the player can expand. SetContent fills the
 * labels, clamps the step counts into a progress value and picks which button to show. It then
 * builds item and card reward objects under RewardsListRoot, lays them out in a row and registers
 * them with the reward scale tween. The three tweens (RewardsScaleEffect, BGScaleEffect,
 * RewardsPosEffect) always move together, either snapped or animated, and bRewardsListExpanded
 * records which end they are at. Each animated toggle raises a counter on the owning
 * AchievementView and OnExpandAnimationFinished lowers it, so the two calls must stay paired.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementItemView : MonoBehaviour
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
    /// <summary>
    /// Reward objects built by SetContent in creation order, items first and then cards; used for
    /// layout and as tween targets.
    /// </summary>
    List<GameObject> RewardsList;
    bool bClaimed = false;
	public bool bRewardsListExpanded = false;
	
	//References outside of this view.
	public AchievementView Owner;
	
	//Automatically computed values that might be caching.
	bool bHasCardReward = false;
	private void Start ()
	{
	}
	
	private void Update ()
	{
	}
	
	/// <summary>
	/// The flag still holds the old state when the direction is chosen, because it is flipped only
	/// after PlayAnimationEffect.
	/// </summary>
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
	/// Sends the proxy's current achievementVO as a module_achievement notification; no claim
	/// request is made here.
	/// </summary>
	private void OnClaimClicked (GameObject obj)
	{
		AchievementProxy achievementProxy = ApplicationFacade.Instance.RetrieveProxy("achievement_proxy") as AchievementProxy;
		ApplicationFacade.Instance.SendNotification("module_achievement", achievementProxy.achievementVO);
	}
	
	/// <summary>
	/// On success, marks the entry claimed (claim button hidden, completed mark shown) and re-sends
	/// module_achievement with the proxy's achievementVO; on failure nothing changes.
	/// </summary>
	private void OnClaimResponsed (BaseVO itemClaimVO)
	{
		if (itemClaimVO.success) {
			bClaimed = true;
			UpdateTrigger (bClaimed, true);
			AchievementProxy achievementProxy = ApplicationFacade.Instance.RetrieveProxy("achievement_proxy") as AchievementProxy;
			ApplicationFacade.Instance.SendNotification("module_achievement", achievementProxy.achievementVO);
		}
	}


	
    /// <summary>
    /// Only ever hides the root; showing it is left to PlayAnimationEffect, which activates it
    /// before animating.
    /// </summary>
    void UpdateRewardsListRoot() {
        if (!bRewardsListExpanded) {
            RewardsListRoot.SetActive(false);
        }
    }
	
	/// <summary>
	/// Hiding a collapsed root waits until here so the collapse animation stays visible while it
	/// plays.
	/// </summary>
	void OnExpandAnimationFinished () {
		Owner.DecreaseExpandingItemsNumber ();
        UpdateRewardsListRoot();
	}
	
	/// <summary>
	/// Snapping sets all three tweens to their end (1) or start (0) at once. Animating activates
	/// the root first, otherwise a collapsed, hidden list would expand unseen.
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
	/// With bOutOfScreen true the icon texture is not loaded; SetActive(true) loads it later from
	/// the stored ID and imageName.
	/// </summary>
	public void SetContent (AchievementItemVO vo, bool bOutOfScreen) {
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
		Tips.text = vo.GetTips ();
		
        int currentCount = vo.GetCurrentStep();
        int totalCount = vo.GetTotalStep();
        // A total of zero would divide by zero below, so it becomes 100: current 7, total 0 shows
        // 7/100 and a slider at 0.07.
        if (totalCount == 0)
        {
            Debug.LogWarning("Total step is invalid: " + vo.GetTitle());
            totalCount = 100;
        }
        // Clamping makes an overshoot count as complete: current 12, total 10 shows 10/10, and an
        // unclaimed entry gets the claim button and an expanded reward list.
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
				Destroy (oldReward);
			}
			RewardsList.RemoveRange (0, RewardsList.Count);
		}
		
		//Item rewards
		foreach (var item in rewardItems) {
			ItemObj itemRes = Instantiate (ItemPrefab) as ItemObj;
			// fixData runs before the item view's SetContent, so the view reads the adjusted data.
			item.fixData();
            AttachRewardItem(itemRes.gameObject);
			itemRes.SetContent (item);
		}
		
		//Card rewards
		foreach (var card in rewardCards) {
            Card cardRes = Instantiate(CardPrefab) as Card;
			// Each card gets its own count label: Title's font, transform scale 25, bottom-right
			// pivot at (61, -61) and z -20, set as lb_num before the card's SetContent runs.
			UILabel lbres = NGUITools.AddWidget<UILabel>(cardRes.gameObject);
			lbres.font = Title.font;
			lbres.transform.localScale = new Vector3(25, 25, 1);
			lbres.pivot = UIWidget.Pivot.BottomRight;
			lbres.transform.localPosition = new Vector3(61, -61, -20);
			cardRes.lb_num = lbres;
			
			DeckItemVO cardItem = card.ToDeckItemVO();
			// The count is copied from the card VO onto the deck item explicitly.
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

		
		// Starts expanded only when the achievement is complete and unclaimed, so the rewards
		// waiting to be claimed are visible at once.
		ExpandRewardsListInstantly (!isClaimed && currentCount == totalCount);
	}
	
	
	/// <summary>
	/// Assigning onClick replaces any earlier handler, so repeated SetContent calls don't stack
	/// listeners.
	/// </summary>
	void AddTriggerListener () {
		var triggerRewards = ShowRewardsTrigger.GetComponentInChildren<UIEventListener> ();
		var triggerClaim = ClaimTrigger.GetComponentInChildren<UIEventListener> ();
		
		triggerRewards.onClick = OnShowRewardsClicked;
		triggerClaim.onClick = OnClaimClicked;
	}
	
	/// <summary>
	/// Also stores bClaimed. Claimed: rewards button and completed mark; complete but unclaimed:
	/// claim button only; in progress: rewards button only.
	/// </summary>
	void UpdateTrigger (bool bClaimed, bool bCompleted) {
		this.bClaimed = bClaimed;
		if (bClaimed) {
			ClaimTrigger.SetActive (false);
			ShowRewardsTrigger.SetActive (true);
			CompletedMark.SetActive (true);
		} else {
			CompletedMark.SetActive (false);
			if (bCompleted == true) {
				ClaimTrigger.SetActive (true);
				ShowRewardsTrigger.SetActive (false);
			} else {
				ClaimTrigger.SetActive (false);
				ShowRewardsTrigger.SetActive (true);
			}
		}
	}
	
	/// <summary>
	/// Setting transform.parent keeps the world transform and rewrites the local values, so the
	/// prefab's local position and scale are saved and restored relative to the new parent, with z
	/// lowered by one.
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
	/// and 90. Inactive objects are skipped and keep their position.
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
	/// Snaps the tweens and the root's visibility to the given state with no animation and no
	/// change to the Owner counter. Turning an expanded root off and on makes Unity run OnDisable
	/// and then OnEnable on it and its active children.
	/// </summary>
	void ExpandRewardsListInstantly (bool bExpand)
	{
		bRewardsListExpanded = bExpand;
		PlayAnimationEffect (bExpand, true);
		UpdateRewardsListRoot();

        if (bExpand)
        {
            RewardsListRoot.SetActive(false);
            RewardsListRoot.SetActive(true);
        }
	}
	
	/// <summary>
	/// True reloads the icon. False hands the texture back to AssetPool by a URL and version built
	/// from ID, leaving the GameObject active.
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
