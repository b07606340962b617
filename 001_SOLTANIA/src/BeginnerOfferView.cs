/*
 * The beginner offer: a gem pack sold once, for a limited time. setContent lists what it brings:
 * gems, gold, friend points and EXP as lines of text, the gem bonus (gemsFactor), and cards and
 * items as icons in a row. The mediator runs the countdown in cdTimeLabel. DoEnable loads the
 * offer's downloaded art ("beginner_offer_" + otaFlag), DoDisable hands it back. Buy and close go
 * to the action handler as AC_BUY and AC_CLOSE.
 */
using UnityEngine;
using ValnoVia.Core;
using PrideRo;

public class BeginnerOfferView : MonoBehaviour
{
	public const string AC_BUY = "ac_buy";
	public const string AC_CLOSE = "ac_close";

	public IActionHandler actionHandler;

	public CountDownLabel cdTimeLabel;
	public OTA_UITexture offerArt;
	public UILabel l_rewards;
	public UILabel l_gemsFactor;
	public GameObject rewardRoot;
	public CommonReward rewardPrefab;
	public float rewardSpace = 80f;
	public GameObject buyButton;
	public GameObject closeButton;

	void Awake()
	{
		UIEventListener.Get(buyButton).onClick = OnBuyClick;
		UIEventListener.Get(closeButton).onClick = OnCloseClick;
	}

	public void DoEnable(string otaFlag)
	{
		offerArt.SetMiscRes("beginner_offer_" + otaFlag, true);
	}

	public void DoDisable()
	{
		offerArt.Release();
	}

	public void setContent(BeginnerOfferVO vo)
	{
		Utils.clearAllChild(rewardRoot.transform);
		Utils.SetLabel(l_gemsFactor, vo.gemsFactor);
		l_gemsFactor.gameObject.SetActive(!string.IsNullOrEmpty(vo.gemsFactor));
		BeginnerReward reward = vo.reward_new;
		if (reward == null)
		{
			l_rewards.text = string.Empty;
			return;
		}
		string text = RewardLine(6, reward.gems) + RewardLine(4, reward.gold) + RewardLine(5, reward.friendPoint) + RewardLine(3, reward.EXP);
		l_rewards.text = text.TrimEnd('\n');

		int n = 0;
		int total = (reward.card != null ? reward.card.Length : 0) + (reward.item != null ? reward.item.Length : 0);
		if (reward.card != null)
		{
			foreach (DeckItemVO card in reward.card)
			{
				QuestRewardNewVO icon = new QuestRewardNewVO();
				icon.card = card;
				icon.count = card.count;
				AddIcon(icon, n++, total);
			}
		}
		if (reward.item != null)
		{
			foreach (offerItem item in reward.item)
			{
				QuestRewardNewVO icon = new QuestRewardNewVO();
				icon.extra = new RewardItemVO();
				icon.extra.type = RewardBaseVO.TYPE_ITEM;
				icon.extra.subtype = item.itemId;
				icon.SetCount(item.count);
				AddIcon(icon, n++, total);
			}
		}
	}

	/// <summary>
	/// "Name x count" of a virtual item (vitem type 3), or nothing for a zero count.
	/// </summary>
	static string RewardLine(int vitem, int count)
	{
		if (count <= 0)
		{
			return string.Empty;
		}
		return DataStr.getString("vitem.name_3.sub_" + vitem) + " x " + count + "\n";
	}

	/// <summary>
	/// Icons are centred on rewardRoot: three icons 80 apart sit at -80, 0 and 80.
	/// </summary>
	void AddIcon(QuestRewardNewVO data, int index, int total)
	{
		CommonReward icon = Instantiate(rewardPrefab) as CommonReward;
		icon.transform.parent = rewardRoot.transform;
		icon.transform.localScale = Vector3.one;
		icon.transform.localPosition = new Vector3((index - (total - 1) / 2f) * rewardSpace, 0f, 0f);
		icon.SetContent(data);
	}

	void OnBuyClick(GameObject obj)
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction(AC_BUY, null, this);
		}
	}

	void OnCloseClick(GameObject obj)
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction(AC_CLOSE, null, this);
		}
	}
}
