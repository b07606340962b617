/*
 * Runs an arena lobby screen. It lists the small arenas of one big arena as clickable entries,
 * remembers the selected one in mCurrentArena, and sets the enter button, cost display, pre-open
 * countdown and top reward card from it. Awake builds the hidden dialogs and the card view once.
 * SetContent rebuilds the list from mData, filtered by bActiveList, and selects an entry;
 * ShowArenaInfo and UpdateStatus then redraw that selection. OnEnterClick checks the player's
 * funds for paid arenas before passing "ac_enter" to actionHandler, and the timer tick opens a
 * pre-open arena when its countdown reaches zero.
 */
using UnityEngine;
using ValnoVia.Core;

public class ArenaLobby : MonoBehaviour
{
    /// <summary>
    /// Receives "ac_enter" requests; ArenaLobbyMediator assigns itself here in its constructor, so
    /// it is set before any entry can be clicked.
    /// </summary>
    public IActionHandler actionHandler;

    public GameObject go_list;
    public UIDraggablePanel dragPanel;

    /// <summary>
    /// Last big arena passed to SetContent; the Active and Expired buttons rebuild the list from
    /// it.
    /// </summary>
    public BigArenaVO mData;

    public ArenaEntrance entrancePrefab;
    /// <summary>
    /// Selected small arena, or null after ResetEntrance; UpdateStatus does nothing while it is
    /// null, and clicking the entry holding it again counts as a request to enter.
    /// </summary>
    SmallArenaVO mCurrentArena;

    public ArenaTopInfo headerInfoPrefab;
    ArenaTopInfo headerInfo;

    public Transform cardRoot;
    public Card cardPrefab;
    Card cardView;

    public PVPRewardDialog rewardPrefab;
    private PVPRewardDialog rewardDlg;

    public PVPRewardDialog dummyReardPrefab;
    private PVPRewardDialog dummyRewardDlg;

    public PVPRankingDialog rankingDlgPrefab;
    PVPRankingDialog rankingDlg;

    public DummyRankingDialog dummyDlgPrefab;
    DummyRankingDialog dummyDlg;

    public ArenaDetail detailDlgPrefab;
    ArenaDetail detailDlg;

    public ArenaMightPool mightPoolPrefab;
    /// <summary>
    /// Public because the mediator fills and shows it for "module_option_arena_might_pool_big".
    /// </summary>
    public ArenaMightPool mightPool;

    public UIImageButton btn_enter;
    public UIImageButton btn_detail;
    public GameObject go_preOpen;
    public DownCounting go_timer;
    public UILabel lb_openDownCounting;

    public GameObject buttonContentEnter;
    public GameObject buttonDetailLable;
    public GameObject buttonContentNeedPay;
    public GameObject payIconTicket;
    public GameObject payIconGems;
    public GameObject payIconGold;
    public EXT_UITexture payIconDummy;
    public UILabel labelCostValue;
    public OTA_UITexture otaDummyIcon;

    public ToggleButton buttonActive;

    /// <summary>
    /// Value of Time.timeSinceLevelLoad when the arena data arrived; pre-open countdowns subtract
    /// the time elapsed since this moment.
    /// </summary>
    public float countDownBeginTime = 0;

    public UILabel labelDetailButton;

    /// <summary>
    /// Each dialog is instantiated once as a child of this object, at unit scale and inactive, so
    /// the click handlers only fill and show existing instances. The header and the card sit at z
    /// -1, and the card gets a 200 by 300 box collider so its clicks reach OnTopCardClick.
    /// </summary>
    void Awake()
    {
        rewardDlg = Instantiate(rewardPrefab) as PVPRewardDialog;
        rewardDlg.transform.parent = transform;
        rewardDlg.transform.localScale = UnityEngine.Vector3.one;
        rewardDlg.gameObject.SetActive(false);

        dummyRewardDlg = Instantiate(dummyReardPrefab) as PVPRewardDialog;
        dummyRewardDlg.transform.parent = transform;
        dummyRewardDlg.transform.localScale = UnityEngine.Vector3.one;
        dummyRewardDlg.gameObject.SetActive(false);

        rankingDlg = Instantiate(rankingDlgPrefab) as PVPRankingDialog;
        rankingDlg.transform.parent = transform;
        rankingDlg.transform.localScale = UnityEngine.Vector3.one;
        rankingDlg.gameObject.SetActive(false);

        dummyDlg = Instantiate(dummyDlgPrefab) as DummyRankingDialog;
        dummyDlg.transform.parent = transform;
        dummyDlg.transform.localScale = UnityEngine.Vector3.one;
        dummyDlg.gameObject.SetActive(false);

        detailDlg = Instantiate(detailDlgPrefab) as ArenaDetail;
        detailDlg.transform.parent = transform;
        detailDlg.transform.localScale = UnityEngine.Vector3.one;
        detailDlg.gameObject.SetActive(false);

        mightPool = Instantiate(mightPoolPrefab) as ArenaMightPool;
        mightPool.transform.parent = transform;
        mightPool.transform.localScale = UnityEngine.Vector3.one;
        mightPool.gameObject.SetActive(false);

        headerInfo = Instantiate(headerInfoPrefab) as ArenaTopInfo;
        headerInfo.transform.parent = transform;
        headerInfo.transform.localPosition = new UnityEngine.Vector3(0,0, -1);
        headerInfo.transform.localScale = UnityEngine.Vector3.one;

        cardView = Instantiate(cardPrefab) as Card;
        cardView.transform.parent = cardRoot;
        cardView.transform.localPosition = new UnityEngine.Vector3(0,0,-1);
        cardView.transform.localScale = UnityEngine.Vector3.one;

        BoxCollider bl = cardView.gameObject.AddComponent<BoxCollider>();
        bl.size = new UnityEngine.Vector3(200, 300, 1);

        cardView.clickHandler += OnTopCardClick;
    }

    public void onDetailClick()
    {
        detailDlg.setContent(mCurrentArena);
        detailDlg.show();
    }

    public void closeRewardDialog()
    {
        rewardDlg.show(false);
    }

    /// <summary>
    /// Chooses the tab the list shows: true keeps arenas with status 1, 3 or 4, and false keeps
    /// status 2.
    /// </summary>
    bool bActiveList = true;

    /// <summary>
    /// When the lobby becomes visible again, redraws the remembered selection; if nothing is
    /// selected, it puts the buttons back in their disabled state.
    /// </summary>
    void OnEnable()
    {
        if (mCurrentArena != null)
        {
            ShowArenaInfo(mCurrentArena);
        }
        else
        {
            ResetEntrance();
        }
    }

    /// <summary>
    /// Subscribes to timer ticks once; ShowArenaInfo sets the timer's seconds.
    /// </summary>
    void Start()
    {
        go_timer.updateHandler += OnTimerTick;
    }

    public void SetHeader()
    {
        headerInfo.SetContent();
    }

    public void SetContent(BigArenaVO vo)
    {
        // Clears the selection first, so the automatic OnArenaSelected calls below cannot take a
        // stale selection for a second click and start entry.
        ResetEntrance();

        mData = vo;

        _destroyAll();
        int n = 0;

        bool bShowDetail = false;

        foreach (SmallArenaVO item in vo.children)
        {
            // Statuses outside 1..4 are never listed on either tab.
            if (item.arenaStatus <= 0 || item.arenaStatus >= 5)
                continue;

            // For example, a status 2 arena appears only when bActiveList is false, and a status 3
            // arena only when it is true.
            bool isActive = item.arenaStatus == 1 || item.arenaStatus == 3 || item.arenaStatus == 4;
            if( isActive != bActiveList )
                continue;

            ArenaEntrance ae = Instantiate(entrancePrefab) as ArenaEntrance;
            ae.transform.parent = go_list.transform;
            // Entries stack downward 53 units apart: the third listed entry (n = 2) sits at y =
            // -106.
            ae.transform.localPosition = new Vector3(0,-53 * n , -1);
            ae.transform.localScale = UnityEngine.Vector3.one;
            ae.SetContent(item);
            ae.itemClickHandler +=  OnArenaSelected;
            n++;
            // The first listed entry is selected right away; because mCurrentArena is null at this
            // point, the call only selects and does not enter.
            if( n == 1)
                OnArenaSelected(ae, null);

            // An entry whose childId matches the event arena id takes over the selection. The
            // inequality check skips the call when that arena is already selected, because
            // reselecting it would count as a repeat click and call OnEnterClick.
            if (PVPProxy.eventBigArenaId == item.childId && mCurrentArena != item)
            {
                OnArenaSelected(ae, null);

            }

            // The detail button is enabled as soon as one entry is listed; with an empty list it
            // stays disabled from ResetEntrance.
            if (!bShowDetail)
            {
                btn_detail.isEnabled = true;
                buttonDetailLable.SetActive(true);
                bShowDetail = true;
            }
        }

        dragPanel.ResetPosition();
    }

    public void ShowLadder(ArenaRankingListVO vo)
    {
        // Fills the ranking dialog with the loaded result and an empty second argument.
        rankingDlg.setList(vo, string.Empty);
    }

    public void ShowDummyReards(ArenaRankingListVO vo)
    {
        // Uses the rewards and the player's own rank from the same ranking result.
        dummyRewardDlg.ShowDummyRewards(vo.rewards, vo.self.rank);
    }

    public void ShowLadder_dummy(ArenaRankingListVO vo)
    {
        dummyDlg.setList(vo);
    }

    /// <summary>
    /// Switches the tab and rebuilds from the stored mData, so mData must already be set.
    /// </summary>
    public void OnActiveButtonClick()
    {
        bActiveList = true;
        SetContent(mData);
    }

    public void OnExpiredButtonClick()
    {
        bActiveList = false;
        SetContent(mData);
    }

    /// <summary>
    /// Does nothing until an arena is selected.
    /// </summary>
    public void OnRewardClick()
    {
        if (mCurrentArena != null)
        {
            rewardDlg.ShowNewRewards(mCurrentArena);
        }
    }

    /// <summary>
    /// For status 4 (paid entry), compares the player's stock with costValue for the costType. On a
    /// shortfall it shows the matching prompt and returns without entering. costType 4 and arenas
    /// of any other status skip the checks and enter directly.
    /// </summary>
    public void OnEnterClick()
    {
        if (mCurrentArena != null)
        {
            // check cost for paid entry
            if (mCurrentArena.arenaStatus == 4)
            {
                PlayerInfoProxy playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy(
                    "PlayerInfoProxy") as PlayerInfoProxy;

                // ticket
                if (mCurrentArena.costType == 1)
                {
                    ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy(
                        "ItemProxy") as ItemProxy;
                    int itemCount = itemProxy.GetItemCount(UseItemConfirmationVO.arenaTicketID);

                    // Only the missing count is offered: a cost of 3 with 1 ticket held asks for
                    // 2. Entry happens later, in the callback, and only if the player confirms.
                    if (mCurrentArena.costValue > itemCount)
                    {
                        UseItemConfirmationVO vo = new UseItemConfirmationVO(
                            string.Empty,
                            UseItemConfirmationVO.arenaTicketID,
                            mCurrentArena.costValue - itemCount,
                            false,
                            delegate(bool ok)
                        {
                            // The callback reads mCurrentArena when it runs, so it enters the
                            // arena selected at confirmation time.
                            if (ok)
                            {
                                actionHandler.handleAction("ac_enter",
                                    mCurrentArena, this);
                            }
                        },
                            UseItemConfirmationVO.UseItemType.NormalType
                        );
                        vo.bForceConfirm = true;
                        vo.buttonText = DataStr.getString("confirmDialog.buyAnduse");
                        vo.ignoreHave = true;

                        ApplicationFacade.Instance.SendNotification(
                            "module_use_item_prompt", vo);

                        return;
                    }
                }
                // gems
                else if (mCurrentArena.costType == 3)
                {
                    // The resource amount is cast to int before the comparison.
                    int gems = (int)playerInfoProxy.GetResourceByName("gems");
                    if (mCurrentArena.costValue > gems)
                    {
                        PaymentProxy paymentProxy = ApplicationFacade.Instance.RetrieveProxy
                            ("PaymentProxy") as PaymentProxy;

                        // A gem shortfall opens the payment flow instead of entering.
                        paymentProxy.Payouts();

                        return;
                    }
                }
                // gold
                else if (mCurrentArena.costType == 2)
                {
                    int gold = (int)playerInfoProxy.GetResourceByName("gold");
                    if (mCurrentArena.costValue > gold)
                    {
                        ApplicationFacade.Instance.SendNotification("showConfirmation",
                            new ConfirmationVO(DataStr.getString("playerInfo.gold.confirmation"),
                                string.Empty, 1, null, false));
                        return;
                    }
                }
                // dummy item
                else if (mCurrentArena.costType != 4)
                {
                    // Any other costType is used as an item id, both to count the item and to look
                    // up its display name for the error text.
                    int itemId = mCurrentArena.costType;
                    ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy(
                        "ItemProxy") as ItemProxy;
                    int itemCount = itemProxy.GetItemCount(itemId);
                    string itemName = DataStr.getString("item.name." + itemId);

                    if (mCurrentArena.costValue > itemCount)
                    {
                    ApplicationFacade.Instance.SendNotification("showConfirmation",
                        new ConfirmationVO(DataStr.getString("error.10152", itemName), string.Empty, 1, null, false));
                        return;
                    }
                }
            }
            // Reached when the arena is not a paid entry or the player holds enough of the cost.
            actionHandler.handleAction("ac_enter", mCurrentArena, this);
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount stays the same while the loop
    /// runs and every existing child is visited.
    /// </summary>
    void _destroyAll()
    {
        Transform t = go_list.transform;
        for( int n = 0; n < t.childCount; n++)
        {
            Transform child = t.GetChild(n);
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// A second click on the selected arena calls OnEnterClick if the arena is not forbidden, then
    /// the redraw continues as usual. Every entry under go_list is marked, and only the sender is
    /// marked as selected.
    /// </summary>
    public void OnArenaSelected(object sender, SimpleEventArgs args)
    {
        ArenaEntrance e = sender as ArenaEntrance;

        // enter when the selected arena is clicked again
        if (mCurrentArena != null && e.data == mCurrentArena && !mCurrentArena.isForbidden())
        {
            OnEnterClick();
        }

        mCurrentArena = e.data;

        ArenaEntrance[] entranceSet = go_list.GetComponentsInChildren<ArenaEntrance>();
        foreach (ArenaEntrance item in entranceSet)
        {
            item.MarkAsSelected(item == e);
        }

        ShowArenaInfo(mCurrentArena);
    }

    /// <summary>
    /// Opens the card browser only when the click carries a DeckItemVO.
    /// </summary>
    public void OnTopCardClick(object sender, SimpleEventArgs args)
    {
        DeckItemVO d = args.data as DeckItemVO;
        if (d != null)
        {
            ApplicationFacade.Instance.SendNotification("showCardBrowser", d);
        }
    }

    /// <summary>
    /// Clears the selection and sets the default button state: the enter button is visible but
    /// disabled, the detail button is disabled, and the card, cost contents and pre-open panel are
    /// hidden.
    /// </summary>
    public void ResetEntrance()
    {
        mCurrentArena = null;

    cardView.gameObject.SetActive(false);
    buttonDetailLable.SetActive(false);
    buttonContentEnter.SetActive(false);
    buttonContentNeedPay.SetActive(false);
    btn_enter.isEnabled = false;
    btn_detail.isEnabled = false;
    btn_enter.gameObject.SetActive(true);
    go_preOpen.SetActive(false);
    }

    /// <summary>
    /// The countdown below reads mCurrentArena rather than vo, so callers pass the current arena.
    /// The detail label blinks when the arena's requirements are not met.
    /// </summary>
    void ShowArenaInfo(SmallArenaVO vo)
    {
        ShowTopCard(vo);

        ArenaDetail.DoTwinking(labelDetailButton.gameObject, !ArenaDetail.checkMeetsRequirement(vo));

        if (mCurrentArena.arenaStatus == 3)
        {
            // Remaining seconds are startDownCount minus the time elapsed since
            // countDownBeginTime. With 600, a start at 10 and a current time of 130, the result is
            // 600 - 120 = 480; a negative result is clamped to 0.
            int nTime = (int)
                (mCurrentArena.startDownCount -
                 (Time.timeSinceLevelLoad - countDownBeginTime));

            if (nTime < 0)
            {
                nTime = 0;
            }
            go_timer.timeSecs = nTime;
            lb_openDownCounting.text = go_timer.GetFormatTimer();
        }

        UpdateStatus();
    }

    /// <summary>
    /// Can be called alone, for example after item counts or statuses change, to redraw the button
    /// and cost state for the current selection.
    /// </summary>
    public void UpdateStatus()
    {
        if (mCurrentArena == null)
        {
            return;
        }

        // preopen
        if (mCurrentArena.arenaStatus == 3)
        {
            // A pre-open arena hides the enter button and shows the countdown panel, whatever it
            // costs.
            btn_enter.gameObject.SetActive(false);
            go_preOpen.SetActive(true);
        }
        else
        {
            if (mCurrentArena.isForbidden())
            {
                btn_enter.isEnabled = false;
            }
            else
            {
                btn_enter.isEnabled = true;
            }

            // paid entry
            if (mCurrentArena.arenaStatus == 4)
            {
                // All cost icons are hidden first, so only the icon for this costType ends up
                // visible.
                payIconGems.SetActive(false);
                payIconGold.SetActive(false);
                payIconTicket.SetActive(false);
                payIconDummy.gameObject.SetActive(false);
                otaDummyIcon.gameObject.SetActive(false);

                // The cost is shown negated: a cost of 50 displays "-50".
                labelCostValue.text = (-mCurrentArena.costValue).ToString();

                // White by default; each branch below turns it red when the player holds less than
                // costValue.
                labelCostValue.color =
                    Color.white;

                PlayerInfoProxy playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy(
                    "PlayerInfoProxy") as PlayerInfoProxy;

                // ticket
                if (mCurrentArena.costType == 1)
                {
                    payIconTicket.SetActive(true);

                    ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy(
                        "ItemProxy") as ItemProxy;
                    int itemCount = itemProxy.GetItemCount(UseItemConfirmationVO.arenaTicketID);

                    if (mCurrentArena.costValue > itemCount)
                    {
                        labelCostValue.color =
                            Color.red;
                    }
                }
                // gems
                else if (mCurrentArena.costType == 3)
                {
                    payIconGems.SetActive(true);

                    int gems = (int)playerInfoProxy.GetResourceByName("gems");
                    if (mCurrentArena.costValue > gems)
                    {
                        labelCostValue.color =
                            Color.red;
                    }
                }
                // gold
                else if (mCurrentArena.costType == 2)
                {
                    payIconGold.SetActive(true);

                    int gold = (int)playerInfoProxy.GetResourceByName("gold");
                    if (mCurrentArena.costValue > gold)
                    {
                        labelCostValue.color =
                            Color.red;
                    }
                }
                // dummy item
                else if (mCurrentArena.costType != 4)
                {
                    int itemId = mCurrentArena.costType;
                    string profilePk = string.Empty;
                    string contributor = string.Empty;
                    string resPath = string.Empty;

                    // ItemPathConfig fills resPath by ref for this item id. OTA items use the OTA
                    // texture component, and other items use the regular texture.
                    ResourcePathConfig.ItemPathConfig(1, itemId,
                        ref profilePk, ref contributor, ref resPath);

                    if (!ResourcePathConfig.IsOTAItem(itemId))
                    {
                        payIconDummy.setTexturePath(resPath, false);
                        payIconDummy.gameObject.SetActive(true);
                    }
                    else
                    {
                        otaDummyIcon.SetMiscRes(resPath, false, AssetPoolId.DEFAULT);
                        otaDummyIcon.gameObject.SetActive(true);
                    }

                    ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy(
                        "ItemProxy") as ItemProxy;
                    int itemCount = itemProxy.GetItemCount(itemId);
                    if (mCurrentArena.costValue > itemCount)
                    {
                        labelCostValue.color =
                            Color.red;
                    }
                }

                // Paid arenas show the cost content on the enter button instead of the plain enter
                // content.
                buttonContentEnter.SetActive(false);
                buttonContentNeedPay.SetActive(true);
            }
            // normal entry
            else
            {
                buttonContentEnter.SetActive(true);
                buttonContentNeedPay.SetActive(false);
            }

            btn_enter.gameObject.SetActive(true);
            go_preOpen.SetActive(false);
        }
    }

    /// <summary>
    /// Looks for the first card of the first rank reward, then the first card of the first might
    /// reward; the might card wins when both exist. If neither exists, the card view is hidden.
    /// </summary>
    void ShowTopCard(SmallArenaVO vo)
    {
        RewardCardVO card2show = null;

        // try rank
        if (vo.rewards != null && vo.rewards.rank != null &&
            vo.rewards.rank.Length > 0 && vo.rewards.rank[0].card != null &&
            vo.rewards.rank[0].card.Length > 0)
        {
            card2show = vo.rewards.rank[0].card[0];
        }

        // try might
        if (vo.rewards != null && vo.rewards.might != null
            && vo.rewards.might.Length > 0 && vo.rewards.might[0].card != null &&
            vo.rewards.might[0].card.Length > 0)
        {
            card2show = vo.rewards.might[0].card[0];
        }

        // show
        if (card2show != null)
        {
            cardView.gameObject.SetActive(true);
            cardView.SetContent(card2show, null, false, false);
        }
        else
        {
            cardView.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// When the countdown reaches zero while the selected arena is pre-open, its status is set to 1
    /// on the shared VO and the buttons are redrawn, without requesting new data.
    /// </summary>
    void OnTimerTick(object sender, SimpleEventArgs args)
    {
        lb_openDownCounting.text = go_timer.GetFormatTimer();

        if (go_timer.timeSecs == 0 && mCurrentArena != null && mCurrentArena.arenaStatus == 3)
        {
            mCurrentArena.arenaStatus = 1;
            UpdateStatus();
        }
    }
}
