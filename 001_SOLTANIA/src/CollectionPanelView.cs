/*
 * The card collections, one a page (prev and next buttons). A page shows the collection's name,
 * description, time left for a timed one, its reward card and its targets: items the player has to
 * own (own/count) and cards the player hands in, one copy each. A card target shows its "+" while
 * an unlocked copy outside the deck is owned; clicking the target picks that copy, clicking again
 * puts it back. Claim sends the picked cards to DeckProxy.ClaimCollection; it shows once every
 * target is met and the collection is not finished.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideRo;

public class CollectionPanelView : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel descLabel;
	public UILabel timeLabel;
	public UILabel pageLabel;
	public Card rewardCard;
	public GameObject targetRoot;
	public CollectionItemObj targetPrefab;
	public float targetSpace = 90f;
	public GameObject claimButton;
	public GameObject finishedMark;
	public GameObject prevButton;
	public GameObject nextButton;

	private CollectionVO[] collections = new CollectionVO[0];
	private int page;
	private List<CollectionItemObj> targets = new List<CollectionItemObj>();

	void Awake()
	{
		UIEventListener.Get(claimButton).onClick = OnClaimClick;
		UIEventListener.Get(prevButton).onClick = delegate { ShowPage(page - 1); };
		UIEventListener.Get(nextButton).onClick = delegate { ShowPage(page + 1); };
	}

	/// <summary>
	/// firstShow goes back to the first collection; otherwise the page shown stays.
	/// </summary>
	public void SetContent(CollectionListVO vo, bool firstShow)
	{
		collections = vo != null && vo.collectionlist != null ? vo.collectionlist : new CollectionVO[0];
		ShowPage(firstShow ? 0 : page);
	}

	void ShowPage(int index)
	{
		page = Mathf.Clamp(index, 0, Mathf.Max(0, collections.Length - 1));
		Utils.clearAllChild(targetRoot.transform);
		targets.Clear();
		prevButton.SetActive(page > 0);
		nextButton.SetActive(page < collections.Length - 1);
		pageLabel.text = collections.Length == 0 ? string.Empty : (page + 1) + "/" + collections.Length;
		if (collections.Length == 0)
		{
			nameLabel.text = DataStr.getString("collection.empty");
			descLabel.text = string.Empty;
			timeLabel.gameObject.SetActive(false);
			rewardCard.gameObject.SetActive(false);
			claimButton.SetActive(false);
			finishedMark.SetActive(false);
			return;
		}

		CollectionVO collection = collections[page];
		Utils.SetLabel(nameLabel, collection.name);
		Utils.SetLabel(descLabel, collection.description);
		timeLabel.gameObject.SetActive(collection.type == CollectionVO.CollectionType.Temp);
		timeLabel.text = Utils.FormatDowncount(collection.lefttime, true);
		rewardCard.gameObject.SetActive(collection.reward != null);
		if (collection.reward != null)
		{
			rewardCard.SetContent(collection.reward, null, false, false);
		}
		if (collection.targetList != null)
		{
			for (int i = 0; i < collection.targetList.Length; i++)
			{
				CollectionItemObj target = Instantiate(targetPrefab) as CollectionItemObj;
				target.transform.parent = targetRoot.transform;
				target.transform.localScale = Vector3.one;
				target.transform.localPosition = new Vector3(i * targetSpace, 0f, 0f);
				target.SetContent(collection.targetList[i]);
				target.selectedGid = 0;
				target.onClickSelectButton = OnTargetClick;
				targets.Add(target);
			}
		}
		UpdateState();
	}

	static bool IsCard(CollectionItemObj target)
	{
		return target.vo.type == RewardBaseVO.TYPE_CARD;
	}

	/// <summary>
	/// An unlocked copy of the target's card, outside the deck and not picked by another target.
	/// </summary>
	DeckItemVO FindFreeCopy(CollectionItemObj target)
	{
		DeckProxy deckProxy = ApplicationFacade.Instance.RetrieveProxy(DeckProxy.NAME) as DeckProxy;
		foreach (DeckItemVO card in deckProxy.GetCardInList())
		{
			if (card.id != target.itemId || card.IsLocked)
			{
				continue;
			}
			bool picked = false;
			foreach (CollectionItemObj other in targets)
			{
				picked |= other.selectedGid == card.gid;
			}
			if (!picked)
			{
				return card;
			}
		}
		return null;
	}

	void OnTargetClick(CollectionItemObj target)
	{
		if (!IsCard(target) || collections[page].finished)
		{
			return;
		}
		if (target.selectedGid != 0)
		{
			target.selectedGid = 0;
		}
		else
		{
			DeckItemVO copy = FindFreeCopy(target);
			target.selectedGid = copy != null ? copy.gid : 0;
		}
		UpdateState();
	}

	void UpdateState()
	{
		bool met = true;
		foreach (CollectionItemObj target in targets)
		{
			if (IsCard(target))
			{
				bool picked = target.selectedGid != 0;
				target.HasCard(picked, !picked && FindFreeCopy(target) != null);
				met &= picked;
			}
			else
			{
				met &= target.vo.own >= target.vo.count;
			}
		}
		bool finished = collections[page].finished;
		finishedMark.SetActive(finished);
		claimButton.SetActive(!finished && met);
	}

	void OnClaimClick(GameObject obj)
	{
		CollectionVO collection = collections[page];
		CollectionClaimVO claim = new CollectionClaimVO();
		claim.collectionId = collection.id;
		claim.reward = collection.reward;
		foreach (CollectionItemObj target in targets)
		{
			if (IsCard(target))
			{
				claim.card.Add(target.selectedGid);
			}
		}
		claimButton.SetActive(false);
		DeckProxy deckProxy = ApplicationFacade.Instance.RetrieveProxy(DeckProxy.NAME) as DeckProxy;
		deckProxy.ClaimCollection(claim);
	}
}
