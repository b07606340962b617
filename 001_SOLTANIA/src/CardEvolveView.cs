/*
 * Runs the card evolve screen. The player drags a base card from the picker into BaseCard, then
 * marks a sacrifice card that goes into the SacrificeCard storage. Every storage update recomputes
 * the HP/ATK preview, the gold cost and the level/bonus labels. The evolve button passes through
 * zero, one or two confirm dialogs before sending "module_evolve_ac_evolve". SaveContent asks
 * EvolveProxy to evolve the pair, and OnEvolveFinishedReply shows the result and resets the
 * screen. The `hero` field holds the base card, and the picker's candidate list is always built
 * from it, with null meaning no base card.
 */
using System; 
using System.Collections.Generic;
using PrideRo;

using UnityEngine;


public class CardEvolveView : MonoBehaviour {

    /// <summary>
    /// Fractions of a card's HP and ATK that are added in evolution: 0.1 for a card at max level
    /// and 0.05 otherwise. SetAdditionContent shows the same bonuses as literal "10%" and "5%"
    /// text.
    /// </summary>
    const float MAX_ADDITION_PERCENT = 0.1f;
    const float NORMAL_ADDITION_PERCENT = 0.05f;

    public StorageLeader BaseCard;

    public UICardPage CardPickerPrefab;
    public UICardPage picker;
    public UILabel lb_costGold;

    /// <summary>
    /// The base card currently placed. Null means the screen is in the base card selection state.
    /// </summary>
    protected DeckItemVO hero;

    public GameObject BaseCardHighLight;
    public GameObject SacrificeCardHighLight;

    public GameObject EvolveTrigger;

    public TopStatusBar TopBarPrefab;
    protected TopStatusBar    TopBar;

    public StorageTable SacrificeCard;

    public GameObject PreviewPart;
    /// <summary>
    /// Taken from PreviewPart's collider in Start. WillCardDragIn and WillCardDragOut test drop
    /// positions against its bounds.
    /// </summary>
    private BoxCollider DetectionBox;
    protected AniHeroInfo NewCardInfoAnim;

    public GameObject BaseCardAdditionInfo;
    public GameObject SacrificeCardAdditionInfo;

    public UILabel BaseCardAdditionContent;
    public UILabel SacrificeCardAdditionContent;

    public UILabel SacrificeCardTips;

   
    public MergeConfirmDialog ConfirmDialog;

    /// <summary>
    /// Records whether the home trigger is registered with EscapeResponseManager, so OnEnable and
    /// OnDisable register and unregister it in pairs.
    /// </summary>
    bool bBackForAndroid;
    bool bMaxLevelTip = false;

    void Awake () {
        Init ();
    }

    void Init () {
        // If there is no "__CARD_PAGE_PARENT" child, the picker is parented to this object
        // instead. Each instance is created only when its prefab is set and no instance exists
        // yet, so the repeated calls from Awake, Start and SetContent do not duplicate it.
        Transform transParent = gameObject.transform.FindChild("__CARD_PAGE_PARENT");
        if(transParent == null) {
            transParent = gameObject.transform;
        }
        if(CardPickerPrefab != null && picker == null)
        {
            picker = Instantiate(CardPickerPrefab) as UICardPage;
            picker.isShowMarkButton = true;
            picker.transform.parent = transParent;
            picker.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            picker.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            picker.gameObject.GetComponent<ScreenAdapter>().enabled = true;
        }
        if(TopBarPrefab != null && TopBar == null) {
            TopBar = Instantiate(TopBarPrefab) as TopStatusBar;
            TopBar.transform.parent = transform;
            TopBar.transform.localScale = Vector3.one;
            TopBar.transform.localPosition = Vector3.zero;
            TopBar.HideAll();
        }
    }

    void Start () {
        // Init runs again if Awake left no picker. Event handlers are subscribed only here, once.
        if(picker == null) {
            Init ();
        }

        // Card dragging in event
        picker.dropHandler += new UICardPage.DropHandler (OnCardDragIn);

        // Card dragging start
        picker.dragStartHandler += new UICardPage.DragStartHandler (OnStartDragInCard);

        // Page item click event
        picker.clickHandler += new UICardPage.ClickHandler (OnCardItemClicked);

        picker.markCardHandler += OnCardItemMarkedInquire;
        picker.markCardNatification += OnCardItemMarkedNotification;

        // Base card storage event
        BaseCard.StorageUpdateHandler += OnStorageUpdate;
        BaseCard.DragOutHandler += OnBaseCardDragout;

        // The drag-out detectors are assigned, not added, so any earlier detector is replaced. The
        // same goes for the onClick assignment below.
        BaseCard.DragOutDetectHandler = new StorageTable.DragOutDetecter(WillCardDragOut);

        if(SacrificeCard != null) {
            SacrificeCard.StorageUpdateHandler += OnStorageUpdate;
            SacrificeCard.DragOutHandler += OnSacrificeDragOut;
            SacrificeCard.DragOutDetectHandler = new StorageTable.DragOutDetecter(WillCardDragOut);
        }

        UIEventListener.Get (EvolveTrigger).onClick = OnEvolveButtonClicked;

        DetectionBox = PreviewPart.gameObject.GetComponent<BoxCollider> ();
        NewCardInfoAnim = PreviewPart.gameObject.GetComponent<AniHeroInfo> ();

        // The screen starts empty, with the base card storage brought forward.
        Clear ();
        UpdateStatusBar ();
        SwitchForground(true);
    }

    void OnEnable()
    {
        // TopBar exists only if TopBarPrefab was set when Init ran.
        if(TopBar != null) {
            if(!bBackForAndroid) {
                EscapeResponseManager.RegisterResponse(TopBar.GoHomeTrigger.gameObject, "OnClick", 0);
                bBackForAndroid = true;
            }
            UpdateStatusBar();
        }
    }

    void OnDisable()
    {
        if(bBackForAndroid) {
            EscapeResponseManager.UnRegisterResponse(TopBar.GoHomeTrigger.gameObject);
            bBackForAndroid = false;
        }
    }

    void Update () {
        // Each frame mirrors whether an FTE screen is up into CardBrowser's shared flag.
        CardBrowser.bCouldNotBeShown = FTEMediator.bIsInFTEScreen;
    }

    public void Clear () {
        // This drops the base card reference without calling EvolveAddCard, which
        // OnBaseCardDragout does call.
        hero = null;
        BaseCard.ClearSlots ();
        ClearSacrificeCard ();
        ConfirmDialog.gameObject.SetActive(false);
    }

    public PageEventHandlerResult OnStartDragInCard(UICardPageItem card) {
        // In case of selecting base card or sacrificed card
        if(hero == null || SacrificeCard == null) {
            __HighLight(true, false);
        } else {
            __HighLight(false, true);
        }

        PageEventHandlerResult result;
        result.arguments = null;
        result.errorId = PageEventHandlerResultId.NOTHING;
        return result;
    }

    private void __HighLight(bool bBaseCard, bool bSacrificeCard) {
        BaseCardHighLight.gameObject.SetActive (bBaseCard);
        if (SacrificeCard != null)
        {
            SacrificeCardHighLight.gameObject.SetActive(bSacrificeCard);
        }
    }
    
    public PageEventHandlerResult OnCardDragIn(UICardPageItem card) {
        PageEventHandlerResult result;

        result.arguments = null;
        result.errorId = PageEventHandlerResultId.NOTHING;

        __HighLight(false, false);
        DeckItemVO data = card.GetInnerData();

        // Base card branch. The locked and in-party checks apply only when a sacrifice storage
        // exists. After a successful AddBaseCard, the candidate list for the new hero is read
        // before the card is removed from the deck proxy, and then that list is shown.
        if(hero == null || SacrificeCard == null) {
            // force to select base card

            if(! WillBaseCardDragIn(card)) {
                return result;
            }

            if(data.IsLocked && SacrificeCard != null) {
                result.errorId = PageEventHandlerResultId.ERROR;
                result.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_LOCKED);
            } else if(data.IsParted && SacrificeCard != null) {
                result.errorId = PageEventHandlerResultId.ERROR;
                result.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_IN_PARTY);
            } else {
                bMaxLevelTip = false;
                bool bAdded = AddBaseCard(data);
                if(bAdded) {
                    var candidates = GetCandidates(hero);
                    GetDeckProxy().EvolveDelCard(data);
                    _SetCardList(candidates);
                    SwitchForground(false);
                    ApplicationFacade.Instance.SendNotification("fte_finish_draging");
                    result.errorId = PageEventHandlerResultId.NOTHING;
                    return result;                    
                }
            }
        } else {
            // Sacrifice branch. The card is not placed here. Returning MARK with true marks the
            // item, and the card is stored through OnCardItemMarkedNotification and
            // AddSacrificeCard.
            if(! WillSacrificeCardDragIn(card)) {
                return result;
            }
            if(data.IsLocked) {
                result.errorId = PageEventHandlerResultId.ERROR;
                result.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_LOCKED);
            } else if(data.IsParted) {
                result.errorId = PageEventHandlerResultId.ERROR;
                result.arguments = new SimpleEventArgs(ECardPageErrorType.CARD_IN_PARTY);
            } else {
                ApplicationFacade.Instance.SendNotification("fte_finish_draging");
                result.errorId = PageEventHandlerResultId.MARK;
                result.arguments = new SimpleEventArgs(true);
            }

            return result;
        }

        return result;
    }

    protected void OnBaseCardDragout(object sender, SimpleEventArgs args) {
        UICardPageItemVO itemVO = new UICardPageItemVO();
        itemVO.data = hero;

        // Returns the base card to the deck proxy. It then clears the sacrifice slot, brings the
        // base slot forward, removes every mark and reloads the candidates for a null hero.
        GetDeckProxy().EvolveAddCard(hero);

        hero = null;
        ClearSacrificeCard();
        SwitchForground(true);
        picker.CancelItemsMarked();
        _SetCardList(null);
    }

    private void SwitchForground(bool bBaseCard) {
        // The active storage is moved to z -40 and the other to -10, keeping x and y. The
        // sacrifice tips are visible only while the sacrifice storage is active.
        if(bBaseCard) {
            float x = BaseCard.transform.localPosition.x;
            float y = BaseCard.transform.localPosition.y;
            BaseCard.transform.localPosition = new Vector3(x, y, -40);

            if(SacrificeCard != null) {
                x = SacrificeCard.transform.localPosition.x;
                y = SacrificeCard.transform.localPosition.y;
                SacrificeCard.transform.localPosition = new Vector3(x, y, -10);
                SacrificeCardTips.gameObject.SetActive(false);
            }
        } else {
            float x = BaseCard.transform.localPosition.x;
            float y = BaseCard.transform.localPosition.y;
            BaseCard.transform.localPosition = new Vector3(x, y, -10);

            if(SacrificeCard != null) {
                x = SacrificeCard.transform.localPosition.x;
                y = SacrificeCard.transform.localPosition.y;
                SacrificeCard.transform.localPosition = new Vector3(x, y, -40);
                SacrificeCardTips.gameObject.SetActive(true);
            }
        }
    }

    public DeckItemVO GetASacrifice() {
        if(SacrificeCard == null) {
            return null;
        }
        // Reads slot 0 directly. GetSacrificeCard performs the same read but also checks the slot
        // for null.
        return SacrificeCard.GetSlot(0).data;
    }
    
    private bool AddSacrificeCard (DeckItemVO item) {
        if(SacrificeCard == null) {
            return false;
        }

        // Returns false when there is no sacrifice storage or no empty slot, and the card is not
        // stored in either case.
        StorageItem slot = SacrificeCard.GetEmptySlot ();

        if (slot != null) {
            slot.DragIn (item);

            return true;
        }

        return false;
    }

    private void DeleteSacrificeCard(DeckItemVO item) {
        if(SacrificeCard == null) {
            return;
        }

        SacrificeCard.DragOutItem(item);
    }

    private void ClearSacrificeCard() {
        if(SacrificeCard != null) {
            SacrificeCard.ClearSlots();
        }
    }

    private void GetSacrificesGID(ref List<int> cardId) {
        // The list passed in is reused after clearing, or created if null. The result stays empty
        // without a sacrifice storage, and null cards are skipped.
        if(cardId == null) {
            cardId = new List<int>();
        } else {
            cardId.Clear();
        }

        if(SacrificeCard == null) {
            return;
        }

        List<DeckItemVO> cards = SacrificeCard.GetDeckItems();
        foreach(DeckItemVO card in cards) {
            if(card != null) {
                cardId.Add(card.gid);
            }
        }
    }

    protected void OnSacrificeDragOut(object sender, SimpleEventArgs args) {
        if(SacrificeCard == null) {
            return;
        }

        // args.data is expected to be a two-item list holding the slot and the card. The card's
        // mark in the picker is cancelled so the picker matches the storage.
        List<object> list = args.data as List<object>;
        StorageItem slot = list[0] as StorageItem;
        DeckItemVO itemvo = list[1] as DeckItemVO;
        if(itemvo != null) {
            picker.CancelItemMarked(itemvo, false);
        }
    }

    protected virtual DeckItemVO CalcEvolveValue(DeckItemVO baseCard, DeckItemVO sacrifice) {
        DeckItemVO result = new DeckItemVO();
        float baseCardPercent = 1;
        float sacrificePercent = 1;

        // Worked example: base HP 1000 and ATK 500 at max level give 0.1, so +100 and +50. A
        // sacrifice with HP 800 and ATK 400 below max gives 0.05, so +40 and +20. A next evolve
        // card with HP 2000 and ATK 900 brings the totals to 2140 and 970. The cast to int
        // truncates any fraction.
        if(baseCard.level == baseCard.maxLevel) {
            baseCardPercent = MAX_ADDITION_PERCENT;
        } else {
            baseCardPercent = NORMAL_ADDITION_PERCENT;
        }

        float hp = (float)baseCardPercent * (float)baseCard.HP;
        float atk = (float)baseCardPercent * (float)baseCard.ATK;

        if(sacrifice.level == sacrifice.maxLevel) {
            sacrificePercent = MAX_ADDITION_PERCENT;
        } else {
            sacrificePercent = NORMAL_ADDITION_PERCENT;
        }

        hp += (float)sacrificePercent * sacrifice.HP;
        atk += (float)sacrificePercent * sacrifice.ATK;

        GDS_CardVO nextEvolveCard = GetGdsProxy().gds_GetNextEvolveCard(baseCard.id);
        if(nextEvolveCard != null) {
            hp += nextEvolveCard.HP;
            atk += nextEvolveCard.ATK;
        }

        result.HP = (int)hp;
        result.ATK = (int)atk;

        return result;
    }

    public virtual void OnStorageUpdate(object sender, SimpleEventArgs args) {
		UIImageButton tempButton = EvolveTrigger.GetComponent<UIImageButton>();
        // The preview turns green with computed stats only when both cards are present. Otherwise
        // it is cleared to white.
        BaseCard.Preview (hero, null);

        DeckItemVO sacrifice = GetSacrificeCard ();
        if (hero == null || sacrifice == null) {
            NewCardInfoAnim.Preview(null, null, false, true);
            NewCardInfoAnim.SetColor(Color.white);
        } else {
            DeckItemVO evolveResult = CalcEvolveValue(hero, sacrifice);
            NewCardInfoAnim.Preview(evolveResult.HP, evolveResult.ATK,
                                    evolveResult.level, false, false, false);
            NewCardInfoAnim.SetColor(Color.green);
        }

        int num = CalcTotalCost();
        if (lb_costGold != null){
            // Cost 0 (a card is missing) shows "-" and disables the button. For example, cost 300
            // against 250 gold turns the label red and disables the button, while 300 against 400
            // gold enables it. The button state changes only when lb_costGold is set.
            if(num == 0) {
                PrideRo.Utils.SetLabel(lb_costGold, "-");
                lb_costGold.color = Color.white;
				tempButton.isEnabled = false;
			} else {
                PrideRo.Utils.SetLabel(lb_costGold, num);
                if(num > PlayerInfoProxy.GetPlayerInfo().gold) {
                    lb_costGold.color = Color.red;
					tempButton.isEnabled = false;
                } else {
					lb_costGold.color = Color.white;
					tempButton.isEnabled = true;
                }
            }
        }

        ShowBaseCardAdditionInfo (!(hero == null));
        ShowSacrificeCardAdditionInfo (!(GetSacrificeCard () == null));
    }

    private void SetAdditionContent(ref UILabel content, DeckItemVO owner) {
        if(content == null) {
            return;
        }

        int level = owner.level;
        int maxLevel = owner.maxLevel;

        string value = DataStr.getString("common.level");
        // Builds text such as "<localized level> 5/10\n+5%". Level at or above max switches to the
        // fixed tint and "+10%".
        value += " " + owner.level + "/" + owner.maxLevel + "\n+";

        if(level >= maxLevel) {
            content.color = new Color(0.8745098f, 0.78431374f, 0.63529414f);
            value += "10%";
        } else {
            content.color = Color.white;
            value += "5%";
        }

        content.text = value;
    }

    private void ShowBaseCardAdditionInfo(bool bShow) {
        // Hiding needs no card. Showing needs the card to be present, and without it the panel is
        // left as it was.
        if(!bShow) {
            if(BaseCardAdditionInfo != null) {
                BaseCardAdditionInfo.SetActive(false);
            }
            return;
        }

        if(hero == null) {
            return;
        }

        if(BaseCardAdditionInfo != null) {
            BaseCardAdditionInfo.SetActive(true);
        }

        SetAdditionContent(ref BaseCardAdditionContent, hero);
    }

    private void ShowSacrificeCardAdditionInfo(bool bShow) {
        if(!bShow) {
            if(SacrificeCardAdditionInfo != null) {
                SacrificeCardAdditionInfo.SetActive(false);
            }
            return;
        }

        DeckItemVO sacrifice = GetSacrificeCard();
        if(sacrifice == null) {
            return;
        }

        if(SacrificeCardAdditionInfo != null) {
            SacrificeCardAdditionInfo.SetActive(true);
        }

        SetAdditionContent(ref SacrificeCardAdditionContent, sacrifice);
    }

    protected bool WillBaseCardDragIn(UIClicker slot) {
        // Refuses only when a base card is already placed and a sacrifice storage exists. Without
        // a sacrifice storage, a new base card may replace the old one.
        if(hero != null && SacrificeCard != null) {
            return false;
        }
        return WillCardDragIn(slot);
    }

    protected bool WillSacrificeCardDragIn(UIClicker clicker) {
        if(SacrificeCard == null) {
            return false;
        }
        StorageItem slot = SacrificeCard.GetEmptySlot();

        // A sacrifice can be dropped only while SacrificeCard has an empty slot.
        if(slot == null) {
            // sacrifice has been fully occupied
            return false;
        }

        return WillCardDragIn(clicker);
    }

    protected bool WillCardDragIn(UIClicker clicker) {
        bool fastDragging = clicker.IsFastDraggingMomentum();
        // A fast drag counts as a drop only with momentum x below -1000: -1200 is accepted and
        // -800 is refused. A slow drag counts if the item overlaps DetectionBox.
        if(fastDragging) {
            if(clicker.GetDraggingMomentum().x >= -1000) {
                return false;
            }
            return true;
        }

        return clicker.IsIntersects(DetectionBox.bounds);
    }

    protected bool WillCardDragOut(UIClicker slot) {
        bool fastDragging = slot.IsFastDraggingMomentum();
        // This mirrors WillCardDragIn. A fast drag with momentum x above 1000 counts as out, as
        // does a slow drag that ends outside DetectionBox.
        if(fastDragging) {
            if(slot.GetDraggingMomentum().x > 1000) {
                return true;
            }
            return false;
        }
        return !(slot.IsIntersects(DetectionBox.bounds));
    }

    public void SetCardList () {
        _SetCardList(null);
    }

    protected virtual List<DeckItemVO> GetCandidates(DeckItemVO hero) {
        return GetDeckProxy().GetEvolveCards(hero);
    }

    public void _SetCardList (List<DeckItemVO> contents = null) {
        // The picker sorts descending only while no base card is placed. Given contents are shown
        // as they are, and otherwise the candidates for hero are loaded and shown from page 1.
        picker.descSort = (hero == null);
        List<DeckItemVO> list;
        if(contents != null) {
            list = contents;
        } else {
            list = GetCandidates(hero);
        }
        List<UICardPageItemVO> result = new List<UICardPageItemVO> ();
        GetPageItemVOs (list, ref result);
        picker.SetPageContents (result, 1);
    }

    private UICardPageItemVO GetPageItemVO (DeckItemVO itemVO) {
        UICardPageItemVO vo = new UICardPageItemVO () {
            data = itemVO
        };

        return vo;
    }

    private void GetPageItemVOs (List<DeckItemVO> itemVOs, ref List<UICardPageItemVO> result) {
        // The list passed in is cleared and refilled, or created when null. Each deck item gets
        // its own page item.
        if(result != null) {
            result.Clear ();
        } else {
            result = new List<UICardPageItemVO> ();
        }

        foreach (DeckItemVO itemvo in itemVOs) {
            UICardPageItemVO vo = GetPageItemVO (itemvo);
            result.Add (vo);
        }
    }

    public virtual int CalcTotalCost () {
        // Returns 0 whenever either card is missing. OnStorageUpdate and SaveContent both treat 0
        // as nothing to evolve.
        if (hero == null) {
            return 0;
        }

        DeckItemVO sacrifice = GetSacrificeCard();
        if(sacrifice == null) {
            return 0;
        }

        int num = GetGdsProxy().calcEvolveCost(hero, sacrifice);
        return num;
    }

    public DeckItemVO GetSacrificeCard() {
        if(SacrificeCard == null) {
            return null;
        }

        StorageItem slot = SacrificeCard.GetSlot(0);
        if(slot == null) {
            return null;
        }

        return slot.data;
    }

    protected EvolveProxy GetEvolveProxy () {
        return ApplicationFacade.Instance.RetrieveProxy ("EvolveProxy") as EvolveProxy;
    }

    protected DeckProxy GetDeckProxy () {
        return ApplicationFacade.Instance.RetrieveProxy ("DeckProxy") as DeckProxy;
    }

    GDSProxy GetGdsProxy () {
        return ApplicationFacade.Instance.RetrieveProxy ("gds_proxy") as GDSProxy;
    }

    private bool AddBaseCard (DeckItemVO data) {
        DeckItemVO backHero = hero;
        // With no sacrifice storage the old hero is dragged out first, so the screen holds a
        // single card. hero is set before AddCard and restored if AddCard fails.
        if(SacrificeCard == null) {
            BaseCard.DragOutItem(hero);
        }
        hero = data;
        if(BaseCard.AddCard(data)) {
            return true;
        }
        hero = backHero;
        return false;
    }

    public void SetContent () {
        if(picker == null) {
            Init();
        }
        SetCardList ();
        SwitchForground (true);
    }

    public virtual void UpdateStatusBar () {
        TopBar.SetStatusValue(EStatusComponentID.ESC_Gold);
        TopBar.SetStatusValue(EStatusComponentID.ESC_CardNum);
    }

    public void SaveContent () {
        if (hero != null) {
            // The cost and gold checks are repeated here, so no request is sent when the cost is 0
            // or above the player's gold, or when no sacrifice is placed.
            int num = CalcTotalCost();
            PlayerInfo playerInfo = PlayerInfoProxy.GetPlayerInfo ();
            if(num == 0 || num > playerInfo.gold) {
                return;
            }

            DeckItemVO sacrifice = GetSacrificeCard();
            if(sacrifice == null) {
                return;
            }

            EvolveCard(hero, sacrifice);
        }
    }

    public virtual void EvolveCard(DeckItemVO heroCard, DeckItemVO sacrifice) {
        GetEvolveProxy().EvolveCards(heroCard.gid, sacrifice.gid);
    }

    protected virtual void ShowEvolveResult(List<DeckItemVO> list) {
        ApplicationFacade.Instance.SendNotification("module_evolve_result", list);
    }

    public virtual void OnEvolveFinishedReply (EvolveResultVO vo) {
        // On success, the result list is ordered old base, sacrifice, new card. hero then becomes
        // the new card, so OnBaseCardDragout returns the new card, not the old one, to the deck
        // proxy before resetting. The status bar is refreshed whether or not the evolve succeeded.
        if(vo.success) {
            DeckItemVO sacrifice = GetSacrificeCard();

            List<DeckItemVO> list = new List<DeckItemVO>();
            list.Add(hero);
            list.Add(sacrifice);
            list.Add(vo.newCard);
            ShowEvolveResult(list);

            hero = vo.newCard;

            if(sacrifice != null) {
                GetDeckProxy().EvolveDelCard(sacrifice);
            }
            OnBaseCardDragout(null, null);
        }

        UpdateStatusBar ();
    }

    public void UpdateEvolveToolbarState() {
        // Always sends the "evolve" side button with gray set to true.
        SideButtonGrayVO vo = new SideButtonGrayVO (string.Empty, true);

        vo.tag = "evolve";
        vo.isGray = true; 

        ApplicationFacade.Instance.SendNotification(
            "set_side_bar_gray", vo
        );
    }

    public static float GetEvolveAdditionValue(DeckItemVO card) {
        // 0.05 strictly below max level, and 0.1 at or above it.
        if(card.level < card.maxLevel) {
            return NORMAL_ADDITION_PERCENT;
        }
        return MAX_ADDITION_PERCENT;
    }

    /// <summary>
    /// The GameObject parameter lets this method be passed as a dialog callback. It shows the
    /// "dfte.evolve.popup" text and continues through OnContinueEvolve.
    /// </summary>
    private void ShowConfirmDialog(GameObject obj = null) {
        ConfirmDialog.ShowConfirmDialog(
            OnContinueEvolve,
            "dfte.evolve.popup",
            5.0f
        );
    }

    protected virtual void OnEvolveButtonClicked(GameObject go) {
        if(hero == null) {
            return;
        }

        DeckItemVO sacrifice = GetSacrificeCard();
        if(sacrifice == null) {
            return;
        }

        float addPercent = GetEvolveAdditionValue(hero);

        // hasWarn is true when either card is below its max level.
        bool hasWarn = (hero.level < hero.maxLevel || sacrifice.level < sacrifice.maxLevel);

        // If either card has mockingjayCard above 0, the foil dialog shows their integer average
        // (3 and 0 give 1). With hasWarn, confirming it opens the second warning dialog; otherwise
        // confirming evolves directly. Without foil, only hasWarn opens a dialog, and no warning
        // sends the evolve notification at once.
        if(hero.mockingjayCard > 0 || sacrifice.mockingjayCard > 0) {
            if(hasWarn) {
                ConfirmDialog.ShowConfirmDialog(
                    ShowConfirmDialog,
                    "dfte.evolve.foil", 
                    (hero.mockingjayCard + sacrifice.mockingjayCard)/2
                );
            } else {
                ConfirmDialog.ShowConfirmDialog(
                    OnContinueEvolve,
                    "dfte.evolve.foil", 
                    (hero.mockingjayCard + sacrifice.mockingjayCard)/2
                );
            }
        } else {
            if(hasWarn) {
                ShowConfirmDialog();
            } else {
                ApplicationFacade.Instance.SendNotification("module_evolve_ac_evolve");
            }
        }
    }

    void OnContinueEvolve(GameObject obj) {
        // The dialog is hidden before the evolve notification is sent.
        ConfirmDialog.gameObject.SetActive(false);
        ApplicationFacade.Instance.SendNotification("module_evolve_ac_evolve");
    }

    public PageEventHandlerResult OnCardItemClicked(UICardPageItem card) {
        PageEventHandlerResult result = new PageEventHandlerResult();
        // A click always asks the picker to show card info.
        result.errorId = PageEventHandlerResultId.SHOWINFO;
        return result;
    }

    protected PageEventHandlerResult OnCardItemMarkedInquire(UICardPageItem item, bool bDesiredMarked) {
        PageEventHandlerResult result;
        result = new PageEventHandlerResult();
        result.errorId = PageEventHandlerResultId.NOTHING;

        // Marking checks for an empty sacrifice slot and a valid drop, and unmarking checks for a
        // valid drag-out. Each returns MARK only when its check passes, and NOTHING otherwise.
        if(bDesiredMarked) {
            // Whether sacrificeCard is occupied is verified in this function
            bool dragable = WillSacrificeCardDragIn(item);

            if(dragable) {
                result.errorId = PageEventHandlerResultId.MARK;
            }
        } else {
            bool dragable = WillCardDragOut(item);

            if(dragable) {
                result.errorId = PageEventHandlerResultId.MARK;
            }
        }
        return result;
    }

    protected void OnCardItemMarkedNotification(UICardPageItem item, bool bDesiredMarked) {
        // Keeps the sacrifice storage in step with the mark: a marked card is added and an
        // unmarked card is removed.
        if(bDesiredMarked) {
            AddSacrificeCard(item.GetInnerData());
        } else {
            DeleteSacrificeCard(item.GetInnerData());
        }
    }

    public void ResetData () {
        // Only the picker's page content is cleared. hero and both storages are left untouched.
        if (picker != null)
        {
            picker.ClearPageContent();
        }
    }

    public GameObject PingObjectByName(string tag) {
        try {
            // Returns the first object with the tag, or null. FindGameObjectsWithTag throws for an
            // undefined tag, which is caught, logged and turned into null.
            GameObject[] gas = GameObject.FindGameObjectsWithTag(tag);
            if (gas != null && gas.Length > 0) {
                return gas[0];
            }
            return null;
        } catch (Exception e) {
            Debug.LogWarning(e);
            return null;
        }
    }
}
