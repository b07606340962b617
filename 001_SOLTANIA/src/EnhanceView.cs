/*
 * Runs a card-enhancement screen. The player first drags one card from the picker into the base
 * slot, then marks more cards as sacrifices that fill up to six slots. Each storage update
 * recomputes a preview of the enhanced card, the per-stat gains and the gold cost through
 * GDSProxy, and the enhance button is enabled only when that cost is nonzero and affordable. The
 * `hero` field mirrors the base slot and decides whether a drop becomes the base card or a
 * sacrifice. SaveContent asks MergeProxy to enhance, and OnEnhanceFinishedReply swaps in the new
 * card and deletes the spent sacrifices.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnhanceView : MonoBehaviour
{
    /// <summary>
    /// Slot holding the base card; its BoxCollider is also the drop region used by both the drag-in
    /// and drag-out tests.
    /// </summary>
    public StorageLeader BaseCard = null;
    public UICardPage CardPickerPrefab;
    public UICardPage picker = null;
    private DeckStatus deckStatus = null;
    public UILabel lb_costGold = null;
    /// <summary>
    /// Data of the base card; null means the next accepted drop becomes the base card, otherwise
    /// drops are treated as sacrifices.
    /// </summary>
    private DeckItemVO hero = null;
    public UnityEngine.GameObject shine_left = null;
    public UnityEngine.GameObject EnhanceTrigger;
    public TopStatusBar TopBarPrefab = null;
    private TopStatusBar TopBar = null;
    /// <summary>
    /// True while the top bar's home trigger is registered with EscapeResponseManager, so OnEnable
    /// and OnDisable register and unregister it once per pair.
    /// </summary>
    private bool bBackForAndroid = false;

	public StorageTable SacrificesList = null;

	/// <summary>
	/// Taken from BaseCard in Start; WillCardDragIn and WillCardDragOut test against its bounds.
	/// </summary>
	private BoxCollider DetectionBox = null;
    
    public GameObject EmptyDragHint = null;

    public JumpingNumber AdditionHP;
    public JumpingNumber AdditionATK;
    public JumpingNumber AdditionLV;

    public UILabel EvolveAdditionLabel;
    public GameObject EvolveAdditionObj;
    public EffectObject EvolveAdditionEffect;

    //foil confirm dialog
    public MergeConfirmDialog confirmDialog;
    /// <summary>
    /// Lets the max-level tip show once per chosen base card; reset when a new base card is
    /// dropped.
    /// </summary>
    private bool bMaxLevelTip;

    //初始化覆盖按钮事件
    void Awake()
    {
        Init();
    }
	// Use this for initialization
    void Init()
    {
        // The picker goes under a child named "__CARD_PAGE_PARENT" when one exists, else under
        // this object.
        Transform tTransPageParent = this.gameObject.transform.FindChild("__CARD_PAGE_PARENT");
        if (tTransPageParent == null)
        {
            tTransPageParent = this.gameObject.transform;
        }
        // The null checks let Init run again from Start or SetContent without creating a second
        // picker or top bar.
        if (CardPickerPrefab != null && picker == null)
        {
            picker = Instantiate(CardPickerPrefab) as UICardPage;
            picker.isShowMarkButton = true;
            picker.transform.parent = tTransPageParent;
            picker.transform.localScale = new Vector3(1, 1, 1);
            picker.transform.localPosition = new Vector3(0, 0, 0);
            picker.gameObject.GetComponent<ScreenAdapter>().enabled = true;
        }
        if (TopBarPrefab != null && TopBar == null)
        {
            TopBar = Instantiate(TopBarPrefab) as TopStatusBar;
            TopBar.transform.parent = transform;
            TopBar.transform.localScale = Vector3.one;
            TopBar.transform.localPosition = Vector3.zero;
            TopBar.HideAll();
        }
        UIEventListener.Get(EvolveAdditionObj).onClick = OnEvolveAdditionInfoClicked;
        // The foil confirmation stays hidden until ShowConfirmDialog opens it.
        confirmDialog.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        if (TopBar != null)
        {
            // The flag keeps a repeated OnEnable from registering the same back response twice.
            if (!bBackForAndroid)
            {

                EscapeResponseManager.RegisterResponse(TopBar.GoHomeTrigger.gameObject, "OnClick",0,0);
                bBackForAndroid = true;
            }
            UpdateStatusBar();
        }
    }
    void OnDisable()
    {
        if (bBackForAndroid)
        {
            EscapeResponseManager.UnRegisterResponse(TopBar.GoHomeTrigger.gameObject);
            bBackForAndroid = false;
        }
    }

	/// <summary>
	/// Handlers are subscribed here, not in Init, so the extra Init calls never add duplicate
	/// subscriptions.
	/// </summary>
	void Start ()
	{
        if (picker == null)
        {
            Init(); 
        }
        //Create Card Picker and register the handlers
        picker.dropHandler += OnCardDragIn;
        picker.dragStartHandler += OnStartDragInCard;
        picker.clickHandler += OnCardItemClicked;

        picker.markCardHandler += OnCardItemMarkedInquire;
        picker.markCardNatification += OnCardItemMarkedNotification;

		BaseCard.StorageUpdateHandler	+= OnStorageUpdate;
        BaseCard.DragOutHandler			+= OnBaseCardDragout;
		// Drag-out detection is assigned rather than added, so it replaces any earlier detector.
		BaseCard.DragOutDetectHandler = WillCardDragOut;
		if (SacrificesList != null)
		{
			SacrificesList.StorageUpdateHandler	+= OnStorageUpdate;
			SacrificesList.DragOutHandler		+= OnSacrificeDragOut;
			SacrificesList.DragOutDetectHandler	= WillCardDragOut;
		}

		UIEventListener.Get(EnhanceTrigger).onClick = OnEnhanceButtonClicked;

		DetectionBox = BaseCard.gameObject.GetComponent<BoxCollider>();


        Clear();
        UpdateStatusBar();
    }

    /// <summary>
    /// Mirrors the FTE state every frame: while in the FTE screen the card browser is blocked,
    /// vertical picker dragging is off and the cursor Z moves to -370.
    /// </summary>
    void Update()
    {
        CardBrowser.bCouldNotBeShown = FTEMediator.bIsInFTEScreen;
        picker.canDragY = !FTEMediator.bIsInFTEScreen;
        KbUICursor.SCursorZ = FTEMediator.bIsInFTEScreen ? -370 : 0;
    }

	//clear contents
    public void Clear()
    {
        // hero is cleared together with the slots so that the drop routing and the slot contents
        // agree on an empty base.
        hero = null;
		if (!BaseCard.IsEmpty())
		{
			BaseCard.ClearSlots();
		}

		InitSacrificeCardsAsEmpty();
		ShowSacrificeList(false);
    }

    public PageEventHandlerResult OnStartDragInCard(UICardPageItem card)
    {
        // Lights the drop hint while a card is dragged; OnCardDragIn turns it off again.
        shine_left.gameObject.SetActive(true);
        PageEventHandlerResult result;
        result.arguments = null;
        result.errorId = PageEventHandlerResultId.NOTHING;
        return result;
    }

	//drag out handlers for picker
    public PageEventHandlerResult OnCardDragIn(UICardPageItem card)
    {
        PageEventHandlerResult result;
        result.arguments = null;
        result.errorId = PageEventHandlerResultId.NOTHING;
        shine_left.gameObject.SetActive(false);
        DeckItemVO data = card.GetInnerData();
        // With no base card the drop fills the base slot; otherwise it is judged as a sacrifice.
        if (hero == null)  //select base hero first
        {
			if (!WillBaseCardDragIn(card))
			{
				return result;
			}

            bMaxLevelTip = false;
            bool bResult = AddBaseCard(data);
            if (bResult)
            {
                AdditionLV.gameObject.SetActive(true);
                AdditionHP.gameObject.SetActive(true);
                AdditionATK.gameObject.SetActive(true);
                EvolveAdditionObj.SetActive(true);
                EvolveAdditionEffect.Play();
                // The chosen base card is removed from MergeProxy's list so the rebuilt picker no
                // longer shows it; OnBaseCardDragout adds it back.
                GetProxy().DelCard(data.gid);
                ShowSacrificeList(true);
                _SetCardList();
                ApplicationFacade.Instance.SendNotification("fte_finish_draging");
                result.errorId = PageEventHandlerResultId.NOTHING;
            }
        }
        else //then input sacrifices
        {
			if (!WillSacrificeCardDragIn(card))
			{
				return result;
			}

			// Locked and in-party cards are refused with an error. Other cards get MARK with true;
			// the slot is not filled here, since AddSacrificeCard is reached only through
			// OnCardItemMarkedNotification.
			if (data.IsLocked)
			{
				result.errorId = PageEventHandlerResultId.ERROR;
				result.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_LOCKED);
			}
			else if (data.IsParted)
			{
				result.errorId = PageEventHandlerResultId.ERROR;
				result.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_IN_PARTY);
			}
		    else
		    {
                ApplicationFacade.Instance.SendNotification("fte_finish_draging");
			    result.errorId = PageEventHandlerResultId.MARK;
			    result.arguments = new SimpleEventArgs(true);
		    }
			return result;
        }
        return result;
    }
	
	protected void OnBaseCardDragout(object sender, SimpleEventArgs args)
	{
        // Returns the base card to MergeProxy, empties and hides the sacrifice slots, unmarks
        // every picker item and rebuilds the list for the empty-base case.
        UICardPageItemVO itemVO = new UICardPageItemVO();
        itemVO.data = hero;

		GetProxy().AddCard(hero);
		hero = null;
		ClearSacrificedCards();
		ShowSacrificeList(false);
		picker.CancelItemsMarked();
		_SetCardList();
	}

	/// <summary>
	/// Returns only the card in slot 0, or null when there is no sacrifice list.
	/// </summary>
	public DeckItemVO GetASacrifice()
	{
		if (SacrificesList == null)
		{
			return null;
		}
		return SacrificesList.GetSlot(0).data;
	}

	/// <summary>
	/// Empties the list and then drags null into each of the six slots so every slot starts in its
	/// empty state.
	/// </summary>
	private void InitSacrificeCardsAsEmpty()
	{
		if (SacrificesList == null)
		{
			return;
		}

		if (SacrificesList.GetFilledSlotNum() > 0)
		{
			SacrificesList.ClearSlots();
		}


		for (int i = 0; i < 6; ++i)
		{
			StorageItem item = SacrificesList.GetSlot(i);
			item.DragIn(null);
		}
	}

	/// <summary>
	/// Fills the first empty slot; returns false when there is no list or all slots are taken.
	/// </summary>
	private bool AddSacrificeCard(DeckItemVO item)
	{
		if (SacrificesList == null)
		{
			return false;
		}

		StorageItem storageItem = SacrificesList.GetEmptySlot();
		if (storageItem != null)
		{
			storageItem.DragIn(item);
			return true;
		}
		return false;
	}

	private void DeleteSacrificeCard(DeckItemVO item)
	{
		if (SacrificesList == null)
		{
			return;
		}

		SacrificesList.DragOutItem(item);
	}

	private void ClearSacrificedCards()
	{
		if (SacrificesList != null) {
			SacrificesList.ClearSlots();
		}
	}

	private void ShowSacrificeList(bool bShow)
	{
		if (SacrificesList == null) 
		{
			return;
		}

		for (int i = 0; i < 6; ++i)
		{
			StorageItem item = SacrificesList.GetSlot(i);
			item.gameObject.SetActive(bShow);
		}
	}

	/// <summary>
	/// Reuses or creates the caller's list through ref and collects the gid of each filled slot in
	/// order; with gids 5 in slot 0, nothing in slot 1 and 9 in slot 2 the result is [5, 9].
	/// </summary>
	private void GetSacrificesGID(ref List<int> cardId)
	{
		if (cardId == null)
		{
			cardId = new List<int>();
		}
		else
		{
			cardId.Clear();
		}

		if (SacrificesList == null)
		{
			return;
		}

		List<DeckItemVO> vos = SacrificesList.GetDeckItems();
		foreach (DeckItemVO vo in vos)
		{
			if (vo != null)
			{
				cardId.Add(vo.gid);
			}
		}
	}

	/// <summary>
	/// Only empty slots change their highlight; filled slots are left as they are.
	/// </summary>
	private void HighLightEmptySacrificeSlots(bool bHighlight)
	{
		if (SacrificesList == null)
		{
			return;
		}

		for (int i = 0; i < 6; ++i)
		{
			StorageItem item = SacrificesList.GetSlot(i);
			if (item.data == null)
			{
				if (bHighlight)
				{
					item.HighLight();
				}
				else
				{
					item.TurnOffHighLight();
				}
			}
		}
	}

	protected void OnSacrificeDragOut(object sender, SimpleEventArgs args)
	{
		if (SacrificesList == null)
		{
			return;
		}

		// args.data carries the slot and the card as a two-element list; the card's picker mark is
		// cancelled so it can be picked again.
		List<object> data = args.data as List<object>;
		StorageItem item = data[0] as StorageItem;
		DeckItemVO itemVO = data[1] as DeckItemVO;
		if (itemVO != null)
		{
			picker.CancelItemMarked(itemVO, false);
		}
	}


    /// <summary>
    /// A zero gain shows "-" in white; a nonzero gain is shown green with a plus sign.
    /// </summary>
    private void PreviewAdditionValue(JumpingNumber num, int value)
    {
        if (value == 0)
        {
            num.SetInstantly("-");
            num.SetColor(Color.white);
        }
        else
        {
            num.number = value;
            num.SetColor(Color.green);
            num.HasPlusSymbol = true;
        }
    }

	//storage update for target card and sacrifices
	public void OnStorageUpdate(object sender, SimpleEventArgs args)
	{
		UIImageButton btn = EnhanceTrigger.GetComponent<UIImageButton>();

		//new target card
        List<DeckItemVO> sacrifices = null;
		// Without a base card every gain is reset and hidden, and the empty-drag hint shows.
		// sacrifices stays null, so the cost is 0 and the button ends up disabled.
		if (hero == null)
        {
			BaseCard.Preview(null, null);
            PreviewAdditionValue(AdditionLV, 0);
            PreviewAdditionValue(AdditionHP, 0);
            PreviewAdditionValue(AdditionATK, 0);
            AdditionLV.gameObject.SetActive(false);
            AdditionHP.gameObject.SetActive(false);
            AdditionATK.gameObject.SetActive(false);
            EvolveAdditionEffect.Stop();
            EvolveAdditionObj.SetActive(false);
            EmptyDragHint.SetActive(true);
        }
        else
        {
            EmptyDragHint.SetActive(false);

            sacrifices = SacrificesList.GetDeckItems();
            DeckItemVO newVO = GetGdsProxy().CalcEnhancedPreview(hero, sacrifices);
            BaseCard.Preview(newVO, hero);
            // Gains are preview minus current; a level 10 card previewed at level 14 shows 4 in
            // AdditionLV.
            PreviewAdditionValue(AdditionHP, newVO.HP - hero.HP);
            PreviewAdditionValue(AdditionLV, newVO.level - hero.level);
            PreviewAdditionValue(AdditionATK, newVO.ATK - hero.ATK);
            // The max-level tip is shown once per base card, even though this runs again on every
            // slot change.
            if (newVO.level >= newVO.maxLevel && !bMaxLevelTip)
            {
                bMaxLevelTip = true;
                string strTip = DataStr.getString("enhance.level.max");
                ConfirmationVO vo = new ConfirmationVO(strTip, "Tip", ConfirmationVO.BUTTON_OK, null, false);
                ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
            }
        }
            	
		//calculate total cost
		int cost = CalcTotalCost(sacrifices);

		if (lb_costGold != null)
		{
			// A cost of 0 shows "-" and disables the button. A cost of 500 with 300 gold shows 500
			// in red and also disables it.
			if (cost == 0)
			{
				PrideRo.Utils.SetLabel(lb_costGold, "-");
				lb_costGold.color = Color.white;
				btn.isEnabled = false;
			}
			else
			{
				PrideRo.Utils.SetLabel(lb_costGold, cost);
				if (cost > PlayerInfoProxy.GetPlayerInfo().gold)
				{
					lb_costGold.color = Color.red;
					btn.isEnabled = false;
				}
				else
				{
					lb_costGold.color = Color.white;
					btn.isEnabled = true;
				}
			}
		}
	}


	/// <summary>
	/// A base card can be dropped only while the base slot is empty.
	/// </summary>
	protected bool WillBaseCardDragIn(UIClicker slot)
	{
		if (hero != null)
		{
			return false;
		}

		return WillCardDragIn(slot);
	}

	/// <summary>
	/// A sacrifice is accepted only while at least one sacrifice slot is empty.
	/// </summary>
	protected bool WillSacrificeCardDragIn(UIClicker clicker)
	{
		StorageItem item = SacrificesList.GetEmptySlot();
		if (item == null)
		{
			return false;
		}

		return WillCardDragIn(clicker);
	}

	/// <summary>
	/// A fast flick counts as a drop only with horizontal momentum below -1000 (leftward), so -1200
	/// is accepted and -800 is not; a slow drag must end intersecting DetectionBox.
	/// </summary>
	protected bool WillCardDragIn(UIClicker clicker)
	{
		bool bFastDragging	= clicker.IsFastDraggingMomentum();
		if (bFastDragging)
		{
			if (clicker.GetDraggingMomentum().x < -1000f)
			{
				return true;
			}
			return false;
		}

		return clicker.IsIntersects(DetectionBox.bounds);
	}

	/// <summary>
	/// Mirrors WillCardDragIn: a flick above +1000 (rightward) or a slow drag that ends outside
	/// DetectionBox counts as leaving.
	/// </summary>
	protected bool WillCardDragOut(UIClicker slot)
	{
		bool bFastDragging	= slot.IsFastDraggingMomentum();
		if (bFastDragging)
		{
			if (slot.GetDraggingMomentum().x > 1000f)
			{
				return true;
			}
			return false;
		}
		
		return !slot.IsIntersects(DetectionBox.bounds);
	}



    //展示卡片列表
    public void SetCardList()
    {
        _SetCardList();
    }
    /// <summary>
    /// With an empty base slot the picker lists hero cards in descending order. Once a base card is
    /// set, the list is hero cards or trash cards depending on
    /// CardBrowserMediator.canToogleLockCard, with the sort order changed to match; page 1 is shown
    /// and the evolve bonus label is refreshed.
    /// </summary>
    public void _SetCardList()
    {
        if (BaseCard.IsEmpty())
        {
            picker.descSort = true;
            List<DeckItemVO> items = GetProxy().GetHeroCards(true);
            List<UICardPageItemVO> pageItems = new List<UICardPageItemVO>();
            GetPageItemVOs(items, ref pageItems);
            picker.SetPageContents(pageItems, 1);
        }
        else
        {
            List<DeckItemVO> items = null;
            if (CardBrowserMediator.canToogleLockCard)
            {
                items = GetProxy().GetHeroCards(true);
                picker.descSort = true;
            }
            else
            {
                items = GetProxy().GetTrashCards(true);
                picker.descSort = false;
            }
            List<UICardPageItemVO> pageItems = new List<UICardPageItemVO>();
            GetPageItemVOs(items, ref pageItems);
            picker.SetPageContents(pageItems, 1);
		}

        SetEvolveAdditionInfo();
    }

    private UICardPageItemVO GetPageItemVO(DeckItemVO itemVO)
    {
        UICardPageItemVO pageItemVO = new UICardPageItemVO();
        pageItemVO.data = itemVO;
        return pageItemVO;
    }

    /// <summary>
    /// Clears the caller's list, or creates one, and wraps each card in a UICardPageItemVO in the
    /// same order.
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

        foreach (DeckItemVO vo in itemVOs)
        {
            UICardPageItemVO pageItemVO = GetPageItemVO(vo);

            result.Add(pageItemVO);
        }
    }

    

    //计算合成需要的总的金额
    public int CalcTotalCost(List<DeckItemVO> sacrificeCards)
    {
		if (sacrificeCards == null || sacrificeCards.Count == 0 || hero == null)
		{
			return 0;
		}

		int cost = GetGdsProxy().CalcEnhanceCost(hero, sacrificeCards);

        return cost;
    }


    //=================================================================
    //Misc
    MergeProxy GetProxy()
    {
        return ApplicationFacade.Instance.RetrieveProxy("MergeProxy") as MergeProxy;
    }

    GDSProxy GetGdsProxy()
    {
        return ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
    }

    private bool AddBaseCard(DeckItemVO data)
    {
        // hero is set before BaseCard.AddCard and restored to its earlier value when AddCard
        // fails, so hero and the slot stay in step.
        DeckItemVO holdHero = hero;
        hero = data;
		if (BaseCard.AddCard(data))
		{
			return true;
		}
		else
		{
			hero = holdHero;
			return false;
		}
    }

    //初始化卡片列表
    public void SetContent()
    {
        if (picker == null)
        {
            Init();
        }
        SetCardList();
    }

    //更新界面上相关的数据
    void UpdateStatusBar()
    {
        // Refreshes the gold and card-count entries of the top bar.
        TopBar.SetStatusValue(EStatusComponentID.ESC_Gold, null);
        TopBar.SetStatusValue(EStatusComponentID.ESC_CardNum, null);
    }

    public void SaveContent()
    {
        // Repeats the button's checks: a cost of zero or more than the player's gold sends
        // nothing. Otherwise the base card's gid and the sacrifice gids go to
        // MergeProxy.EnhanceCard.
        if (hero != null)
        {
			List<DeckItemVO> sacrifices = SacrificesList.GetDeckItems();
			int cost = CalcTotalCost(sacrifices);
			PlayerInfo pl_info = PlayerInfoProxy.GetPlayerInfo();
			if (cost == 0 || cost > pl_info.gold)
			{
				return;
			}

			List<int> prevID = new List<int>();
			GetSacrificesGID(ref prevID);
            GetProxy().EnhanceCard(hero.gid, prevID);
        }
    }

	//enhancement finished handler
    public void OnEnhanceFinishedReply(EnhanceResultVO vo)
    {
        // On success the reply's card becomes the base card and keeps the old card's in-party
        // flag. The sacrifices are deleted from MergeProxy by gid, their slots emptied and their
        // picker items removed. The evolve label and status bar are refreshed on failure too.
        if (vo.success)
        {
			// deal with hero
			bool bParted	= false;
			if (hero != null && hero.IsParted)
			{
				bParted	= true;
			}

            hero = vo.newCard;
			hero.parted		= bParted ? 1 : 0;
            BaseCard.Preview(vo.newCard, null);

			//deal with sacrifices
			List<int> prevID = new List<int>();
			GetSacrificesGID(ref prevID);
			foreach (int i in prevID)
			{
				GetProxy().DelCard(i);
			}

			ClearSacrificedCards();
			picker.RemoveMarkedCards();
		}

        SetEvolveAdditionInfo();
        UpdateStatusBar();
    }

    public void UpdateEnhanceToolbarState()
    {
        // Asks for the "enhance" side button to be shown gray.
        SideButtonGrayVO vo = new SideButtonGrayVO("", true);
        vo.tag = "enhance";
        vo.isGray = true;
        ApplicationFacade.Instance.SendNotification("set_side_bar_gray", vo);
    }

    private void ShowConfirmDialog()
    {
        confirmDialog.ShowConfirmDialog(OnContinueEnhance, "dfte.enhance.foil");
    }
    /// <summary>
    /// The default parameter lets this run both as the dialog's callback and as a direct call.
    /// </summary>
    void OnContinueEnhance(GameObject go = null)
    {
        confirmDialog.gameObject.SetActive(false);
        ApplicationFacade.Instance.SendNotification("save_merge");
    }
    void OnEnhanceButtonClicked(GameObject go)
    {
        bool bCanShowConfirm = false;
        // A confirmation is needed when any sacrifice has mockingjayCard above 0; otherwise the
        // request is sent at once.
        foreach (DeckItemVO item in SacrificesList.GetDeckItems())
        {
            if (item != null && item.mockingjayCard > 0)
            {
                bCanShowConfirm = true;
            }
        }
        if (bCanShowConfirm)
        {
            ShowConfirmDialog();
        }
        else
        {
            OnContinueEnhance();
        }
    }

    public PageEventHandlerResult OnCardItemClicked(UICardPageItem card)
    {
        // A click only asks the picker to show the card's info.
        PageEventHandlerResult result = new PageEventHandlerResult();
        result.errorId = PageEventHandlerResultId.SHOWINFO;
        return result;
    }

    /// <summary>
    /// Marking needs an empty sacrifice slot and a passing drop test; unmarking needs a passing
    /// drag-out test. MARK allows the change, NOTHING refuses it.
    /// </summary>
    protected PageEventHandlerResult OnCardItemMarkedInquire(UICardPageItem item, bool bDesiredMarked)
    {
        PageEventHandlerResult result = new PageEventHandlerResult();
        result.errorId = PageEventHandlerResultId.NOTHING;

        if (bDesiredMarked)
        {
            bool bDragIn = WillSacrificeCardDragIn(item);
            if (bDragIn)
            {
                result.errorId = PageEventHandlerResultId.MARK;
            }
        }
        else
        {
            bool bDragOut = WillCardDragOut(item);
            if (bDragOut)
            {
                result.errorId = PageEventHandlerResultId.MARK;
            }
        }

        return result;
    }

    protected void OnCardItemMarkedNotification(UICardPageItem item, bool bDesiredMarked)
    {
        // Keeps the sacrifice slots in step with the picker marks: a mark fills an empty slot and
        // an unmark removes that card.
        if (bDesiredMarked)
        {
            AddSacrificeCard(item.GetInnerData());
        }
        else
        {
            DeleteSacrificeCard(item.GetInnerData());
        }
    }

    public GameObject PingObjectByName(string tag)
    {
        try
        {
            // Searches by tag and returns the first match or null; exceptions, such as one for an
            // undefined tag, are logged and give null.
            GameObject[] goes = GameObject.FindGameObjectsWithTag(tag);
            if (goes != null && goes.Length > 0)
            {
                return goes[0];
            }
            return null;
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
            return null;
        }
    }

    private void SetEvolveAdditionInfo()
    {
        // The bonus fraction is shown as a percent, so 0.25 gives "+25%". Values under 0.1 get the
        // NGUI "[FF0000]" red prefix, and a value of 0 leaves the label as it was.
        float value = GetEvolveAdditionValue();
        if (value!=0)
        {
            if (value < 0.1f)
            {
                EvolveAdditionLabel.text = "[FF0000]+" + value*100f + "%";
            }
            else
            {
                EvolveAdditionLabel.text = "+" + value*100f + "%";
            }
        }
    }

    private float GetEvolveAdditionValue()
    {
        // The bonus is 0 while the base slot is empty.
        if (!BaseCard.IsEmpty())
        {
            float value = CardEvolveView.GetEvolveAdditionValue(BaseCard.GetData());
            return value;
        }
        return 0;
    }

    private void OnEvolveAdditionInfoClicked(GameObject obj)
    {
        float value = GetEvolveAdditionValue();
        // The percent is truncated to an int, so 0.257 is shown as 25.
        string content = DataStr.getString("dfte.evolve.bonusdesc",(int)(value*100));
        ConfirmationVO vo = new ConfirmationVO(content,string.Empty,ConfirmationVO.BUTTON_OK,null, false);
        ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
    }
}
