/*
 * Mediates the friend rewards screen and its two pages: the code input page (enter a friend's
 * code, see what it brings) and the invite page (the player's own code and the invite reward
 * tiers). module_friend_rewards opens the page shown last (input at first), module_friend_rewards
 * _input and _invite open their page; each asks FriendRewardsProxy for the invite info and the
 * reply fills the screen. Collecting a tier, confirming a code and sharing go to the proxy; a
 * collected tier or a confirmed code shows its rewards.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class FriendRewardsMediator : GameModuleMediator
{
	public new const string NAME = "FriendRewardsMediator";

	/// <summary>
	/// Rewards of a confirmed code shown on the input page.
	/// </summary>
	public const int inputRewardMax = 5;

	private FriendRewardsVO rewardsVO;

	public FriendRewardsMediator(FriendRewardsView view) : base(NAME, view)
	{
		view.actionHandler = this;
		view.listItemClickHandler = OnCollectItemClick;
		view.cardClickHandler = OnRewardCardClick;
	}

	public FriendRewardsView innerView
	{
		get { return ViewComponent as FriendRewardsView; }
	}

	private FriendRewardsProxy proxy
	{
		get { return Facade.RetrieveProxy(FriendRewardsProxy.NAME) as FriendRewardsProxy; }
	}

	public override string GetModuleName()
	{
		return "module_friend_rewards";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_friend_rewards");
		list.Add("module_friend_rewards_input");
		list.Add("module_friend_rewards_invite");
		list.Add("notification_friend_rewards_infos");
		list.Add("notification_friend_rewards_collect_ok");
		list.Add("notification_friend_rewards_confirm_ok");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_friend_rewards":
				proxy.GetFriendRewardsInfo();
				break;
			case "module_friend_rewards_input":
				proxy.GetFriendRewardsInfo(false);
				break;
			case "module_friend_rewards_invite":
				proxy.GetFriendRewardsInfo(true);
				break;
			case "notification_friend_rewards_infos":
				ShowInfo(notification.Body as FriendRewardsVO);
				break;
			case "notification_friend_rewards_collect_ok":
				OnCollected(notification.Body as FriendRewardsCollectResultVO);
				break;
			case "notification_friend_rewards_confirm_ok":
				FriendRewardsConfirmResultVO confirm = notification.Body as FriendRewardsConfirmResultVO;
				if (confirm != null && confirm.success && rewardsVO != null)
				{
					rewardsVO.inputState = 1;
					innerView.SetInputState(true);
					innerView.showExtraRewards(rewardsVO.invitedRewards);
				}
				break;
		}
	}

	/// <summary>
	/// The invite list scrolls back to its top only when the screen or the page is new.
	/// </summary>
	void ShowInfo(FriendRewardsVO vo)
	{
		if (vo == null || !vo.success)
		{
			return;
		}
		vo.bResetDragPanel = !isActive || rewardsVO == null || rewardsVO.bShowInvite != vo.bShowInvite;
		rewardsVO = vo;
		if (!isActive)
		{
			needRefresh = false;
			Push(false, true);
		}
		innerView.SetContent(vo);
	}

	void OnCollected(FriendRewardsCollectResultVO result)
	{
		if (result == null || !result.success || rewardsVO == null || rewardsVO.collectItems == null)
		{
			return;
		}
		for (int i = 0; i < rewardsVO.collectItems.Length; i++)
		{
			if (rewardsVO.collectItems[i].collectId == result.collectId)
			{
				innerView.SetCollectButtonState(i);
				innerView.showExtraRewards(rewardsVO.collectItems[i].reward);
				break;
			}
		}
	}

	/// <summary>
	/// Coming back (e.g. from the rules screen) brings back the side bar of the page shown.
	/// </summary>
	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground("Bg/bg_deck");
		if (rewardsVO != null)
		{
			SendNotification("showSideToolBar", rewardsVO.bShowInvite ? "friend_rewards_invite" : "friend_rewards_input");
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case FriendRewardsView.FR_CONFIRM:
				string code = data as string;
				if (!string.IsNullOrEmpty(code))
				{
					proxy.DoConfirmInviterFriendCode(code);
				}
				break;
			case FriendRewardsView.FR_FACEBOOK:
				if (rewardsVO != null && !string.IsNullOrEmpty(rewardsVO.shareUrl))
				{
					Application.OpenURL(rewardsVO.shareUrl);
				}
				proxy.SendFacebookShareBi();
				break;
			case FriendRewardsView.FR_INTRODUCE:
				SendNotification("module_friend_rewards_introduce");
				break;
		}
	}

	void OnCollectItemClick(FriendRewardsCollectItemVO item)
	{
		if (item.state == FriendRewardsCollectItemView.STATE_COLLECTABLE)
		{
			proxy.CollectRewards(item.collectId);
		}
	}

	void OnRewardCardClick(DeckItemVO card)
	{
		if (card != null)
		{
			SendNotification("showCardBrowser", card);
		}
	}
}
