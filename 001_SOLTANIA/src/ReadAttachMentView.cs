/*
 * One attachment: its title, time left and rewards, with claim and close buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ReadAttachMentView : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel lifeTimeLabel;
	public CommonReward rewardPrefab;
	public UIGrid rewardGrid;
	public GameObject claimButton;
	public GameObject closeButton;

	public event Action claimHandler;
	public event Action closeHandler;

	/// <summary>
	/// The reward objects built by the last SetContent call, kept so that the next call can destroy
	/// them before it builds new ones.
	/// </summary>
	private List<CommonReward> rewards = new List<CommonReward>();

	void Awake()
	{
		UIEventListener.Get(claimButton).onClick = OnClaim;
		UIEventListener.Get(closeButton).onClick = OnClose;
	}

	public void SetContent(AttachmentData data, bool canClaim)
	{
		titleLabel.text = data.Title;
		lifeTimeLabel.text = data.LifeTime.ToString();
		foreach (CommonReward reward in rewards)
		{
			// DestroyImmediate removes each old reward at once rather than at the end of the
			// frame, so rewardGrid.Reposition below lays out only the new children.
			DestroyImmediate(reward.gameObject);
		}
		rewards.Clear();
		if (data.Rewards != null)
		{
			foreach (QuestRewardNewVO vo in data.Rewards)
			{
				CommonReward reward = Instantiate(rewardPrefab) as CommonReward;
				reward.transform.parent = rewardGrid.transform;
				reward.transform.localPosition = Vector3.zero;
				reward.transform.localScale = Vector3.one;
				// Names follow list order, so three rewards become reward0, reward1 and reward2.
				reward.gameObject.name = "reward" + rewards.Count;
				reward.SetContentCustomly(vo, true, true);
				rewards.Add(reward);
			}
		}
		rewardGrid.Reposition();
		// The claim button is hidden when canClaim is false; the close button stays as it is.
		claimButton.SetActive(canClaim);
	}

	void OnClaim(GameObject go)
	{
		// With no subscriber, a click does nothing.
		if (claimHandler != null)
		{
			claimHandler();
		}
	}

	void OnClose(GameObject go)
	{
		if (closeHandler != null)
		{
			closeHandler();
		}
	}
}
