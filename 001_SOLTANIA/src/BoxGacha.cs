/*
 * Builds the box-gacha screen. BoxGachaDialog creates its card page, top status bar and
 * final-reward popup once in Awake. SetContent then fills the page with the final deck and shows
 * or hides the summon button. Pressing summon pops the module stack and asks GachaProxy to draw
 * from the box. BoxGachaFinalRewardDialog lists the box's final rewards as CommonReward items and
 * keeps the screen mask on while it is active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrideRo;

/// <summary>
/// Card page for the box deck with horizontal dragging turned off.
/// </summary>
public class BoxGachaCardPage : UICardPage
{
	public BoxGachaCardPage()
	{
		SetCanDragX(false);
	}

	/// <summary>
	/// Wired as the page's click handler in BoxGachaDialog.Awake. Each click returns a result
	/// carrying the GALLARY id rather than acting on the card itself.
	/// </summary>
	public PageEventHandlerResult OnCardClicked(UICardPageItem card)
	{
		return new PageEventHandlerResult() { errorId = PageEventHandlerResultId.GALLARY };
	}
}

public class BoxGachaDialog : MonoBehaviour
{
	public BoxGachaCardPage boxGachaCardPagePrefab;
	private BoxGachaCardPage boxGachaCardPage;

	public GameObject btnReward;
	public GachaSummonButton btnSummon;

	public Transform cardPageTransform;

	public UILabel allCollectLabel;
	public UILabel leftCardLabel;

	public TopStatusBar TopBarPrefab;
	private TopStatusBar TopBar = null;

	private BoxGachaFinalRewardDialog finalReward;
	public BoxGachaFinalRewardDialog finalRewardPrefab;

	private BoxGachaRewardVO rewardVO;

	/// <summary>
	/// Every creation step checks for an existing instance first, so the children are made once per
	/// dialog even if Awake logic runs again.
	/// </summary>
	private void Awake()
	{
		if (boxGachaCardPage == null && boxGachaCardPagePrefab != null)
		{
			boxGachaCardPage = PrideRo.Utils.AddChild<BoxGachaCardPage>(this.cardPageTransform, boxGachaCardPagePrefab);
			boxGachaCardPage.clickHandler = boxGachaCardPage.OnCardClicked;
		}

		if (TopBarPrefab != null && TopBar == null)
		{
			TopBar = PrideRo.Utils.AddChild<TopStatusBar>(this.transform, this.TopBarPrefab);
			// The top bar starts fully hidden. OnEnable then configures only the card-count entry.
			TopBar.HideAll();
		}

		if (finalReward == null && finalRewardPrefab != null)
		{
			// The popup is parented under this dialog with unit scale and left inactive until the
			// reward button opens it.
			finalReward = MonoBehaviour.Instantiate(finalRewardPrefab) as BoxGachaFinalRewardDialog;
			finalReward.transform.parent = this.transform;
			finalReward.transform.localScale = Vector3.one;
			finalReward.gameObject.SetActive(false);
		}

		UIEventListener.Get(btnReward).onClick = OnShowFinalReward;
	}

	/// <summary>
	/// Registers the home trigger as the escape response. OnDisable unregisters the same object, so
	/// the two must stay paired.
	/// </summary>
	private void OnEnable()
	{
		if (TopBar != null)
		{
			EscapeResponseManager.RegisterResponse(TopBar.GoHomeTrigger.gameObject, "OnClick", 0, 0);
			TopBar.SetStatusValue(EStatusComponentID.ESC_CardNum, null);
			TopBar.SetClickResponse(EStatusComponentID.ESC_CardNum, OnClickTopCardNum);
		}
	}

	private void OnDisable()
	{
		if (TopBar != null)
		{
			EscapeResponseManager.UnRegisterResponse(TopBar.GoHomeTrigger.gameObject);
		}
	}

	/// <summary>
	/// Shows a one-button confirmation with the localized card text when the top bar's card count
	/// is clicked.
	/// </summary>
	private void OnClickTopCardNum(EStatusComponentID id)
	{
		string infoStr = string.Empty;
		int buttonSum = 1;

		infoStr = DataStr.getString("chrome.card.confirmation");

		ConfirmationVO confirmation = new ConfirmationVO(infoStr, string.Empty, buttonSum);
		ApplicationFacade.Instance.SendNotification("showConfirmation", confirmation);
	}

	/// <summary>
	/// Uses rewardVO from the last SetContent call, so SetContent must run before the reward button
	/// is pressed.
	/// </summary>
	private void OnShowFinalReward(GameObject go)
	{
		if (this.finalReward != null)
		{
			finalReward.gameObject.SetActive(true);
			finalReward.SetContent(rewardVO.gachaItem.finalReward);
		}
	}

	/// <summary>
	/// Keeps the VO for the final-reward popup and rebuilds the whole card list on each call.
	/// </summary>
	public void SetContent(BoxGachaRewardVO vo)
	{
		rewardVO = vo;
		List<UICardPageItemVO> cards = new List<UICardPageItemVO>();

		foreach (DeckItemVO deck in vo.finalDeck)
		{
			UICardPageItemVO cardVO = new UICardPageItemVO(deck);
			cards.Add(cardVO);

			// A deck entry counts as marked only when collected is exactly 1.
			cardVO.isMarked = deck.collected == 1;
		}

		boxGachaCardPage.SetPageContents(cards);

		btnSummon.SetContent(vo.gachaItem);
		btnSummon.clickHandler = OnDoGacha;
		// The summon button and the all-collected label are toggled in opposite directions, so
		// exactly one of them shows. For example, canDoGacha false hides summon and shows the
		// label.
		btnSummon.gameObject.SetActive(vo.gachaItem.canDoGacha);

		allCollectLabel.gameObject.SetActive(!vo.gachaItem.canDoGacha);
		leftCardLabel.text = DataStr.getString("boxgacha.cardsremaining", vo.gachaItem.leftCardCount);
	}

	/// <summary>
	/// Pops the module stack before starting the box draw.
	/// </summary>
	void OnDoGacha(GachaItemVO vo)
	{
		GachaProxy gachaPro = ApplicationFacade.Instance.RetrieveProxy("GachaProxy") as GachaProxy;
		ApplicationFacade.Instance.SendNotification("popModuleStack", true);
		gachaPro.DoBoxGacha(vo.gachaId);
	}

	public void onCloseClick()
	{
		gameObject.SetActive(false);
	}
}

public class BoxGachaFinalRewardDialog : MonoBehaviour
{
	public UITable ItemsRoot;
	public CommonReward ItemPrefab;
	public DUILocalize title;

	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		// Reasserts the screen mask every frame while active. OnDisable turns it off.
		MainContainer.ShowScreenMask(true, false);
	}

	void OnEnable()
	{
		MainContainer.ShowScreenMask(true, false);
	}

	void OnDisable()
	{
		MainContainer.ShowScreenMask(false, false);
	}

	/// <summary>
	/// Old items are cleared before the null check, so a null array leaves the table empty. The
	/// title changes only when a key is given, otherwise the previous title stays.
	/// </summary>
	public void SetContent(QuestRewardNewVO[] itemsVO, string titleStrKey = null)
	{
		ClearItems();
		if (itemsVO == null)
			return;

		if (titleStrKey != null)
		{
			title.SetKey(titleStrKey);
		}

		//Loop through the rewards and append an item for each
		for (int i = 0; i < itemsVO.Length; i++)
		{
			if (itemsVO != null)
			{
				QuestRewardNewVO itemVO = itemsVO[i];
				AddItem(itemVO);
			}
			else
			{
				AddItem(null);
			}
		}

		// Asks the table to lay out the newly added children.
		ItemsRoot.repositionNow = true;
	}

	public void OnClose()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Destroy takes effect only at the end of the frame, so each child is unparented first to take
	/// it out of the table before new items are added.
	/// </summary>
	private void ClearItems()
	{
		List<Transform> cardList = ItemsRoot.children;
		foreach (Transform card in cardList)
		{
			card.parent = null;
			UnityEngine.Object.Destroy(card.gameObject);
		}
	}

	public void AddItem(QuestRewardNewVO itemVO)
	{
		CommonReward Reward = MonoBehaviour.Instantiate(ItemPrefab) as CommonReward;
		Reward.gameObject.transform.parent = ItemsRoot.transform;
		Reward.gameObject.transform.localScale = Vector3.one;
		Reward.gameObject.transform.localPosition = new Vector3(0, 0, -1);
		// The second argument is true only for a non-null reward.
		Reward.SetContentCustomly(itemVO, itemVO != null, true, true);

		if (itemVO != null)
		{
			// The red alert is turned on only for a SubscriptionBox extra whose param1 is 1. Any
			// other non-null reward gets it turned off, and a null reward leaves it untouched.
			if (itemVO.extra != null && itemVO.extra.specialType == SpecialItemType.SubscriptionBox && itemVO.extra.param1 == 1)
			{
				Reward.gameObject.GetComponent<SubscriptionRewardNotifier>().setRedAlert(true);
			}
			else
			{
				Reward.gameObject.GetComponent<SubscriptionRewardNotifier>().setRedAlert(false);
			}
		}
	}
}
