/*
 * Renders one gacha entry in the list and decides what its action button will do. SetContent fills
 * the text, picture, stars and the tier or box sections from a GachaItemVO. It then simulates the
 * draws listed in keepTimes against the player's resources to find how much of each cost type will
 * be spent and how much is missing. SetCostInfo and SetCostItem show those totals in the cost
 * slots. The same pass sets openPayment and canDo, which OnButtonClickCallBack reads later to
 * choose between the payment screen, a shortage message or clickHandler, while OnBeat ticks box
 * gacha countdowns and raises IsExpired for the list view to poll.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GachaItemView : MonoBehaviour
{
    /// <summary>
    /// Callback type the list view assigns through clickHandler; it receives this entry's data only
    /// when the button is pressed and the cost is fully covered.
    /// </summary>
    public delegate void OnGachaClick(GachaItemVO gacha);

    public OnGachaClick clickHandler;
    /// <summary>
    /// Last entry passed to SetContent; GachaPanelView compares its isBoxGacha with the new entry's
    /// to decide whether this view can be reused.
    /// </summary>
    [HideInInspector]
    public GachaItemVO data;

    public UISprite[] costIcon;
    public UILabel[] costAmount;
    public UISprite[] stars;
    public GameObject costNode;
    public UILabel allCollectedLabel;
    public OTA_UITexture adsPic;
    public UISprite adsMark1;
    public UISprite adsMark2;
    /// <summary>
    /// Countdown driver for box gachas; when it is null OnBeat is never subscribed, so the view
    /// never reports expiry.
    /// </summary>
    public DownCounting go_timer;

    // common texture
    public EXT_UITexture textureIcon;

    public UILabel name;
    public UILabel desc;
    public UILabel starDesc;
    public UILabel timeLeftLabel;
    public UILabel cardLeftLabel;

    // Tier gacha only
    public GameObject tierLeft;
    public GameObject tierRight;
    public UILabel tierLabel;
    public UILabel tierCardName;
    public UILabel tierDropRateUp;
    public UILabel tierDropRateDown;
    public UILabel tierDesc;
    public GameObject rewardsContainer;
    public ExtraReward[] tierRewards;
    public CountDown tierCountDown;
    public GameObject imageClicker;
    public GameObject extraRewardLabel;

    public GameObject button;

    /// <summary>
    /// Set by SetContent when a gems cost falls short, so the button opens the payment screen
    /// instead of drawing.
    /// </summary>
    private bool openPayment;
    /// <summary>
    /// Cleared by SetContent when a non-gems cost falls short; OnButtonClickCallBack checks it
    /// before openPayment.
    /// </summary>
    private bool canDo;

    /// <summary>
    /// Starting x of rewardsContainer and its measured width, captured once in Awake so
    /// SetTierSummonContent recomputes the row position from the same base on every call instead of
    /// shifting it cumulatively.
    /// </summary>
    private float initRewardContainerX;
    private float borderLength;
    
    /// <summary>
    /// Lowercased cost key of the last cost slot SetCostInfo filled; OnButtonClickCallBack uses it
    /// to pick the shortage message.
    /// </summary>
    private string currentPayType;

    /// <summary>
    /// Supplied by the list view and invoked before the button and image actions, so the next list
    /// refresh keeps the current scroll position.
    /// </summary>
    private System.Action doNotResetPositionAction;

    private string textureIconPath;
    /// <summary>
    /// Raised by OnBeat when a box gacha's end time passes and cleared by every SetContent;
    /// GachaPanelView.Update polls it through IsExpired.
    /// </summary>
    private bool isExpired = false;

    void Awake()
    {
        // Handlers are bound once; later SetContent calls only change the state these handlers
        // read.
        UIEventListener.Get(button).onClick = OnButtonClickCallBack;
        UIEventListener.Get(imageClicker).onClick = onEventImageClick;

        initRewardContainerX = rewardsContainer.transform.localPosition.x;
        borderLength = NGUIMath.CalculateRelativeWidgetBounds(rewardsContainer.transform).size.x;
    }



    public bool IsExpired
    {
        get { return isExpired; }
    }



    void OnDisable()
    {
        // Passes the item cost texture to TextureHelper.UnloadTexture whenever the view is
        // disabled, including when the list hides surplus views.
        TextureHelper.UnloadTexture(textureIcon);
    }
    
    public void setDoNotResetPositionAction(System.Action action)
    {
        doNotResetPositionAction = action;

        // Every tier reward cell gets the same callback, so tapping a reward also keeps the list's
        // scroll position.
        foreach (ExtraReward reward in tierRewards)
        {
            reward.clickCallBack = doNotResetPositionAction;
        }
    }

    public void SetContent( GachaItemVO vo )
    {
        // A null entry returns before anything changes, leaving the view showing whatever it held
        // before.
        if( vo == null ) return;

        // Resetting this lets a view that expired be refilled with another entry by
        // GachaPanelView.Update.
        isExpired = false;

        data = vo;

        string picName = string.Empty;

        // Both flags are recomputed by the cost simulation below, starting from "can draw, no
        // payment needed".
        openPayment = false;
        canDo = true;

        if (!vo.isBoxGacha)
        {
            // Ids "1", "2" and "3" take localized names and descriptions keyed by id and fall back
            // to the id as the picture name when pic is empty; all other ids use the entry's own
            // strings.
            if (vo.gachaId == "1" || vo.gachaId == "2" || vo.gachaId == "3")
            {
                name.text = DataStr.getString("gacha.name." + vo.gachaId);
                desc.text = DataStr.getString("gacha.desc." + vo.gachaId);
                if (string.IsNullOrEmpty(vo.pic))
                {
                    picName = vo.gachaId;
                }
                else
                {
                    picName = vo.pic;

                }
            }
            else
            {
                name.text = vo.name;
                desc.text = vo.desc;
                picName = vo.pic;

            }
        }
        else
        {
            name.text = vo.name;
            desc.text = vo.desc;
            picName = vo.pic;
        }

        // Entries with isTireSommon swap the description for the left and right tier panels; all
        // other entries hide those panels.
        if (data.isTireSommon)
        {
            SetTierSummonContent();
        }
        else
        {
            desc.gameObject.SetActive(true);
            tierLeft.SetActive(false);
            tierRight.SetActive(false);
        }

        // The picture request is skipped while the view is inactive in the hierarchy.
        if ( gameObject.activeInHierarchy ) {
            adsPic.SetGachaRes( "gacha_" + picName, true );
        }

        // keepTimes has the form "flag,count". With flag "1" the loop stops at the first draw that
        // cannot be covered, and charges it only if no draw fit. With any other flag every draw is
        // charged. Example: "1,10" with one 30-gem cost and 100 gems gives running totals 30, 60
        // and 90; the fourth draw (120) fails and the loop ends with gems at [90, 0].
        string[] keepArray = data.keepTimes.Split(',');
        bool singleOrAll = keepArray[0] == "1"; //1:single 0:all
        int toDoTimes = Int32.Parse(keepArray[1]);

        int doneTimes = 0;
        // Per cost type, index 0 holds the planned total to spend and index 1 the amount still
        // missing; a missing amount of 0 later renders the figure white, otherwise red.
        Dictionary<string, int[]> currentCosts = new Dictionary<string, int[]>();
        PlayerInfoProxy playerInfoProxy = (PlayerInfoProxy)ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy");
        for (int i = 0; i < toDoTimes; i++)
        {
            bool gotCost = false;
            // Options are tried in order, and the first one the player can still afford wins,
            // counting what earlier draws already reserved; a shortfall is recorded only on the
            // last option.
            for (int k = 0; k < data.cost.Length; k++)
            {
                GachaCostVO cost = data.cost[k];
                int needCount = Int32.Parse(cost.costCount);
                int curentCount = playerInfoProxy.GetResourceByName(cost.costType);
                if (!currentCosts.ContainsKey(cost.costType))
                {
                    currentCosts.Add(cost.costType, new int[2] { 0, 0 });
                }

                int totalCount = currentCosts[cost.costType][0] + needCount;

                if (totalCount <= curentCount)
                {
                    gotCost = true;
                    currentCosts[cost.costType][0] += needCount;
                    doneTimes++;
                    break;
                }
                else
                {
                    if (k == data.cost.Length - 1)
                    {
                        // The last option is charged anyway in all-mode, and in single-mode only
                        // for the first draw so that one price is still shown. With 10 gems and a
                        // 30-gem cost this yields [30, 20] and sets openPayment.
                        if (!singleOrAll || (singleOrAll && doneTimes == 0))
                        {
                            currentCosts[cost.costType][0] += needCount;
                            // Subtracting the old index 1 makes the stored value totalCount minus
                            // the owned count, which is the whole current shortfall rather than an
                            // addition to the previous one.
                            currentCosts[cost.costType][1] += totalCount - curentCount - currentCosts[cost.costType][1];
                            doneTimes++;
                            // A gem shortfall leads to the payment screen; a shortfall in any
                            // other cost type blocks the draw.
                            if (cost.costType.ToLower() == "gems")
                            {
                                openPayment = true;
                            }
                            else
                            {
                                canDo = false;
                            }
                        }
                    }
                }
            }
            if (!gotCost && singleOrAll)
            {
                break;
            }
        }

        SetCostInfo(currentCosts);

        // The magnitude of stars sets the number of lit stars and its sign picks the description;
        // for example, -3 lights three stars and uses starsDesc2.
        int starCols = Math.Abs(vo.stars);
        for ( int k=0; k< stars.Length; k++ )
        {
            stars[k].gameObject.SetActive(k < starCols);
        }
        
        if (vo.stars > 0)
        {
            starDesc.text = DataStr.getString("gacha.starsDesc");
        }
        else
        {
            starDesc.text = DataStr.getString("gacha.starsDesc2");
        }
        
        
        if (go_timer != null)
        {
            go_timer.gameObject.SetActive(data.isBoxGacha);
            if (data.isBoxGacha)
            {
                // data.count seeds the timer, while OnBeat measures the remaining time from
                // iEndTime; removing the handler before adding it keeps a single subscription when
                // the view is refilled.
                go_timer.timeSecs = (int)data.count;
                go_timer.updateHandler -= OnBeat;
                go_timer.updateHandler += OnBeat;
            }
        }


        if (data.isBoxGacha)
        {
            // A box entry that can no longer draw hides its button and cost and shows the
            // all-collected label instead.
            button.gameObject.SetActive(data.canDoGacha);
            costNode.SetActive(data.canDoGacha);
            allCollectedLabel.gameObject.SetActive(!data.canDoGacha);
            cardLeftLabel.text = DataStr.getString("boxgacha.cardsremaining", data.leftCardCount);
        }
    }

    /// <summary>
    /// Each timer tick compares the absolute end time stamped by GachaPanelMediator with the
    /// current UTC time. At zero or below it hides the timer and flags expiry; otherwise it shows
    /// the formatted remainder.
    /// </summary>
    void OnBeat(object sender, SimpleEventArgs args)
    {
        long now = PrideRo.Utils.getUnixTime_UTC_NOW();

        long left = data.iEndTime - now;

        if (left <= 0)
        {
            isExpired = true;
            go_timer.gameObject.SetActive(false);
        }
        else
        {

            string time = PrideRo.Utils.FormatDowncount((int)left);
            PrideRo.Utils.SetLabel(timeLeftLabel, time);
        }
    }

    void UpdateTime()
    {

    }


    /// <summary>
    /// Fills the tier panels and up to four reward cells; the tierRewards array must hold at least
    /// four cells, and rewards past the fourth are not shown.
    /// </summary>
    private void SetTierSummonContent()
    {
        desc.gameObject.SetActive(false);
        tierLeft.SetActive(true);
        tierRight.SetActive(true);

        tierLabel.text = data.tierStr;
        tierCardName.text = data.tierCardName;
        tierDropRateUp.text = data.tierDropRateStrUp;
        tierDesc.text = data.desc;
        tierCountDown.CountDownSecond = data.tierCountDown;
        if (data.tierRewards == null || data.tierRewards.Length == 0)
        {
            extraRewardLabel.SetActive(false);
        }
        else
        {
            extraRewardLabel.SetActive(true);
            // Shifts the reward row right by one eighth of its width for each of the four slots
            // left empty; with a width of 400 and two rewards it moves by (4 - 2) * 50 = 100.
            rewardsContainer.transform.localPosition = new Vector3(initRewardContainerX + ((4-data.tierRewards.Length) * (borderLength / 8f)), rewardsContainer.transform.localPosition.y, rewardsContainer.transform.localPosition.z);
        }
        for (int i = 0; i < 4; i++)
        {

            if (data.tierRewards != null)
            {
                if (i < data.tierRewards.Length)
                {
                    tierRewards[i].gameObject.SetActive(true);
                    tierRewards[i].reward.SetContentCustomly(data.tierRewards[i], true, false, true, false);
                }
                else
                {
                    tierRewards[i].gameObject.SetActive(false);
                }
            }
            else
            {
                tierRewards[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides the first two slots and the texture icon first, then walks the cost types; the slot
    /// index advances for every key, including keys with a zero total, so each slot follows its
    /// key's position in the dictionary.
    /// </summary>
    public void SetCostInfo(Dictionary<string, int[]> costs)
    {
        SetCostItem(0, false);
        SetCostItem(1, false);
        textureIcon.gameObject.SetActive(false);
        int i = 0;
        foreach (string s in costs.Keys)
        {
            if (costs[s][0] > 0)
            {
                string curType = s.ToLower();
                switch (curType)
                {
                    case "friendpoint":
                        SetCostItem(i, true, "common_icon_fp", costs[s][0], costs[s][1] == 0);
                        currentPayType = curType;
                        break;
                    case "gems":
                        SetCostItem(i, true, "common_icon_gems", costs[s][0], costs[s][1] == 0);
                        currentPayType = curType;
                        break;
                }
                // Item costs: "item:4" has its own sprite. Any other item id becomes a
                // RewardBaseVO of type 1, whose fix_icon is shown in textureIcon next to the
                // amount label of slot i.
                if (s.IndexOf("item:") == 0)
                {
                    if (s == "item:4")
                    {
                        SetCostItem(i, true, "common_icon_summon_stone", costs[s][0], costs[s][1] == 0);
                        currentPayType = curType;
                    }
                    else
                    {
                        int id = Int32.Parse(s.Split(':')[1]);
                        RewardBaseVO vo = new RewardBaseVO();
                        vo.type = 1;
                        vo.subtype = id;
                        vo.fixData();

                        textureIconPath = vo.fix_icon;

                        textureIcon.gameObject.SetActive(true);
                        textureIcon.setTexturePath(textureIconPath);

                        costAmount[i].gameObject.SetActive(true);

                        costAmount[i].text = costs[s][0].ToString();
                        if (costs[s][1] == 0)
                        {
                            costAmount[i].color = Color.white;
                        }
                        else
                        {
                            costAmount[i].color = Color.red;
                        }

                        currentPayType = curType;
                    }
                }
            }
            i++;
        }
    }

    /// <summary>
    /// Shows or hides one icon and amount pair; when shown, the amount is white if enough is owned
    /// and red otherwise.
    /// </summary>
    public void SetCostItem(int index, bool show, string spriteName = "", int count = 0, bool bEnough = true)
    {
        costIcon[index].gameObject.SetActive(show);
        costAmount[index].gameObject.SetActive(show);
        if (show)
        {
            costIcon[index].spriteName = spriteName;
            costIcon[index].MakePixelPerfect();
            costAmount[index].text = count.ToString();
            if (bEnough)
            {
                costAmount[index].color = Color.white;
            }
            else
            {
                costAmount[index].color = Color.red;
            }
        }
    }

    private void OnDrag(Vector2 delta)
    {
    }

    /// <summary>
    /// Box entries claim their reward through GachaProxy. Other entries open the event center on
    /// "ProcessGacha_" plus tierId, the same id format GachaPanelView matches as a focus target.
    /// </summary>
    public void onEventImageClick(GameObject obj)
    {
        if (data.isBoxGacha)
        {
            GachaProxy g = (GachaProxy)ApplicationFacade.Instance.RetrieveProxy("GachaProxy");
            g.GetBoxGachaReward(data);
        }
        else
        {
            doNotResetPositionAction();

			EventCenterProxy eventCenterProxy = (EventCenterProxy) ApplicationFacade.Instance.RetrieveProxy("EventCenterProxy");
			eventCenterProxy.popUpParentModule = "module_gacha";
			ApplicationFacade.Instance.SendNotification("open_moduld_with_parameter", new OpenModuleWithParameterVO("module_event_center", "ProcessGacha_" + data.tierId));
        }
    }

    /// <summary>
    /// canDo is checked before openPayment. A non-gem shortage shows a buy dialog or a confirmation
    /// for the missing item or friend points, and a gem shortage opens payment. Only a fully
    /// covered entry reaches clickHandler, which leads to GachaPanelMediator starting the draw.
    /// </summary>
    public void OnButtonClickCallBack(GameObject obj)
    {

        doNotResetPositionAction();

        if (!canDo)
        {
            if (currentPayType.IndexOf("item:") == 0)
            {
                if (currentPayType == "item:4")
                {
                    BuyMultiItemMessageVO vo = new BuyMultiItemMessageVO(4, 1);
                    ApplicationFacade.Instance.SendNotification("show_buy_multi_item", vo);
                }
                else
                {
                    // Any item other than 4 gets a confirmation that names the item by its
                    // localized name.
                    int id = Int32.Parse(currentPayType.Split(':')[1]);
                    ItemProxy itemProxy = (ItemProxy)ApplicationFacade.Instance.RetrieveProxy("ItemProxy");
                    string itemName = DataStr.getString("item.name." + id);
                    ConfirmationVO vo = new ConfirmationVO(DataStr.getString("error.10152", itemName), "", 1);
                    ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
                }
            }
            else if (currentPayType == "friendpoint")
            {
                ConfirmationVO vo = new ConfirmationVO(DataStr.getString("playerInfo.friendPoint.confirmation"), "", 1);
                ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
            }
        }
        else
        {
            if (openPayment)
            {
                PaymentProxy payProxy = (PaymentProxy)ApplicationFacade.Instance.RetrieveProxy("PaymentProxy");
                payProxy.Payouts();
            }
            else
            {
                if( clickHandler != null ){
                    clickHandler(data);
                }
            }
        }
    }
}
