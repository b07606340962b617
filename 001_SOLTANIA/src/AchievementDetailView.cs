/*
 * The detail of one achievement over the achievement screen: icon, title, description, tips,
 * progress, whether it is claimed, and its rewards (items, then cards) in rows of
 * RewardsPerRow. The close button goes to the action handler as AC_CLOSE.
 */
using System.Collections.Generic;
using UnityEngine;
using ValnoVia.Core;

/// <summary>
/// SetContent fills the panel from one AchievementItemVO and rebuilds the reward grid under
/// RewardsListRoot from copies of ItemPrefab. ReleaseItems empties that grid; SetContent calls it
/// first, and the mediator calls it before closing.
/// </summary>
public class AchievementDetailView : MonoBehaviour
{
	public const string AC_CLOSE = "close";

	public OTA_UITexture Icon;
	public UILabel Title;
	public UILabel Description;
	public UILabel Tips;
	public UILabel ProgressLabel;
	public UISlider Progress;
	public GameObject CompletedMark;
	public GameObject RewardsListRoot;
	public ItemDetail ItemPrefab;
	public GameObject CloseTrigger;
	public int RewardsPerRow = 2;
	public Vector2 RewardsSpace = new Vector2(200f, 130f);

	public IActionHandler actionHandler;

	void Awake()
	{
		UIEventListener.Get(CloseTrigger).onClick = OnCloseClicked;
	}

	public void SetContent(AchievementItemVO vo)
	{
		// A null achievement leaves whatever the panel showed before.
		if (vo == null)
		{
			return;
		}
		if (string.IsNullOrEmpty(vo.imageName))
		{
			Icon.SetAchievementIcon(vo.ID);
		}
		else
		{
			Icon.SetAchievementIcon(vo.imageName);
		}
		Title.text = vo.GetTitle();
		Description.text = vo.GetDescription();
		Tips.text = vo.GetTips();

		// The total is at least 1, so the bar never divides by zero. A claimed achievement shows
		// as full. Otherwise the current step is capped at the total: step 3 of 5 shows "3/5" and
		// 0.6.
		int total = Mathf.Max(1, vo.GetTotalStep());
		int current = vo.IsClaimed() ? total : Mathf.Min(vo.GetCurrentStep(), total);
		ProgressLabel.text = current + "/" + total;
		Progress.sliderValue = current * 1f / total;
		CompletedMark.SetActive(vo.IsClaimed());

		ReleaseItems();
		List<GDS_CardVO> cards = new List<GDS_CardVO>();
		List<RewardBaseVO> items = new List<RewardBaseVO>();
		vo.GetRewards(ref cards, ref items);
		List<object> rewards = new List<object>();
		foreach (RewardBaseVO item in items)
		{
			item.fixData();
			rewards.Add(item);
		}
		foreach (GDS_CardVO card in cards)
		{
			// Cards reach ItemDetail as DeckItemVO carrying the card's count. Items reach it as
			// RewardBaseVO.
			DeckItemVO deckItem = card.ToDeckItemVO();
			deckItem.count = card.count;
			rewards.Add(deckItem);
		}
		for (int i = 0; i < rewards.Count; i++)
		{
			ItemDetail reward = Instantiate(ItemPrefab) as ItemDetail;
			reward.transform.parent = RewardsListRoot.transform;
			reward.transform.localScale = Vector3.one;
			// Column i % RewardsPerRow, row i / RewardsPerRow, rows going down: with 2 per row and
			// spacing (200, 130), i = 3 sits at (200, -130).
			reward.transform.localPosition = new Vector3(i % RewardsPerRow * RewardsSpace.x, -(i / RewardsPerRow) * RewardsSpace.y, 0f);
			reward.SetContent(rewards[i]);
		}
	}

	public void ReleaseItems()
	{
		foreach (ItemDetail item in RewardsListRoot.GetComponentsInChildren<ItemDetail>(true))
		{
			item.Clean();
			// Destroy takes effect at the end of the frame, so the cell is detached first to leave
			// the grid at once.
			item.transform.parent = null;
			Destroy(item.gameObject);
		}
	}

	void OnCloseClicked(GameObject obj)
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction(AC_CLOSE, null, this);
		}
	}
}
