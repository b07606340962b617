/*
 * Fills a city-event details panel with the player's score and rank, the alliance score and rank,
 * the score still needed for the next reward, and a countdown. The SetContent that takes an area
 * record reads its city details and passes them to the overload that sets the score-item icons and
 * tap handlers. That overload then calls the one that writes the labels. CurrentRank and
 * NextRewardScore cache the last values shown, so the rank label and the reward widget are
 * rewritten only when those values change. Tapping the rewards trigger sends a request
 * notification, and ShowRankRewardsList, given the reply record, fills the rank-rewards dialog.
 */
using UnityEngine;
using Zoom2NET;
using ValnoVia.Core;
using PrideRo;

public class CityEventCityDetailsView : MonoBehaviour
{
	public UILabel Name;
	public UILabel Description;
	
	public UILabel CurrentCurrencyValue;
	public UILabel CurrentRankLabel;	

	public UILabel AllianceTotleValue;
	public UILabel AlliancetRankLabel;

	public UILabel NextRewardCurrencyValue;

	public UILabel CountdownLabel;
	public DownCounting CountdownObj;
	public DownCounting go_timer;
	

	public EXT_UITexture YouHaveIconTex;
	public OTA_UITexture YouHaveIconOTATex;

	public EXT_UITexture AllianceHaveIconTex;
	public OTA_UITexture AllianceHaveIconOTATex;

	public EXT_UITexture NextRewardCurrencyIconTex;
	public OTA_UITexture NextRewardCurrencyIconOTATex;
	
	public CommonReward NextReward;

	public CityEventRewardDialog CityEventRewardDialogPrefab;
	CityEventRewardDialog CityEventRankRewardsDialog;
	
	public UIEventListener TriggerOfShowRewards;
	public UIEventListener TriggerOfShowMoreDescription;

	public CommonReward ItemIconPrefab;
	CommonReward YouHaveIcon;
	CommonReward NextRewardCurrencyIcon;

	/// <summary>
	/// Last rank written to the rank label. It starts at -1 so the first SetContent always writes
	/// the label, and ShowRankRewardsList passes it to the reward dialog.
	/// </summary>
	private int CurrentRank = -1;
	/// <summary>
	/// Last next-reward target shown. A value of -1 forces the next SetContent to refresh the
	/// NextReward widget, which is why OnDisable sets it back to -1.
	/// </summary>
	private int NextRewardScore = -1;
	
	public TierGachaRewardDialog RewardDialogPrefab;
	private static TierGachaRewardDialog RewardDialog;
	
	/// <summary>
	/// Creates a new reward icon from prefab, fills it with the item itemId and parents it under
	/// root at the origin, with unit scale and the prefab's own z depth. The new instance is
	/// returned through icon. An instance the caller held before is replaced in the reference but
	/// not destroyed.
	/// </summary>
	public static void SetCurrencyIcon (GameObject root, CommonReward prefab, int itemId, ref CommonReward icon)
	{
		icon = GameObject.Instantiate(prefab) as CommonReward;
		float orgZ = icon.gameObject.transform.localPosition.z;
		string id = string.Empty;
		string largePath = string.Empty;
		string smallPath = string.Empty;
		ResourcePathConfig.ItemPathConfig((int)ETypeJson.Item, itemId, ref id, ref largePath, ref smallPath);
		icon.SetContentCustomly((int)ETypeJson.Item, itemId, 0, false, false, false, false);
		icon.gameObject.transform.parent = root.transform;
		icon.gameObject.transform.localScale = Vector3.one;
		icon.gameObject.transform.localPosition = new Vector3(0,0,orgZ);
	}
	
	/// <summary>
	/// Looks up the small icon path for itemId. A regular item is loaded into tex. An item that
	/// IsOTAItem reports goes into otaTex, which is then activated. Only one of the two textures is
	/// touched per call.
	/// </summary>
	public static void SetItemIcon (EXT_UITexture tex, OTA_UITexture otaTex, int itemId)
	{
		string id = string.Empty;
		string largePath = string.Empty;
		string smallPath = string.Empty;
		ResourcePathConfig.ItemPathConfig((int)ETypeJson.Item, itemId, ref id, ref largePath, ref smallPath);
		
		if (!ResourcePathConfig.IsOTAItem(itemId))
		{
			tex.setTexturePath(smallPath, false);
		}
		else
		{
			otaTex.SetMiscRes(smallPath, false, AssetPoolId.DEFAULT);
			otaTex.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Name and Description are optional and are written only when assigned. The first
	/// full-collection reward becomes the next reward, or null when that array is missing or empty.
	/// </summary>
	public void SetContent (AreaListVO data)
	{
		if (Name != null)
		{
			Name.text = data.extraCityDetails.name;
		}
		
		if (Description != null)
		{
			Description.text = data.extraCityDetails.des;
		}
		
		QuestRewardNewVO reward = null;
		if (data.newCollectFullRewards!=null && data.newCollectFullRewards.Length>0) reward = data.newCollectFullRewards[0];

		// Stored as the gap between the two countdown fields, e.g. hideCountdown 3600 and
		// countdown 600 give 3000.
		hideCountdown = data.extraCityDetails.hideCountdown - data.extraCityDetails.countdown;
		SetContent(data.extraCityDetails.scoreId, data.extraCityDetails.score, data.extraCityDetails.rank, data.extraCityDetails.nextRewardScore, reward,
			true, data.extraCityDetails.allianceScore, data.extraCityDetails.allianceRank);

		// The timer starts only on views that have both CountdownLabel and CountdownObj assigned.
		// hideDuration is set before SetCountdown so that OnBeat already subtracts it on its first
		// tick.
		if(CountdownLabel != null && CountdownObj != null)
		{
			hideDuration =  data.extraCityDetails.hideDuration;
			SetCountdown(data.extraCityDetails.hideCountdown);
		}
	}
	
	/// <summary>
	/// Points the player, next-reward and optional alliance icons at the score item, then writes
	/// the labels through the value-only overload. It then binds the two tap triggers by
	/// assignment, which replaces any earlier handler instead of adding another.
	/// </summary>
	public void SetContent (int scoreItemId, int crtScore, int crtRank, 
		int nextRewardScore, QuestRewardNewVO reward, bool hasName, int crtAllianceScroe, int crtAllianceRank)
	{
		SetItemIcon(YouHaveIconTex, YouHaveIconOTATex,scoreItemId);
		SetItemIcon(NextRewardCurrencyIconTex, NextRewardCurrencyIconOTATex,scoreItemId);
		if(AllianceHaveIconTex!=null && AllianceHaveIconOTATex!=null)
		{
			SetItemIcon(AllianceHaveIconTex, AllianceHaveIconOTATex,scoreItemId);
		}
		SetContent(crtScore, crtRank, nextRewardScore, reward,hasName,crtAllianceScroe,crtAllianceRank);
		
		if (TriggerOfShowRewards != null)
			TriggerOfShowRewards.onClick = ShowRankRewardsList;
		
		if (TriggerOfShowMoreDescription != null)
			TriggerOfShowMoreDescription.onClick = ShowMoreDescription;
	}
	
	/// <summary>
	/// A rank of 0 shows "-". An alliance score or rank of -1 also shows "-", on panels that have
	/// the alliance labels. The remaining score is clamped at zero, e.g. nextRewardScore 500 with
	/// crtScore 620 shows 0, not -120.
	/// </summary>
	public void SetContent (int crtScore, int crtRank, int nextRewardScore, QuestRewardNewVO reward, bool hasName, int crtAllianceScroe, 
		int crtAllianceRank)
	{
		CurrentCurrencyValue.text = "" + crtScore;
		
		if (CurrentRank != crtRank)
		{
			if (crtRank == 0)
			{
				CurrentRankLabel.text = "-";
			}
			else
			{
				CurrentRankLabel.text = "" + crtRank;
			}
			CurrentRank = crtRank;
		}
		if (AllianceTotleValue != null && crtAllianceScroe!=-1)
		{
			AllianceTotleValue.text = "" + crtAllianceScroe;
		}
		else if(AllianceTotleValue !=null)
		{
				AllianceTotleValue.text = "-";
		}
		if (AlliancetRankLabel != null&& crtAllianceRank!=-1)
		{
			AlliancetRankLabel.text = "" + crtAllianceRank;
		}
		else if(AlliancetRankLabel != null)
		{
				AlliancetRankLabel.text = "-";
		}
		// Only a new target score refreshes the reward widget. A repeated call with the same
		// target keeps the reward already shown, even if reward differs.
		if (NextRewardScore != nextRewardScore)
		{
			NextRewardScore = nextRewardScore;
			NextReward.SetContentCustomly(reward, true, hasName, true, false);
		}
		
		int remainScore = nextRewardScore - crtScore;
		if (remainScore < 0)
			remainScore = 0;
		NextRewardCurrencyValue.text = "" + remainScore;
	}
	
	/// <summary>
	/// Creates the rank-rewards dialog once, as a hidden child of this view that keeps the prefab's
	/// z. Later calls reuse that instance.
	/// </summary>
	void InitCityEventRankRewardsDialog()
	{
		if (CityEventRankRewardsDialog == null)
		{
			CityEventRankRewardsDialog = GameObject.Instantiate(CityEventRewardDialogPrefab) as CityEventRewardDialog;
			float orgZ = CityEventRankRewardsDialog.transform.localPosition.z;
			CityEventRankRewardsDialog.transform.parent = gameObject.transform;
			CityEventRankRewardsDialog.transform.localScale = Vector3.one;
			CityEventRankRewardsDialog.transform.localPosition = new Vector3(0,0,orgZ);
			CityEventRankRewardsDialog.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Tap handler: makes sure the dialog exists, then sends the get-rank-rewards-list notification
	/// with 1 as its body. It does not show anything itself.
	/// </summary>
	private void ShowRankRewardsList (GameObject obj)
	{
		InitCityEventRankRewardsDialog();
		ApplicationFacade.Instance.SendNotification ("city_event_get_rank_rewards_list", 1);
	}
	
	public void ShowRankRewardsList (CityEventRankRewardsVO vo)
	{
		// A failed reply or an empty reward list shows the time-out alert instead. Because
		// hideTimeOut is passed as true, the alert always takes its quest-side-bar branch.
		if (vo.logicCode != LogicCode.SUCCESS || vo.rewards == null || vo.rewards.Length == 0)
		{
			ShowTimeOutAlert(true, Description != null);
			return;
		}
		// Type 1 fills the dialog and shows it. Type 2 fills it without activating it, so it is
		// seen only if it is already visible. Any other type does nothing.
		if(vo.type==1)
		{
			InitCityEventRankRewardsDialog();
			CityEventRankRewardsDialog.SetCityEventRewardData(vo);
			CityEventRankRewardsDialog.ShowRankRewards(vo.rewards, CurrentRank,1);
			CityEventRankRewardsDialog.gameObject.SetActive(true);
		}
		else if(vo.type==2)
		{
			InitCityEventRankRewardsDialog();
			CityEventRankRewardsDialog.SetCityEventRewardData(vo);
			CityEventRankRewardsDialog.ShowRankRewards(vo.rewards, CurrentRank,1);
		}
		
	}
	
	/// <summary>
	/// A failed or reward-less result shows the time-out alert. A successful result returns without
	/// doing anything.
	/// </summary>
	public void ShowCityEventResultVO (CityEventResultVO vo)
	{
		if (vo.logicCode != LogicCode.SUCCESS || vo.cityEventRewards == null)
		{
			ShowTimeOutAlert(true, Description != null);
			return;
		}
	}
	
	private void ShowMoreDescription (GameObject obj)
	{
		return;
	}
	
	/// <summary>
	/// Resetting the cache makes the reward widget refresh the next time the view is filled after
	/// being re-enabled.
	/// </summary>
	public void OnDisable ()
	{
		NextRewardScore = -1;
	}
	
	/// <summary>
	/// Builds a one-button confirmation with the time-out text and sends it for display. With
	/// hideTimeOut, confirming opens the quest module through the side bar. Otherwise, inside a map
	/// area the dialog has no callback, and elsewhere confirming sends module_quest_area.
	/// </summary>
	public static void ShowTimeOutAlert (bool hideTimeOut, bool bIsInMapArea)
	{
			ConfirmationVO confirmationVO = null;
		
			if (hideTimeOut)
			{
				confirmationVO = new ConfirmationVO ( DataStr.getString("common.cityevent.timeout"), 
            	string.Empty, 1,
            	delegate(bool yes) 
            	{ 
                    if (yes) 
                    {
						ApplicationFacade.Instance.SendNotification("sideBarClick", "module_quest");
                    }
                    return;
            	},
           		true
       			);
			}
			else if(bIsInMapArea)
			{
				confirmationVO = new ConfirmationVO ( DataStr.getString("common.cityevent.timeout"), string.Empty, 1, null, true );
			}
			else
			{
				confirmationVO = new ConfirmationVO ( DataStr.getString("common.cityevent.timeout"), 
            	string.Empty, 1,
            	delegate(bool yes) 
            	{
                    if (yes) 
                    {
						ApplicationFacade.Instance.SendNotification("module_quest_area");
                    }
                    return;
            	},
           		true
       			);
			}
        	ApplicationFacade.Instance.SendNotification("showConfirmation", confirmationVO);
	}
	int hideCountdown = 0;
	public UILabel countdown;
	/// <summary>
	/// Seconds at the end of the timer during which the label shows zero. OnBeat subtracts it from
	/// the timer's remaining time.
	/// </summary>
	int hideDuration;
	/// <summary>
	/// Shows the countdown label and the timer, starts the timer at timeLeft seconds and subscribes
	/// OnBeat. Removing the handler first keeps repeated calls from subscribing it twice.
	/// </summary>
	void SetCountdown(int timeLeft)
	{
				UnityEngine.Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx timeLeft = "+timeLeft+"\n");
		countdown.gameObject.SetActive(true);
		go_timer.gameObject.SetActive(true);
		go_timer.timeSecs = timeLeft;
		go_timer.updateHandler -= OnBeat;
		go_timer.updateHandler += OnBeat;
	}
	/// <summary>
	/// On each timer update, shows the time left minus hideDuration, e.g. 4000 seconds left with
	/// hideDuration 3600 shows 400 seconds. Once the timer is within hideDuration it shows zero,
	/// and at 0 or below the label is left unchanged.
	/// </summary>
	void OnBeat(object sender, SimpleEventArgs args)
	{
		int timeSecs  = go_timer.timeSecs;
		if(timeSecs<=0)
		{
			return;
		}
		if(timeSecs <= hideDuration)
		{
			countdown.text = Utils.FormatDowncount(0, true);
		}
		else
		{
			string str = Utils.FormatDowncount(timeSecs - hideDuration, true);
			Utils.SetLabel(countdown, str);
		}
			
	}
}
