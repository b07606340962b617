/*
 * Mediates between the home screen view and the rest of the application through PureMVC
 * notifications. It subscribes to view click events on registration. It reacts to load,
 * player-info, FTE, system-message, inbox and event-center notifications by updating badges and
 * panels on the view, and it sets up the screen each time the home module is switched in. The load
 * result stored from "loadInfoOk" is shared state that later feeds the boss marker, the boss click
 * and the offer checks, so those paths depend on that notification having arrived. A lock flag
 * holds back the screen rebuild, and a static switch-in counter triggers extra initialisation on
 * the fifth qualifying switch-in.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class HomePanelMediator : GameModuleMediator
{
    public const string NAME = "HomePanelMediator";
    /// <summary>
    /// Last load result, null until "loadInfoOk" arrives. It is stored even while locked, so a
    /// later switch-in and boss click still see it though the screen was not rebuilt.
    /// </summary>
    private LoadInfoVO loadInfoVO;
    /// <summary>
    /// Set from the bool body of "home_panel_lock". While true, a load result is stored but the
    /// home screen is not rebuilt from it.
    /// </summary>
    private bool locked;
    /// <summary>
    /// Static, so it counts qualifying switch-ins across all mediator instances for the life of the
    /// process. Only the value 5 triggers anything, so that block runs once.
    /// </summary>
    static int openTime = 0;

    public HomePanelMediator(HomePanelView view) : base("HomePanelMediator", view)
    {
       
    }

    public override string GetModuleName()
    {
        return "module_home";
    }

    public override void OnRegister()
    {
        base.OnRegister();
        // Connects the view's boss and player-info click events to this mediator. These are the
        // only view events subscribed here.
        this.homePanelView.bossClickHandler += new EventHandler<EventArgs>(this.OnBossClick);
        this.homePanelView.playerInfoHandler += new EventHandler<EventArgs>(this.OnPlayerInfoClick);
    }

    public override void HandleNotification(INotification notification)
    {
        // Base handling runs first for every notification; the switch then adds the home-specific
        // reactions.
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "menu_option_go_home":
                base.ClearStack();
                base.Push(false, true);
                return;

            case "home_panel_lock":
                // The body must be a boxed bool; any other body makes the unboxing throw.
                this.locked = (bool)notification.Body;
                return;

            case "loadInfoOk":
                this.loadInfoVO = notification.Body as LoadInfoVO;
                // When locked, the result is kept but the stack reset, view context, surprise
                // checks and stage-0 completion are all skipped until a load arrives unlocked.
                if (!this.locked)
                {
                    (base.Facade.RetrieveProxy("GameMessageProxy") as GameMessageProxy).unLock();
                    base.ClearStack();
                    base.Push(false, true);
                    this.homePanelView.SetContext(this.loadInfoVO);
                    this.CheckSurprise();
                    // When the first-time flow is switched off but stage 0 is not recorded as
                    // complete, stage 0 is reported complete through FTEProxy.
                    if (!FTEProxy.enableFTE && !FTEProxy.IsStageComplete(0))
                    {
                        FTEProxy proxy = base.Facade.RetrieveProxy("FTEProxy") as FTEProxy;
                        proxy.SendCompleteStage("0", null);
                    }
                }
                return;

            case "fte_ping_hint_object":
                // The body names a hint tag. Most tags are answered with "fte_pong_hint_object"
                // carrying the object to highlight. An unknown tag or a disabled view produces no
                // reply.
                if (this.homePanelView.enabled)
                {
                    string str = notification.Body as string;
                    if (str == "fte_tag_boss_appear")
                    {
                        base.SendNotification("fte_pong_hint_object", this.homePanelView.bossAppeared.gameObject, null);
                        return;
                    }
                    else if (str == "fte_tag_card_reward_intro_continue")
                    {
                        // The intro must be created first, because GetFTECardRewardTrigger reads
                        // its continue button from the instantiated intro.
                        this.homePanelView.ShowFTECardRewardIntro();
                        base.SendNotification("fte_pong_hint_object", this.homePanelView.GetFTECardRewardTrigger(), null);
                        return;
                    }
                    else if (str == "fte_card_reward_enter_quest")
                    {
                        base.SendNotification("fte_highlight_MSG_OK_BUTTON"); 
                        break; 
                    }
                    else if (str == "module_global_inventory")
                    {
                        // The highlighted object is the parent of the inventory numberTip, not the
                        // badge itself.
                        base.SendNotification("fte_pong_hint_object", this.homePanelView.numberTip.transform.parent.gameObject, null);
                        return;
                    }
                }
                return;

            case "secretary_event_msg":
                {
                    SecretaryProxy proxy2 = base.Facade.RetrieveProxy("Secretary") as SecretaryProxy;
                    proxy2.ProcessEvent(notification.Body as string);
                    return;
                }
            case "login_facebook_ok":
                {
                    break;
                }
            case "userInfoUpdate":
                {
                    PlayerInfo pinfo = notification.Body as PlayerInfo;
                    // The inbox badge is filled from the base class's inforProxy data, not from
                    // the notification body.
                    this.homePanelView.inbox.SetContent(base.inforProxy.data);

                    PlayerPrefsProxy retrieveProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
                    // Badge rule, repeated below for daily quests, unclaimed counts and switch-in.
                    // If the flag is not yet set, the badge shows the "new" text. Otherwise a
                    // positive count shows the number, and zero hides the badge. Example:
                    // ShowNewAchieve true with achievementNotClaimed 3 gives a badge reading 3.
                    if (!retrieveProxy.ShowNewAchieve)
                    {
                        this.homePanelView.achieveTipPrefab.SetContent(DataStr.getString("SystemMsg.new"));
                    }
                    else if (pinfo.achievementNotClaimed > 0)
                    {
                        this.homePanelView.achieveTipPrefab.updateNumber(pinfo.achievementNotClaimed);
                    }
                    else
                    {
                        this.homePanelView.achieveTipPrefab.gameObject.SetActive(false);
                    }
                    if (!retrieveProxy.ShowDailyQuest)
                    {
                        this.homePanelView.dailyquestTipPrefab.SetContent(DataStr.getString("SystemMsg.new"));
                    }
                    else if (pinfo.hasReward > 0)
                    {
                        this.homePanelView.dailyquestTipPrefab.updateNumber(pinfo.hasReward);
                    }
                    else
                    {
                        this.homePanelView.dailyquestTipPrefab.gameObject.SetActive(false);
                    }
                    // The player info on the view is refreshed only while this module is active;
                    // the badges above update regardless.
                    if (base.isActive)
                    {
                        this.homePanelView.UpdatePlayerInfo();
                    }
                    return;
                }
            case "fte_hint_msg_showed":
                {
                    // Pairs with the view's SetSecretaryTips, which also refuses to show the
                    // bubble while an FTE help message is up.
                    this.homePanelView.CloseSecretaryTips(null);
                    this.homePanelView.HideSecretary();
                    return;
                }
            case "notification_achi_unclaim_num":
                {
                    PlayerPrefsProxy proxy4 = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
                    if (!proxy4.ShowNewAchieve)
                    {
                        this.homePanelView.achieveTipPrefab.SetContent(DataStr.getString("SystemMsg.new"));
                    }
                    else if (((int)notification.Body) > 0)
                    {
                        this.homePanelView.achieveTipPrefab.updateNumber((int)notification.Body);
                    }
                    else
                    {
                        this.homePanelView.achieveTipPrefab.gameObject.SetActive(false);
                    }
                    return;
                }
            case "msg_sysmsg_reply":
                {
                    SystemMessageListVO vo = notification.Body as SystemMessageListVO;
                    this.homePanelView.SetSystemMsg(vo);
                    // With no messages, SecretaryProxy tips fill the bubble. With messages, the
                    // bubble is closed and SetSystemMsg decides whether the list opens.
                    if (!vo.hasMsgs)
                    {
                        this.SetSecretaryTips();
                        return;
                    }
                    this.homePanelView.CloseSecretaryTips(null);
                    return;
                }
            case "command_update_inbox_unread":
                {
                    // The body is the unread total as a boxed int. InboxButtonMediator reacts to
                    // the same notification for its own badge.
                    int body = (int)notification.Body;
                    homePanelView.inbox.updateNumber(body);
                    break;
                }
            case "getEventList":
                    {
                    EventCenterVO vo1 = notification.Body as EventCenterVO;
                    // A missing result or item array hides both the event-center button and its
                    // banner. Otherwise both are shown and the button is filled from the result.
                    if (vo1 == null || vo1.EventItems==null)
                    {
                        homePanelView.ecBtn.gameObject.SetActive(false);
                        homePanelView.bannerSp.gameObject.SetActive(false);
                    }
                    else
                    {
                        homePanelView.ecBtn.gameObject.SetActive(true);
                        homePanelView.bannerSp.gameObject.SetActive(true);
                        homePanelView.ecBtn.SetContent(vo1);
                    }
                    break;
                }

        }
    }
    /// <summary>
    /// These names decide which notifications reach HandleNotification. A case in the switch whose
    /// name is missing here, and missing from the base list, would never run.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add("loadInfoOk");
        list.Add("fte_ping_hint_object");
        list.Add("secretary_event_msg");
        list.Add("userInfoUpdate");
        list.Add("fte_hint_msg_showed");
        list.Add("msg_sysmsg_reply");
        list.Add("home_panel_lock");
        list.Add("menu_option_go_home");
        list.Add("fte_begin_step");
        list.Add("getEventList");
        list.Add("notification_achi_unclaim_num");
        list.Add("login_facebook_ok");
        list.Add("command_update_inbox_unread");
        return list;
    }

    public override void OnModuleSwitchedIn()
    {
        // Frees pooled assets and default textures each time the home module comes in, before the
        // screen is set up.
        AssetPool.Instance.Release();
        OTA_UITexture.ReleaseDefaultRes();

        ShowBackgroundAni();     
        SendNotification("home_panel_show", true);
        
        this.homePanelView.secretaryObj.SetActive(false);
        // Uses the stored load result. Before the first "loadInfoOk" it is null, and SetBossAppear
        // just keeps the boss marker hidden.
        this.homePanelView.SetBossAppear(this.loadInfoVO, this.inforProxy.data);
        RegisterJumpBIEvent("module_gallery");

        this.homePanelView.UpdatePlayerInfo();
        if (this.homePanelView.aBP != null)
            this.homePanelView.aBP.reset();

        SendNotification("fte_command_msg", "fte_command_chrome");
        
        SendNotification("notification_get_interstitial_ads");

        // Inbox and system-message setup, and the switch-in counter, are skipped while FTEStatus
        // is zero or below.
        if (playerProxy.FTEStatus > 0)
        {
            InitGameMsg();
            InitInbox();
            openTime += 1;
            if (openTime == 5)
            {
                SendNotification("module_INIT_facebook");
                // Extra ads initialisation also needs SystemInfo.systemMemorySize, which Unity
                // reports in megabytes, to exceed 400.
                if (SystemInfo.systemMemorySize > 400)
                {
                    Debug.Log("VELRIRIO.Chartboost");
                    ValnoVia.ADS.VELRIRIO.Chartboost();
                }
            }
        }

        PlayerInfo player1 = PlayerInfoProxy.GetPlayerInfo();

        // Raises the static ecVersion to the player's newer value, so showEventList is set once
        // per version increase. An equal or lower version leaves it untouched.
        if (player1.eventCenterVersion > EventCenterProxy.ecVersion)
        {
            EventCenterProxy.showEventList = true;
            EventCenterProxy.ecVersion = player1.eventCenterVersion;
        }
        PlayerPrefsProxy playerPrefsProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        // The inventory badge shows "new" when the global pack changed or the inventory flag is
        // unset. Otherwise it is hidden; unlike achievements, it never shows a count.
        if ((player1 != null && player1.globalPackChanged) || !playerPrefsProxy.ShowNewInventory)
        {
            this.homePanelView.numberTip.SetContent(DataStr.getString("SystemMsg.new"));
        }
        else
            this.homePanelView.numberTip.gameObject.SetActive(false);
        if (!playerPrefsProxy.ShowNewAchieve)
        {
            this.homePanelView.achieveTipPrefab.SetContent(DataStr.getString("SystemMsg.new"));
        }
        else if (player1.achievementNotClaimed > 0)
        {
            this.homePanelView.achieveTipPrefab.updateNumber(player1.achievementNotClaimed);
        }
        else
            this.homePanelView.achieveTipPrefab.gameObject.SetActive(false);

        // The event-center widgets are cleared and hidden before a new list is requested. The
        // "getEventList" reply shows them again when it carries items.
        if (player1 != null && player1.eventCenter)
        {
            if (homePanelView.ecBtn != null)
            {
                homePanelView.ecBtn.ClearEventsList();
                homePanelView.ecBtn.gameObject.SetActive(false);
                homePanelView.bannerSp.gameObject.SetActive(false);
            }

            EventCenterProxy ecpro = ApplicationFacade.Instance.RetrieveProxy("EventCenterProxy") as EventCenterProxy;
            ecpro.GetEventList();

            // Needs both the player's first-pop flag and the static flag. Clearing the static flag
            // limits the automatic event-center open to once per process.
            if (player1.firstEventCenterPop && EventCenterProxy.firstEventCenterPop == true)
            {
                ecpro.GetEventCenter();
                EventCenterProxy.firstEventCenterPop = false;
            }
        }

        // The "upgrade" side-bar tip stays marked new until IsFoilEntered is set, then it is
        // hidden.
        if (!playerPrefsProxy.IsFoilEntered)
        {
            SendNotification("set_side_bar_tip", new SideButtonTipVO("upgrade", SideButtonTipVO.Type.New));
        }
        else
        {
            SendNotification("hideSideToolBarTip", "upgrade");
        }

        // Tips appear only after the achievement entrance has been opened once and when
        // recommendId is not -1.
        if (playerPrefsProxy.ShowNewAchieve && player1.recommendId != -1)
        {
            this.homePanelView.AchievementTips.gameObject.SetActive(true);
            this.homePanelView.AchievementTips.SetContent(player1.achievementDescription);
        }
        else
        {
            this.homePanelView.AchievementTips.gameObject.SetActive(false);
        }
        AchievementProxy achievementProxy = ApplicationFacade.Instance.RetrieveProxy("achievement_proxy") as AchievementProxy;
        // Asks for the unclaimed achievements after the badge has already been set from the cached
        // player info above.
        achievementProxy.GetUnClaimeAchievement();
    }
    

    public override void OnModuleSwitchedOut()
    {
        // Mirrors OnModuleSwitchedIn. It turns the background animation off, announces the panel
        // as hidden, and clears the event-center widgets and achievement tips so a stale list is
        // not left behind.
        HideBackgroundAni();
        SendNotification("home_panel_show", false);

        if (homePanelView.ecBtn != null)
        {
            homePanelView.ecBtn.ClearEventsList();
            homePanelView.ecBtn.gameObject.SetActive(false);
            homePanelView.bannerSp.gameObject.SetActive(false);
            AssetPool.Instance.Release();
        }

        if(homePanelView.AchievementTips != null)
        this.homePanelView.AchievementTips.gameObject.SetActive(false);
    }
    private void OnBossClick(object target, EventArgs args)
    {
        // With the FTE server mode on and at least one boss loaded, the first boss battle is
        // entered directly with the "chrome_fte" source. Otherwise the boss list is requested.
        if (DServerConnection.enableFTEServer && this.loadInfoVO.bossList.Length > 0)
        {
            VersusProxy proxy = base.Facade.RetrieveProxy("VersusProxy") as VersusProxy;
            proxy.EnterVersusBoss(this.loadInfoVO.bossList[0].battleId.ToString(), QuestType.boss, "chrome_fte");
        }
        else
        {
            base.SendNotification("getBossList");
        }
    }

    private void OnGameCenterClick(object target, EventArgs args)
    {
        base.SendNotification("command_gamecenter_open");
    }

    private void OnGiftBoxClick(object target, EventArgs args)
    {
        GiftBoxProxy retrieveProxy = ApplicationFacade.Instance.RetrieveProxy("GiftBoxProxy") as GiftBoxProxy;
        retrieveProxy.GetGiftBox();
    }

    private void OnInboxClick(object target, EventArgs args)
    {
        base.SendNotification("module_inbox");
    }

    private void OnPlayerInfoClick(object target, EventArgs args)
    {
        base.SendNotification("module_player_info");
    }

    private void OnAchievementEntranceClick(object target, EventArgs args)
    {
        AchievementProxy achiProxy = ApplicationFacade.Instance.RetrieveProxy("achievement_proxy") as AchievementProxy;
        achiProxy.GetAchievements();
    }

    /// <summary>
    /// Typed view accessor; it yields null if the view component is not a HomePanelView.
    /// </summary>
    public HomePanelView homePanelView
    {
        get
        {
            return (this.ViewComponent as HomePanelView);
        }
    }

    public static void ShowBackgroundAni()
    {
        // Does nothing while player data is not loaded. Otherwise it sets depth-only camera
        // clearing and shows the clan's animated background, with the secretary layer switched
        // while stage 0 is incomplete.
        PlayerInfo info = PlayerInfoProxy.Instance().data;
        if (info != null)
        {
            MainContainer.SetCameraClearFlags(CameraClearFlags.Depth);
            MainContainer.SetBackground(null);
            AniBackground.SetBackground(info.clan);
            AniBackground.ChangeSecretaryLayer(!FTEProxy.IsStageComplete(0));
            AniBackground.Show(true);
        }
    }

    public static void HideBackgroundAni()
    {
        // Restores solid-colour clearing and hides the animated background, undoing
        // ShowBackgroundAni.
        MainContainer.SetCameraClearFlags(CameraClearFlags.SolidColor);
        AniBackground.Show(false);
    }

    private void InitInbox()
    {
        InboxProxy pxInbox = Facade.RetrieveProxy("InboxProxy") as InboxProxy;
        // Messages and notices are combined; for example, 2 unread messages and 3 notices give a
        // badge of 5.
        int unreadTotal = pxInbox.unreadMessage + pxInbox.unreadNotices;
        homePanelView.inbox.Init(unreadTotal);
    }

    private void InitGameMsg()
    {
        // A direct cast, so a proxy of another type throws here rather than yielding null.
        GameMessageProxy gameMessageProxy = (GameMessageProxy)base.Facade.RetrieveProxy("GameMessageProxy");
        gameMessageProxy.getSystemMessage();
    }

    private void CheckSurprise()
    {
        // All three checks below are skipped while the FTE screen is showing.
        if (loadInfoVO.beginOffer != null && !FTEMediator.bIsInFTEScreen)
        {
            SendNotification("check_begginer_offer", loadInfoVO.beginOffer);
        }
        if (!FTEMediator.bIsInFTEScreen)
        {
            // The user offer is sent when there are no login rewards or today's reward is not yet
            // collected (todayGot 0).
            if ((loadInfoVO.loginRewards == null || loadInfoVO.loginRewards.todayGot == 0) || loadInfoVO.loginRewards == null)
            {
                SendNotification("notification_update_seed_useroffer", loadInfoVO.userOffer);
            }
        }

        if (!FTEMediator.bIsInFTEScreen)
        {
            // Interstitial ads use the first-load trigger unless today's login reward was already
            // taken. Both null rewards and todayGot 0 request ads; any other todayGot does not.
            if (loadInfoVO.loginRewards != null)
            {
                SendNotification("show_login_rewards", loadInfoVO.loginRewards);
                if (loadInfoVO.loginRewards.todayGot == 0)
                {
                    SendNotification("notification_interstitial_ads_type", INTERSTITIALADS_TRIGGERTYPE.First_Load);
                    SendNotification("notification_get_interstitial_ads");
                }
            }
            else
            {
                SendNotification("notification_interstitial_ads_type", INTERSTITIALADS_TRIGGERTYPE.First_Load);
                SendNotification("notification_get_interstitial_ads");
            }
        }
    }

    public void SetSecretaryTips()
    {
        // Without a SecretaryProxy, the current tip is left unchanged.
        SecretaryProxy proxy = Facade.RetrieveProxy("Secretary") as SecretaryProxy;
        if (proxy != null)
        {
            this.homePanelView.SetSecretaryTips(proxy.GetTips());
        }
    }
}
