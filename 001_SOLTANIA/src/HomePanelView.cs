/*
 * Unity component behind the home screen. Awake clones the beginner-offer widget and the system
 * message container from prefabs and parks them inactive; HomePanelMediator then drives the view
 * through public setters for the boss marker, player info, secretary tips and system messages.
 * Boss and player-info clicks are raised as events for the mediator, while gift box and
 * event-center clicks call proxies directly. As action handler of the message container, it
 * switches between the standalone secretary and the open message list. It also owns the lazily
 * created FTE card reward intro, whose release restores the boss marker from bBossAppeared.
 */
using ValnoVia.Core;
using System;
using UnityEngine;

public class HomePanelView : MonoBehaviour, IActionHandler
{
    public UILabel userLevel;
    public UIPanel levelBall;
    public UILabel secretaryTips;
    public GameObject secretoryTipObj;
    public HomeFTE homeFTE;
    public GameObject bossAppeared;
    /// <summary>
    /// Remembers SetBossAppear's decision so the marker can be restored after the card reward intro
    /// hides it.
    /// </summary>
    bool bBossAppeared;
    public InboxTip inbox;
    public NumberTip numberTip;
    public BeginnerHomeWidget bgwdtPrefab;
    /// <summary>
    /// Runtime instance cloned from bgwdtPrefab in Awake; any value assigned in the editor is
    /// replaced there.
    /// </summary>
    public BeginnerHomeWidget bgwdt;
    public GameObject secretaryObj;
    public EXT_UITexture secretaryIcon;
    public GameObject systemMsgNew;
    public SystemMessageCon msgConPrefab;
    public SystemMessageCon msgCon;
    public GameObject miniGame;
    public OTA_UITexture miniGameIcon;
    public GameObject BeginOfferRoot;
    public NumberTip numberTipPrefab;
    public NumberTip achieveTipPrefab;
    public NumberTip dailyquestTipPrefab;
    public GameObject PointParent;
    public Card LeadAvatar;
    public ButtonsChain ButtonsChainMenu;
    public HomeButtonChain homeButtonChain;
    public ABP2 aBP;
    public FTECardRewardIntroView FTECardRewardIntroViewPrefab;
    public FTECardRewardIntroView FTECardRewardIntroViewObj;
    public EventCenterButton ecBtn;
    public UISprite bannerSp;
    /// <summary>
    /// Static, so it is shared by all views; only SetFTECardReward changes it.
    /// </summary>
    private static bool bIsFTECardRewardShowing;
    public GameObject giftBox;
    public AchievementHomeTips AchievementTips;

    public event EventHandler<EventArgs> bossClickHandler;
    public event EventHandler<EventArgs> playerInfoHandler;
    public event EventHandler<EventArgs> firstShow;

    void Awake()
    {
        this.bgwdt = UnityEngine.Object.Instantiate(bgwdtPrefab) as BeginnerHomeWidget;
        bgwdt.name = "2_BeginnerOffer";
        // Each clone is re-parented and reset to unit scale and a fixed local position, so the
        // prefab's own transform does not carry over.
        bgwdt.transform.parent = BeginOfferRoot.transform;
        bgwdt.transform.localScale = Vector3.one;
        bgwdt.transform.localPosition = Vector3.zero;
        bgwdt.gameObject.SetActive(false);

        this.msgCon = UnityEngine.Object.Instantiate(msgConPrefab) as SystemMessageCon;
        this.msgCon.transform.parent = this.transform;
        this.msgCon.transform.localScale = Vector3.one;
        this.msgCon.transform.localPosition = new Vector3(0, 0, -5);
        this.msgCon.gameObject.SetActive(false);
        // Registers this view as the container's action handler; handleAction below covers
        // "OpenSystemMsg" and "CloseSystemMsg".
        this.msgCon.actionHandler = this;
    }

    public void HideFacebookButton()
    {
        homeButtonChain.HideFacebookButton();
    }

    void Start()
    {
        // Raised once from Start; a handler subscribed after Start never receives it.
        if (firstShow != null)
        {
            firstShow(this, new EventArgs());
        }
    }

    public void SetBossAppear(LoadInfoVO vo, PlayerInfo pInfo)
    {
        this.bossAppeared.gameObject.SetActive(false);
        this.bBossAppeared = false;
        // The marker is hidden first, then shown only when both inputs and a non-empty boss list
        // exist and stage 0 is still incomplete.
        if (vo == null || pInfo == null || vo.bossList == null || vo.bossList.Length <= 0 || FTEProxy.IsStageComplete(0))
        {

            return;
        }
        
        {
            this.bBossAppeared = true;
            this.bossAppeared.gameObject.SetActive(true);
        }
    }

    private void UpdateBossAppeared(bool bAppeared)
    {
        if (bAppeared)
        {
            this.bossAppeared.gameObject.SetActive(true);
        }
        else
        {
            this.bossAppeared.gameObject.SetActive(false);
        }
    }

    public void SetContext(LoadInfoVO vo)
    {
        // The load result is not read; this only refreshes player info and hides the gift box.
        this.UpdatePlayerInfo();
        giftBox.SetActive(false);
    }

    public void OnGiftBoxClicked(GameObject go)
    {
        SoundHelper.PlaySFX("UI/Sidebar/Left/Tap", 1);
        GiftBoxProxy retrieveProxy = ApplicationFacade.Instance.RetrieveProxy("GiftBoxProxy") as GiftBoxProxy;
        retrieveProxy.GetGiftBox();
    }

    public void UpdatePlayerInfo()
    {
        PlayerInfo player = PlayerInfoProxy.GetPlayerInfo();
        this.userLevel.text = player.level.ToString();
        Vector4 clipRange = this.levelBall.clipRange;
        // The exp bar scale is multiplied by 160 to give the clip height; for example, 0.25 gives
        // 40. Anything under 1 is raised to 1, so an empty bar keeps a 1-unit clip.
        clipRange.w = PlayerInfoProxy.Instance().GetExpBarScale(null) * 160f;
        if (clipRange.w < 1f)
        {
            clipRange.w = 1f;
        }
        this.levelBall.clipRange = clipRange;
        if (player.leaderCard != null)
        {
            LeadAvatar.setSmallCardId(player.leaderCard.id, true);
        }
        secretaryIcon.setTexturePath("FTE/head_" + PlayerInfoProxy.GetPlayerInfo().clan, false);

    }

    public void SetSecretaryTips(string text)
    {
        // Blank text, or an FTE help message on screen, hides the bubble instead.
        if (!FTEContextView.IsFTEHelpMsgShow && !string.IsNullOrEmpty(text))
        {
            this.secretaryTips.text = text;
            this.secretoryTipObj.SetActive(true);
        }
        else
        {
            this.secretoryTipObj.SetActive(false);
        }
    }

    public void CloseSecretaryTips(GameObject obj)
    {
        this.secretoryTipObj.SetActive(false);
    }

    public void HideSecretary()
    {
    }

    public void OnBossClick()
    {
        HDebug.Log("go to the boss list");
        SoundHelper.PlaySFX("UI/Button/Tap", 1);
        // HomePanelMediator handles this event in its OnBossClick.
        bossClickHandler(this, new System.EventArgs());
    }

    public void CloseSystemMsg()
    {
        this.msgCon.show(false);
    }

    public void onSecretaryClick()
    {
        this.msgCon.show(true);
    }

    public void SetSystemMsg(SystemMessageListVO vo)
    {
        this.msgCon.setMessageList(vo);
        if (vo.hasMsgs)
        {
            // userOpenStatus is set when the player opens the list in handleAction. New messages
            // reopen the list only in that case.
            if (SystemMessageCon.userOpenStatus)
            {
                this.onSecretaryClick();
            }
            else
            {
                this.CloseSystemMsg();
            }
        }
        else
        {
            this.CloseSystemMsg();
            // Without messages, the secretary shows in the animated background and the standalone
            // secretary object is hidden.
            AniBackground.ShowSecrectary(true);
            this.secretaryObj.SetActive(false);
        }

        // The unread marker follows the unread count even when the list is empty.
        systemMsgNew.SetActive(vo.UnReadMsg() > 0);
    }

    public void onGameCenterClick()
    {
        SoundHelper.PlaySFX("UI/Button/Tap", 1);
    }

    public void handleAction(string type, object data, object sender)
    {
        switch (type)
        {
            // Opening the list hides the standalone secretary and tip bubble and shows the
            // background secretary. Closing does the reverse and sets the unread marker from the
            // list passed in.
            case "OpenSystemMsg":
                {
                    SystemMessageCon.userOpenStatus = true;
                    this.secretaryObj.SetActive(false);
                    AniBackground.ShowSecrectary(true);
                    CloseSecretaryTips(null);
                    break;
                }
            case "CloseSystemMsg":
                {
                    SystemMessageListVO vo = data as SystemMessageListVO;
                    if (vo != null && vo.UnReadMsg() > 0)
                        this.systemMsgNew.SetActive(true);
                    else
                        this.systemMsgNew.SetActive(false);

                    this.secretaryObj.SetActive(true);
                    AniBackground.ShowSecrectary(false);
                    break;
                }
        }
    }

    public void OnMiniGameClick()
    {
    }

    public void OnLeadAvatarClick()
    {
        SoundHelper.PlaySFX("UI/Button/Tap", 1);
        if (playerInfoHandler != null)
        {
            playerInfoHandler(this, new System.EventArgs());
        }
        ButtonsChainMenu.Switch();
    }

    public void OnEventCenterClick()
    {
        EventCenterProxy eventproxy = ApplicationFacade.Instance.RetrieveProxy("EventCenterProxy") as EventCenterProxy;
        eventproxy.GetEventCenter();
    }

    public void ShowFTECardRewardIntro()
    {
        // Created on first use only when a prefab is assigned. Later calls reuse the instance
        // until ReleaseFTECardRewardIntroView destroys it.
        if (null == this.FTECardRewardIntroViewObj && null != this.FTECardRewardIntroViewPrefab)
        {
            this.FTECardRewardIntroViewObj = UnityEngine.Object.Instantiate(this.FTECardRewardIntroViewPrefab) as FTECardRewardIntroView;
            this.FTECardRewardIntroViewObj.transform.parent = this.gameObject.transform;
            this.FTECardRewardIntroViewObj.transform.localScale = Vector3.one;
            this.FTECardRewardIntroViewObj.transform.localPosition = new Vector3(0, 0, -410);
            this.FTECardRewardIntroViewObj.ResourceReleaseHandle += new EventHandler<SimpleEventArgs>(ReleaseFTECardRewardIntroView);
        }
        // Neither a prefab nor an instance exists, so nothing is shown.
        if (null == this.FTECardRewardIntroViewObj)
            return;

        UpdateBossAppeared(false);

        // The screen mask raised here is lowered again in ReleaseFTECardRewardIntroView.
        MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
        this.FTECardRewardIntroViewObj.gameObject.SetActive(true);
    }

    public GameObject GetFTECardRewardTrigger()
    {
        // Valid only after ShowFTECardRewardIntro has created the intro; after a release the field
        // is null.
        return this.FTECardRewardIntroViewObj.ContinueButton.gameObject;
    }

    public void ReleaseFTECardRewardIntroView(object obj, EventArgs args)
    {
        MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
        
        // Destroyed and cleared so the next ShowFTECardRewardIntro builds a fresh instance. The
        // boss marker then returns to what SetBossAppear last decided.
        Destroy(this.FTECardRewardIntroViewObj.gameObject);
        this.FTECardRewardIntroViewObj = null;

        UpdateBossAppeared(this.bBossAppeared);
    }

    public static bool IsFTECardRewardShowing()
    {
        return bIsFTECardRewardShowing;
    }

    public static void SetFTECardReward(bool bShow)
    {
        bIsFTECardRewardShowing = bShow;
    }
}
