/*
 * One invite reward tier on the friend rewards page: how many invited friends have to reach the
 * level limit, its rewards in a row under rewardsRoot (cards, then items), and a collect button
 * while the tier is reached but not collected (state 1). A collected tier (state 2) shows its mark
 * instead. Clicks on the collect button and on reward cards go to the handlers.
 */
using UnityEngine;

public class FriendRewardsCollectItemView : MonoBehaviour
{
	public delegate void OnCollectItemClick(FriendRewardsCollectItemVO item);
	public delegate void OnRewardCardClick(DeckItemVO card);

	public const int STATE_LOCKED = 0;
	public const int STATE_COLLECTABLE = 1;
	public const int STATE_COLLECTED = 2;

	public event OnCollectItemClick clickCollectItemHandler;
	public event OnRewardCardClick clickRewardCardHandler;

	public UILabel descLabel;
	public GameObject rewardsRoot;
	public float rewardSpace = 100f;
	public Card cardPrefab;
	public ItemObj itemPrefab;
	public GameObject collectButton;
	public GameObject collectedMark;

	private FriendRewardsCollectItemVO data;

	void Awake()
	{
		UIEventListener.Get(collectButton).onClick = OnCollectClick;
	}

	/// <summary>
	/// Adds the rewards to rewardsRoot; the caller empties it first.
	/// </summary>
	public void SetContent(FriendRewardsCollectItemVO vo, int levelLimit)
	{
		data = vo;
		gameObject.SetActive(true);
		descLabel.text = DataStr.getString("friendcode.invite.collect", vo.count, levelLimit);
		UpdateState();
		if (vo.reward == null)
		{
			return;
		}
		int n = 0;
		foreach (QuestRewardNewVO reward in vo.reward)
		{
			if (reward == null)
			{
				continue;
			}
			Transform t;
			if (reward.card != null)
			{
				reward.card.count = reward.count;
				Card card = Instantiate(cardPrefab) as Card;
				card.SetContent(reward.card, null, false, false);
				card.clickHandler += OnCardClick;
				t = card.transform;
			}
			else if (reward.extra != null)
			{
				reward.extra.fixData();
				reward.extra.count = reward.count;
				ItemObj item = Instantiate(itemPrefab) as ItemObj;
				item.SetContent(reward.extra);
				t = item.transform;
			}
			else
			{
				continue;
			}
			t.parent = rewardsRoot.transform;
			t.localScale = Vector3.one;
			t.localPosition = new Vector3(n++ * rewardSpace, 0f, 0f);
		}
	}

	/// <summary>
	/// The tier was collected.
	/// </summary>
	public void SetCollectButtonState()
	{
		data.state = STATE_COLLECTED;
		UpdateState();
	}

	void UpdateState()
	{
		collectButton.SetActive(data.state == STATE_COLLECTABLE);
		collectedMark.SetActive(data.state == STATE_COLLECTED);
	}

	void OnCollectClick(GameObject obj)
	{
		if (clickCollectItemHandler != null && data != null)
		{
			clickCollectItemHandler(data);
		}
	}

	void OnCardClick(object sender, SimpleEventArgs args)
	{
		if (clickRewardCardHandler != null)
		{
			clickRewardCardHandler(args.data as DeckItemVO);
		}
	}
}
