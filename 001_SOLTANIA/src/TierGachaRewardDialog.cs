/*
 * A modal dialog listing quest or gacha rewards, with a city-event header and icon when a grade
 * score is given and an addition header otherwise. setRewards picks the header, then shows either
 * the single-reward slot or one grid slot per reward, shifting the grid by the count. Enabling it
 * raises the screen mask and disabling lowers it; closing reports which header was shown and runs
 * the close callback once.
 */
using System;
using UnityEngine;

public class TierGachaRewardDialog : MonoBehaviour
{

	public Action closeCallback;

	public GameObject rewardContainer;
	public ExtraReward[] rewards;

	public GameObject AddtionRewardTitleRoot;
	public GameObject MultiRewardsRoot;
	public GameObject CityEventRewardTitleRoot;

	public ExtraReward SingleReward;

	public EXT_UITexture IconTex;
	public OTA_UITexture IconOTATex;

	public UILabel TitleTextForCityEvent;
	public UILabel TitleText;

	public void show (bool show = true)
	{
		gameObject.SetActive (show);
	}

	private float initGridPosX;
	private float gridWidth;

	void Awake ()
	{
		// The initial grid x and width are kept so every call offsets from the same base.
		this.initGridPosX = rewardContainer.transform.localPosition.x;
		this.gridWidth = NGUIMath.CalculateRelativeWidgetBounds (rewardContainer.transform).size.x;
	}

	void OnEnable ()
	{
		MainContainer.ShowScreenMask (true);
	}

	void OnDisable ()
	{
		MainContainer.ShowScreenMask (false);
	}

	public void setRewards (QuestRewardNewVO [] rewardsList, int gradeScore = -1, int eventItemId = -1)
	{
		if (rewardsList == null) {
			return;
		}

		foreach (ExtraReward reward in rewards) {
			reward.gameObject.SetActive (false);
		}
		// A score of 0 or less, including the default -1, gives the addition header; an icon is
		// set only when eventItemId is 0 or more.
		if (gradeScore > 0) {
			this.CityEventRewardTitleRoot.SetActive (true);
			this.AddtionRewardTitleRoot.SetActive (false);
			this.TitleTextForCityEvent.text = gradeScore + " " + DataStr.getString ("sidebar.arena.rewards");
			if (eventItemId >= 0) {
				string dummy = string.Empty;
				string be = string.Empty;
				string itemimagepath = string.Empty;
				ResourcePathConfig.ItemPathConfig (1,
				                                  eventItemId,
				                                  ref dummy,
				                                  ref be,
				                                  ref itemimagepath);
				if (ResourcePathConfig.IsOTAItem (eventItemId)) {
					if (this.IconOTATex != null) {
						this.IconOTATex.SetMiscRes (itemimagepath);
						this.IconOTATex.gameObject.SetActive (true);
					}
					if (this.IconTex != null) {
						this.IconTex.gameObject.SetActive (false);
					}
				} else {
					if (this.IconTex != null) {
						this.IconTex.setTexturePath (itemimagepath);
						this.IconTex.gameObject.SetActive (true);
					}
					if (this.IconOTATex != null) {
						this.IconOTATex.gameObject.SetActive (false);
					}
				}
			}
		} else {
			this.CityEventRewardTitleRoot.SetActive (false);
			this.AddtionRewardTitleRoot.SetActive (true);
		}

		if (rewardsList.Length == 1) {
			MultiRewardsRoot.SetActive (false);

			SingleReward.gameObject.SetActive (true);
			SingleReward.reward.SetContentCustomly (rewardsList[0], true, true);
		} else {
			MultiRewardsRoot.SetActive (true);

			SingleReward.gameObject.SetActive (false);
			// The offset is (4 - count) eighths of the grid width: with width 400, two rewards
			// move the grid 100 right, four leave it in place, and an empty list moves it 200 with
			// no slot shown. The list must not be longer than rewards.
			rewardContainer.transform.localPosition = new Vector3 (this.initGridPosX + (4 - rewardsList.Length) * (this.gridWidth / 8.0f), rewardContainer.transform.localPosition.y, rewardContainer.transform.localPosition.z);
			for (int i = 0; i < rewardsList.Length; i++) {
				rewards [i].gameObject.SetActive (true);
				rewards [i].reward.SetContentCustomly (rewardsList [i]);
			}
		}

	}

	public void onCloseClick ()
	{
		// Update Tier GACHA rewards data receiving if the event reward dialogue would close
		ApplicationFacade.Instance.SendNotification(
			"reward_dialog_closed",
			(this.CityEventRewardTitleRoot.activeInHierarchy ? 0 : 1));
		// Hiding comes after the notification because the header's activeInHierarchy is false once
		// the dialog is inactive, which would always send 1.
		show (false);
		if (closeCallback != null) {
			closeCallback ();
			// Cleared so the callback runs once per assignment.
			closeCallback = null;
		}
	}

	public void SetTitleText (string newtitlekey)
	{
		this.TitleText.text = DataStr.getString (newtitlekey);
	}
}
