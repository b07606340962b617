/*
 * A Unity component that runs a card gallery screen: it creates a card picker page, two card
 * preview widgets and a top status bar, then hooks the picker's selection and filter callbacks
 * back into itself. SetContent turns the given deck items into page items and loads them into the
 * picker. Selecting a card updates the preview, the lock mask and the name label. Clicking the
 * preview or the max-out button sends a notification to open the card browser. The status bar
 * shows unlocked against total card counts, and most members go through the picker, so Init must
 * run before them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GalleryView : MonoBehaviour {
	public UICardPage CardPickerPrefab;
	public UICardPage picker;
	private CardMultiLayer multiCard;
	public CardMultiLayer cardLayerPrefab;
    private CardSimple simpleCard;
    public CardSimple simpleCardPrefab;
    private DeckStatus deckStatus;
    public UILabel lb_costGold;
	private DeckItemVO hero;
    public GameObject cardFrame;
    public GameObject maskFrame;
    public GameObject maxoutButton;

    public TopStatusBar TopBarPrefab;
    private TopStatusBar TopBar;
    private BoxCollider DetectionBox;
    private bool bBackForAndroid;
    public UILabel CardNameLabel;
    private GalleryCardsVO cardsVO;

    void Awake()
    {
        Init();
    }

	private void Init ()
	{
        // Looks for a child named "__CARD_PAGE_PARENT" to hold the picker, and falls back to this
        // object's own transform when there is no such child.
        Transform gallaryCardPageParent = gameObject.transform.FindChild("__CARD_PAGE_PARENT");
        if (gallaryCardPageParent == null)
        {
            gallaryCardPageParent = gameObject.transform;
        }
		// Each prefab is instantiated only while its instance field is still empty, so a second
		// Init call from Start or SetContent does not create duplicates.
		if (CardPickerPrefab != null && picker == null) {
			picker = Instantiate (CardPickerPrefab) as UICardPage;
            picker.isShowMarkButton = true;
			picker.transform.parent = gallaryCardPageParent;
			picker.transform.localScale = new Vector3 (1f, 1f,1f);
            picker.transform.localPosition = new Vector3(0f, 0f, 0f);
            
			picker.SetCanDragX(false);
            picker.gameObject.GetComponent<ScreenAdapter>().enabled = true;
		}
		if (cardLayerPrefab != null && multiCard == null) {
			multiCard = Instantiate (cardLayerPrefab) as CardMultiLayer;
            multiCard.transform.parent = cardFrame.transform;
			multiCard.transform.localScale = new Vector3 (1f, 1f, 1f);
            multiCard.transform.localPosition = new Vector3(0f, 0f, 0f);
			// A click on either preview widget goes to OnCardClick, which opens the card browser
			// in its non-max form.
			multiCard.GetComponent<UIClicker>().singleClickHandler += this.OnCardClick;	
		}
        if (simpleCardPrefab != null && simpleCard == null)
        {
            simpleCard = Instantiate(simpleCardPrefab) as CardSimple;
            simpleCard.transform.parent = cardFrame.transform;
            simpleCard.transform.localScale = new Vector3(1f, 1f, 1f);
            simpleCard.transform.localPosition = new Vector3(0f, 0f, 0f);
            simpleCard.GetComponent<UIClicker>().singleClickHandler += this.OnCardClick;	
        }
        if (TopBarPrefab != null && TopBar == null)
        {
            TopBar = Instantiate(TopBarPrefab) as TopStatusBar;
            TopBar.transform.parent = this.transform;
            TopBar.transform.localScale = Vector3.one;
            TopBar.transform.localPosition = Vector3.zero;
            // The bar starts with everything hidden; UpdateStatusBar later supplies the card-count
            // value.
            TopBar.HideAll();
        }

        // The picker reports selection changes and filter changes through these delegates, so
        // refiltering refreshes the unlocked/total counts.
        GallaryPage.onCardSelected = new GallaryCardPage.OnCardSelected(OnCardSelected);
        GallaryPage.onCardFiltered = new GallaryCardPage.OnCardFiltered(UpdateStatusBar);
        picker.clickHandler += GallaryPage.OnCardItemClicked;

        UIEventListener.Get(maxoutButton).onClick = OnCardClickMaxOut;
    }

    void OnEnable()
    {
        // register back response.
        if (TopBar != null)
        {
            // bBackForAndroid records whether the home trigger is registered with
            // EscapeResponseManager, so repeated enables register it once and OnDisable
            // unregisters only what was registered.
            if (!bBackForAndroid)
            {
                EscapeResponseManager.RegisterResponse(TopBar.GoHomeTrigger.gameObject, "OnClick");
                bBackForAndroid = true;
            }
            UpdateStatusBar();
        }

        if (GallaryPage != null)
        {
            // bRefresh true makes SetCurrentCard redraw even though the item equals the page's
            // current selection, a case it otherwise skips.
            SetCurrentCard(GallaryPage.curSelectItem, true);
        }
    }

    void OnDisable()
    {
        // reset back response.
        if (bBackForAndroid)
        {
            EscapeResponseManager.UnRegisterResponse(TopBar.GoHomeTrigger.gameObject);
            bBackForAndroid = false;
        }
    }

	// Use this for initialization
	void Start () {
		if (picker == null) {
			Init();
		}
		Clear();
        UpdateStatusBar();
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void Clear()
    {
		hero = null;
    }

    /// <summary>
    /// The `as` cast yields null when picker is null or is not a GallaryCardPage, and every member
    /// using this property needs a gallery page picker.
    /// </summary>
    private GallaryCardPage GallaryPage
    {
        get { return picker as GallaryCardPage; }
    }
    private void OnCardClick (object sender, EventArgs args)
    {
        ShowCardDetail(false);
    }
    public void SetCardRead(int id)
    {
        GallaryPage.SetCardRead(id);
    }

    private void ShowCardDetail(bool isMax)
    {
        // Nothing happens when no card is selected; otherwise the preview is hidden before the
        // browser is requested.
        if (GallaryPage.curSelectItem != null)
        {
            multiCard.gameObject.SetActive(false);
            // isMax only chooses between the two notification names; both carry the selected
            // DeckItemVO.
            if (isMax)
            {
                ApplicationFacade.Instance.SendNotification("showCardBrowserfromGalleryMax", GallaryPage.curSelectItem);
            }
            else
            {
                ApplicationFacade.Instance.SendNotification("showCardBrowserfromGallery", GallaryPage.curSelectItem);
            }
        }
    }

    void OnCardClickMaxOut(GameObject go)
    {
        ShowCardDetail(true);
    }

	public void SetCardList(List<DeckItemVO> list) {
        List<UICardPageItemVO> itemList = new List<UICardPageItemVO>();
        // itemList is non-null here, so GetPageItemVOs refills it in place and never replaces it.
        GetPageItemVOs(list, ref itemList);
        GallaryPage.ResetFilter();
        picker.SetPageContents(itemList,1);
	}

	private UICardPageItemVO GetPageItemVO (DeckItemVO itemVO)
    {
        UICardPageItemVO pageVO = new UICardPageItemVO
        {
            data = itemVO
        };
		return pageVO;
	}

	/// <summary>
	/// Clears an existing result list or creates one when null, then adds one page item per deck
	/// item in input order.
	/// </summary>
	private void GetPageItemVOs(List<DeckItemVO> itemVOs, ref List<UICardPageItemVO> result)
    {
		if (result != null)
        {
            result.Clear();
        } 
        else
        {
            result = new List<UICardPageItemVO>();
        }

		foreach(DeckItemVO itemVO in itemVOs)
		{
			UICardPageItemVO pageVO = GetPageItemVO(itemVO);
			result.Add(pageVO);
		}
    }

    public void SetContent(GalleryCardsVO list)
    {
        if (picker == null)
        {
            Init();
        }
        SetCardList(list.allCards);
        cardsVO = list;
        UpdateStatusBar();
    }

    private void UpdateStatusBar()
    {
        // For example, 12 unlocked of 40 gives the pair {12, 40}, which is wrapped in an outer
        // array and passed as the single status argument.
        int unlockCadnNum = GallaryPage.GetUnlockCardCount();
        int totalCardNum = GallaryPage.GetCardCount(); 
        object[] leftNumAndTotalNum = { unlockCadnNum, totalCardNum };
        TopBar.SetStatusValue(EStatusComponentID.ESC_CardNum, new object[] { leftNumAndTotalNum });
    }

    private void OnCardSelected(UICardPageItem card)
    {
        // A null card, or a card with no data, clears the preview.
        if(card != null && card.GetData() != null)
            SetCurrentCard(card.GetData().data);
        else
            SetCurrentCard(null);
    }

    private void SetCurrentCard(DeckItemVO item, bool bRefresh = false)
    {
        // If the item or either preview widget is missing, both previews and the mask are hidden,
        // the name label is emptied, and nothing else is drawn.
        if (item == null || multiCard == null || simpleCard == null)
        {
            if (multiCard != null)
                multiCard.gameObject.SetActive(false);
            if (simpleCard != null)
                simpleCard.gameObject.SetActive(false);
            maskFrame.SetActive(false);
            CardNameLabel.text = "";
            return;
        }
        // Reselecting the page's current item is skipped unless bRefresh forces a redraw.
        if (item == GallaryPage.curSelectItem && !bRefresh)
        {
            return;
        }
        if (item != null)
        {
            // Locked cards get the mask frame shown over the preview.
            if (GallaryPage.IsLocked(item))
            {
                maskFrame.SetActive(true);
            }
            else
            {
                maskFrame.SetActive(false);
            }
            multiCard.gameObject.SetActive(false);
            // resType 0 shows the simple widget and any other value shows the multi-layer one, so
            // exactly one preview is active afterwards and only that one receives SetContent.
            simpleCard.gameObject.SetActive(item.resType == 0);
            if(simpleCard.gameObject.activeSelf)
            {
                simpleCard.SetContent(item);
            }
            multiCard.gameObject.SetActive(item.resType != 0);
            if(multiCard.gameObject.activeSelf)
            {
                multiCard.SetContent(item);
            }
            // The name comes from the key "card.name." plus the id, e.g. id 105 looks up
            // "card.name.105".
            CardNameLabel.text = DataStr.getString("card.name." + item.id);
        }

        
    }

}
