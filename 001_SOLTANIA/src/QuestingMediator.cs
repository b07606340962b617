/*
 * Drives one quest area's exploration loop as a PureMVC module mediator. An "enterQuest" reply
 * loads the area, with boss-type quests sent straight to a versus battle. A "questBeginWalk"
 * request spends AP and asks the quest proxy to move, and the "moveReply" answer is then played
 * out by OnViewEvent as a chain of states: drop items, NPC dialog, new cards, boss appearance,
 * city-event reward, level-up, stage complete, and finally back to readyExplore. Steps that open
 * another module leave state_ set, so OnRealSwitchedIn can resume the chain when the module
 * returns. ChangeMenu rebuilds the sidebar from enterData, overridden by moveData while a move is
 * in progress.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class QuestingMediator : ModuleMediator
{
    public const string NAME = "QuestingMediator";
    /// <summary>
    /// Current step of the exploration chain. OnRealSwitchedIn reads it to decide how to resume
    /// after another module (battle, card, level-up) hands control back.
    /// </summary>
    private QuestingState state_;
    /// <summary>
    /// Last successful quest-entry reply. Most handlers dereference it without a null check, so
    /// they rely on "enterQuest" having arrived first.
    /// </summary>
    private QuestEnterVO enterData;
    /// <summary>
    /// Reply for the move being played out. It is null between steps: "enterQuest" and "EndOneStep"
    /// clear it, and while it is set any further "moveReply" is ignored.
    /// </summary>
    private QuestMoveVO moveData;
    /// <summary>
    /// Set when a battle interrupted the step. "EndOneStep" then re-enters the same quest to
    /// refresh the data and clears the flag.
    /// </summary>
    private bool isDataDirty = false;
    /// <summary>
    /// Boss to fight at the "EndBossAppear" step. It is filled from limitedBoss on enter or move,
    /// or from the move's drop bossList, and cleared once its battle starts.
    /// </summary>
    private BossItemVO appearBoss = null;
    /// <summary>
    /// Set when an area reaches 100% progress, can advance, and is the map's final area.
    /// ShowStageComplete consumes it to play the stage-complete animation once.
    /// </summary>
    private bool completeFlag = false;
    private string questAmbienceName = string.Empty;
    /// <summary>
    /// Effect descriptors kept for the mediator's lifetime; only their show flag is toggled before
    /// each "set_sidebar_effect" notification.
    /// </summary>
    private SideButtonEffectVO exploreEffectVO;
    private SideButtonEffectVO nextEffectVO;

    public enum QuestingState
    {
        readyExplore = 0,
        moving,
        dropItem,
        npcDialog,
        teamBattle,
        cardAnim,
        bossAppear,
        bossBattle,
        levelUP,
        stageComplete,
        fadingOut,
        cityEventReward,
    }

    public QuestingMediator(QuestingView view)
        : base(NAME, view)
    {
        // Routes every view event into the same state machine that the notification handlers
        // drive.
        view.onViewEvent = this.OnViewEvent;
        this.exploreEffectVO = new SideButtonEffectVO("moveExplore", true, "explore");
        this.nextEffectVO = new SideButtonEffectVO("nextExplore", true, "explore");
    }
    
    /// <summary>
    /// Area ids seen while still incomplete, shared across instances. Example: an area entered at
    /// progress 80 is added; a later reply with progress 100 and canAdvance sends the
    /// "secretary_event_msg" once and removes it. An area first seen already complete is never
    /// added, so it never triggers that message.
    /// </summary>
    public static HashSet<string> unCompletedArea = new HashSet<string>();

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        // Extends the base module's interests, so the base notifications keep arriving through
        // base.HandleNotification.
        var res = base.ListNotificationInterests();
        res.Add("moveReply");
        res.Add("userInfoUpdate");
        res.Add("enterQuest");
        res.Add("questBeginWalk");
        res.Add("module_quest_next");
        res.Add("menu_option_quest_battle");
        res.Add("reward_dialog_closed");
        res.Add("getCityEventBossList");
        return res;
    }

    public override string GetModuleName()
    {
        return "module_questing";
    }

    public QuestEnterVO QuestEnterData
    {
        get { return this.enterData; }
    }

    public override void OnModuleSwitchedIn()
    {
        // The sidebar stays hidden until OnRealSwitchedIn moves it up one frame later.
        MainContainer.HideSideBar(true, null);
        MainContainer.SetBackground(null);
        // Resuming is deferred to a coroutine so it runs after the switch-in has finished, not
        // inside it.
        this.questinglView.StartCoroutine(OnRealSwitchedIn());
        AssetPool.Instance.Release(AssetPoolId.CARD_640);
        PlayerInfoProxy proxy = ApplicationFacade.Instance.RetrieveProxy(PlayerInfoProxy.NAME) as PlayerInfoProxy;

        SendNotification("notification_get_interstitial_ads");
    }
    
    public override void OnModuleSwitchedOut()
    {
        // Turns off the next/explore highlights so they do not stay lit in the module being
        // switched to.
        DisableSidebarEffect();
        MainContainer.SetCameraBackGround(UnityEngine.Color.black);

    }

    public override void HandleNotification(INotification notification)
    {
        // The base handler runs first for every notification; the switch below adds only the
        // quest-specific ones.
        base.HandleNotification(notification);

        switch(notification.Name)
        {
            case "enterQuest":
                {
                    QuestEnterVO data = notification.Body as QuestEnterVO;
                    // Only the two city-event errors abort the entry, with a timeout alert and no
                    // state change. Other non-OK codes are not handled here and continue as a
                    // normal entry.
                    if (data != null && data.logicCode != ELogicCode.OK)
                    {
                        switch (data.logicCode)
                        {
                            case ELogicCode.CITY_EVENT_END_ERROR:
                            case ELogicCode.CITY_EVENT_HIDE_ERROR:
                                CityEventCityDetailsView.ShowTimeOutAlert(true,true);
                                return;

                        }
                    }

                    this.enterData = data;
                    this.moveData = null;

                    // The stage resource name doubles as the ambience key, so the sound switches
                    // with each area.
                    PersistentSingleton<AudioManager>.Instance.CurrentQuestStageInternalName = data.res;
                    PersistentSingleton<AudioManager>.Instance.LoadAndPlayQuestStageAmbience();

                    // Boss quests show no map. The state is set to bossBattle so that, when the
                    // battle module returns, OnRealSwitchedIn pops back out to the quest area
                    // list.
                    if (data.questType == QuestType.boss)
                    {
                        // Without a limited boss, the quest continues by entering nextId as a
                        // normal quest; with neither, only the fade-in is finished.
                        if (data.limitedBoss != null && data.limitedBoss.Length > 0)
                        {
                            this.state_ = QuestingState.bossBattle;
                            BossItemVO boss = data.limitedBoss[0];
                            VersusProxy proxy = Facade.RetrieveProxy(VersusProxy.NAME) as VersusProxy;
                            proxy.EnterVersusBoss(boss.battleId.ToString(), data.questType, "quest");
                        }
                        else if (this.enterData.hasNext)
                        {
                            QuestProxy proxy = Facade.RetrieveProxy(QuestProxy.NAME) as QuestProxy;
                            proxy.EnterQuest(this.enterData.nextId, QuestType.normal);
                        }

                        this.questinglView.FadeInEnd();

                    }
                    else
                    {
                        this.state_ = QuestingState.readyExplore;

                        // Pushes the module only when it is not already showing, so re-entering
                        // the next area or refreshing data does not stack it twice.
                        if (!isActive)
                        {
                            Push(false, true);
                        }

                        this.questinglView.SetContent(data);

                        this.questinglView.FadeInMap(data.res);

                        // Starts caching the following area's resource early so the next fade-in
                        // does not wait on the download.
                        if (!string.IsNullOrEmpty(data.nextRes))
                        {
                            OTABundleVO vo = new OTABundleVO();
                            vo.url = OTA_UITexture.GetQuestResURL(data.nextRes);
                            vo.version = GDSProxy.Instance.GetOTAResVersion(data.nextRes, "2");
                            OTAResourceManager.Instance().BeginDownloadAndCache(new List<OTABundleVO>() { vo}, null, false);
                        }

                        // Records the area as incomplete so completion can be detected later, in
                        // this handler or in "moveReply".
                        if (data.progress < 100 || !data.canAdvance)
                        {
                            if (!unCompletedArea.Contains(data.id))
                            {
                                unCompletedArea.Add(data.id);
                            }
                        }

                        // The same rule as below holds here for the case where an area completes
                        // through a re-entry (for example after a battle) rather than a move. Both
                        // branches need the area to have been seen incomplete first.
                        if (data.progress == 100 && data.canAdvance && unCompletedArea.Contains(data.id))
                        {
                            if (data.isMapFinal)
                            {
                                this.completeFlag = true;
                            }
                            SendNotification("secretary_event_msg", "quest:" + data.id);
                            unCompletedArea.Remove(data.id);

                        }
                        if (data.limitedBoss != null && data.limitedBoss.Length > 0)
                        {
                            appearBoss = data.limitedBoss[0];
                        }
                        else
                        {
                            appearBoss = null;
                        }
                        ChangeMenu();
                        // When this entry completed the map's final area, the remaining steps are
                        // skipped: the chain jumps to "EndBattleBoss" and runs through reward,
                        // level-up and stage complete.
                        if (this.completeFlag)
                        {
                            this.OnViewEvent("EndBattleBoss");
                        }
                        
                        SendNotification("fte_command_msg", "fte_command_questing");
                    }
                }
                break;
            case "moveReply":
                {
                    // A move reply that arrives while an earlier one is still being played out is
                    // dropped.
                    if (moveData != null)
                        return;

                    QuestMoveVO data = notification.Body as QuestMoveVO; 
                    if (data.logicCode != ELogicCode.OK)
                    {
                        switch (data.logicCode)
                        {
                            case ELogicCode.CITY_EVENT_END_ERROR:
                            case ELogicCode.CITY_EVENT_HIDE_ERROR:
                                CityEventCityDetailsView.ShowTimeOutAlert(true, false);
                                return;
                        }
                    }

                    // moveData now overrides enterData in ChangeMenu. hasNext is also copied into
                    // enterData so it survives after moveData is cleared at "EndOneStep".
                    this.moveData = data;
                    if (moveData != null)
                    {
                        this.enterData.hasNext = moveData.hasNext;
                    }

                    this.questinglView.SetContent(data);

                    ChangeMenu();
                    DisableSidebarEffect();

                    // A new boss replaces appearBoss, but an empty list leaves the previous value
                    // in place, unlike "enterQuest".
                    if (data.limitedBoss != null && data.limitedBoss.Length > 0)
                    {
                        appearBoss = data.limitedBoss[0];
                    }

                    // The same completion check as in "enterQuest", applied to the move result.
                    if (data.progress == 100 && data.canAdvance && unCompletedArea.Contains(data.id))
                    {
                        if (data.isMapFinal)
                        {
                            this.completeFlag = true;
                        }
                        SendNotification("secretary_event_msg", "quest:" + data.id);
                        unCompletedArea.Remove(data.id);

                    }
                }
                break;
            case "questBeginWalk":
                {
                    // Walking is refused while fading out to the next area.
                    if (this.state_ == QuestingState.fadingOut) return;

                    PlayerInfoProxy proxy = Facade.RetrieveProxy(PlayerInfoProxy.NAME) as PlayerInfoProxy;
                    // The move request goes out only if the AP cost can be pre-spent. Touch is
                    // then disabled; ShowNpcDialog or ShowBossAppear turns it back on.
                    if (proxy.PreUseAP(this.enterData.costAP))
                    {
                        questinglView.PlayAniBgShake(0);

                        MainContainer.HideSideBar(false, null);
                        MainContainer.DisableTouch(true);

                        DisableSidebarEffect();
                        QuestProxy questProxy = Facade.RetrieveProxy(QuestProxy.NAME) as QuestProxy;
                        questProxy.Move(this.enterData.id, this.enterData.questType);
                    }
                }
                break;
            case "module_quest_next":
                {
                    // Guards against a repeated "next" press. The fade-out later raises
                    // "OnFadeOutEnd", which enters nextId.
                    if (this.state_ == QuestingState.fadingOut) return;

                    this.state_ = QuestingState.fadingOut;
                    this.questinglView.FadeOutMap();
                }
                break;
            case "menu_option_quest_battle":
                {
                    // A boss from the current move takes precedence over one from the area entry.
                    BossItemVO boss = null;
                    if (this.enterData.limitedBoss != null && this.enterData.limitedBoss.Length > 0)
                    {
                        boss = this.enterData.limitedBoss[0];
                    }
                    if (this.moveData != null && this.moveData.limitedBoss != null && this.moveData.limitedBoss.Length > 0)
                    {
                        boss = this.moveData.limitedBoss[0];
                    }
                    if (boss != null)
                    {
                        VersusProxy proxy = Facade.RetrieveProxy(VersusProxy.NAME) as VersusProxy;
                        proxy.EnterVersusBoss(boss.battleId.ToString(), this.enterData.questType, "quest");
                        this.state_ = QuestingState.bossBattle;
                    }
                }
                break;
            case "reward_dialog_closed":
                {
                    // Body must be an int. Type 0 refreshes the grade and, if the chain is waiting
                    // at cityEventReward, advances it to the level-up step.
                    int type = (int)notification.Body;
                    if (type == 0)
                    {
                        questinglView.UpdateCityEventNewGrade();
                        if (this.state_ == QuestingState.cityEventReward)
                        {
                            OnViewEvent("EndCityEventReward");
                        }
                    }
                }
                break;
            case "getCityEventBossList":
                {
                    if (this.enterData == null)
                    {
                        return;
                    }

                    // The request is forwarded only while the view is enabled and active, so it is
                    // skipped while another module is showing.
                    if (this.questinglView.enabled&& this.questinglView.gameObject.activeInHierarchy)
                    {
                        string cityId = this.enterData.id;
                        SendNotification("getCityEventBossListOfMap", cityId);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Rebuilds the sidebar tags. Example: hasNext false and canAdvance false gives the explore
    /// effect on, "next" hidden, "boss" shown, and "normal" hidden.
    /// </summary>
    public void ChangeMenu()
    {
        bool hasNext = this.enterData.hasNext;
        bool hasBoss = !this.enterData.canAdvance;
        // The sub-boss list comes only from the entry data; a move never changes it.
        bool hasSubBoss = ((this.enterData.extraCityEventData != null) && (this.enterData.extraCityEventData.bossList != null) && (this.enterData.extraCityEventData.bossList.Length > 0)) ;

        // During a move, its flags replace the entry's, since the move may have unlocked the next
        // area or cleared the boss.
        if (this.moveData != null)
        {
            hasNext = moveData.hasNext;
            hasBoss = !moveData.canAdvance;
        }

        if (hasNext)
        {
            SendNotification("showSideToolBarByTag", "next");
            this.nextEffectVO.show = true;
            SendNotification("set_sidebar_effect", this.nextEffectVO);
            this.exploreEffectVO.show = false;
            SendNotification("set_sidebar_effect", this.exploreEffectVO);
        }
        else
        {
            this.nextEffectVO.show = false;
            SendNotification("set_sidebar_effect", this.nextEffectVO);
            this.exploreEffectVO.show = true;
            SendNotification("set_sidebar_effect", this.exploreEffectVO);
            SendNotification("hideSideToolBarByTag", "next");
        }

        if (hasBoss)
        {
            SendNotification("showSideToolBarByTag", "boss");
        }
        else
        {
            SendNotification("hideSideToolBarByTag", "boss");
        }


        // City-event quests use their own boss list tag. The other tag is always hidden, and the
        // matching one is shown only when sub-bosses exist.
        string showTag = string.Empty;
        string hideTag = string.Empty;
        if (this.enterData.questType == QuestType.cityEvent)
        {
            hideTag = "bossList";
            showTag = "cityEventBossList";
        }
        else
        {
            hideTag = "cityEventBossList";
            showTag = "bossList";
        }
        SendNotification("hideSideToolBarByTag", hideTag);

        if (hasSubBoss)
        {
            SendNotification("showSideToolBarByTag", showTag);
        }
        else
        {
            SendNotification("hideSideToolBarByTag", showTag);
        }

        // The plain explore button appears only when there is neither a next area nor a blocking
        // boss.
        if (!hasNext && !hasBoss)
        {
            SendNotification("showSideToolBarByTag", "normal");
        }
        else
        {
            SendNotification("hideSideToolBarByTag", "normal");
        }

    }

    /// <summary>
    /// Briefly disables the explore and next buttons after a step so a quick tap cannot start a new
    /// move before the menu settles.
    /// </summary>
    public IEnumerator DisableMove()
    {
        MainContainer.EnableSideButtonByTag("normal", false);
        MainContainer.EnableSideButtonByTag("next", false);


        yield return new UnityEngine.WaitForSeconds(0.6f);

        MainContainer.EnableSideButtonByTag("normal", true);
        MainContainer.EnableSideButtonByTag("next", true);
    }

    public void DisableSidebarEffect()
    {

        this.nextEffectVO.show = false;
        SendNotification("set_sidebar_effect", this.nextEffectVO);
        this.exploreEffectVO.show = false;
        SendNotification("set_sidebar_effect", this.exploreEffectVO);

    }

    public IEnumerator OnRealSwitchedIn()
    {
        // Waits one frame before touching the sidebar or resuming the chain.
        yield return null;

        MainContainer.MoveUpSideBar("questing");

        // States not listed here need no resume. For example, dropItem and npcDialog are played
        // inside this module.
        switch (this.state_)
        {
            case QuestingState.readyExplore:
                ChangeMenu();
                break;
            case QuestingState.cardAnim:
                OnViewEvent("EndNewCardAnim");
                ChangeMenu();
                break;
            // Returning from an NPC battle: the data is marked for refresh, any pending boss is
            // discarded, and the chain continues at the new-card step.
            case QuestingState.teamBattle:
                isDataDirty = true;
                appearBoss = null;
                OnViewEvent("EndNpcDialog");
                break;
            // For boss-type quests, returning from the battle leaves the module and then shows the
            // quest area list. Otherwise the chain continues at the reward step and refreshes the
            // data at the end.
            case QuestingState.bossBattle:
                {
                    if (this.enterData.questType == QuestType.boss)
                    {
                        Pop(true);
                        // The area notification is delayed by 350 in the units
                        // FPSDisplay.SetTimeout uses, so it comes after the pop.
                        FPSDisplay.SetTimeout(350, () =>
                        {
                            SendNotification("module_quest_area");
                        });
                    }
                    else
                    {
                        isDataDirty = true;
                        OnViewEvent("EndBattleBoss");
                    }
                }
                break;
            case QuestingState.levelUP:
                OnViewEvent("EndLevelUp");
                ChangeMenu();
                break;
			// The reward dialog is still open, so the sidebar stays hidden until
			// "reward_dialog_closed" advances the chain.
			case QuestingState.cityEventReward:
				MainContainer.HideSideBar(true, null);
				break;
        }
    }

    /// <summary>
    /// Each step either waits for the view or another module to report the next event, or calls
    /// this method again directly when it has nothing to show, so a bare step runs straight through
    /// to "EndOneStep".
    /// </summary>
    public void OnViewEvent(string e)
    {
        switch (e)
        {
            case "StopWalk":
                this.state_ = QuestingState.dropItem;
                ShowDropItem();
                if (this.moveData != null)
                {
                    this.questinglView.SetDelayInfo(this.moveData);
                }
                break;
            case "EndItemAnim":
                this.state_ = QuestingState.npcDialog;
                ShowNpcDialog();
                break;
            case "CloseNpcDialog":
                // Assumes moveData is set, as the move chain guarantees. A talk with a battle id
                // starts an NPC team battle, and the chain resumes in OnRealSwitchedIn.
                if (this.moveData.drop != null && this.moveData.drop.talk != null && !string.IsNullOrEmpty(this.moveData.drop.talk.battleId))
                {
                    this.state_ = QuestingState.teamBattle;

                    VersusProxy proxy = Facade.RetrieveProxy(VersusProxy.NAME) as VersusProxy;
                    proxy.EnterVersusBoss(this.moveData.drop.talk.battleId, this.enterData == null ? QuestType.normal : this.enterData.questType, "quest");
                }
                else
                {
                    OnViewEvent("EndNpcDialog");
                }
                break;
            case "EndNpcDialog":
                this.state_ = QuestingState.cardAnim;
                ShowGetNewCard();
                break;
            case "EndNewCardAnim":
                this.state_ = QuestingState.bossAppear;
                if (this.moveData != null)
                {
                    this.questinglView.SetQuestCard(this.moveData.totalReward, this.moveData.card);
                }
                ShowBossAppear();

                break;
            case "EndBossAppear":
                // After a boss battle starts, the chain resumes through OnRealSwitchedIn's
                // bossBattle case.
                if (appearBoss != null)
                {
                    VersusProxy proxy = Facade.RetrieveProxy(VersusProxy.NAME) as VersusProxy;
                    proxy.EnterVersusBoss(appearBoss.battleId.ToString(), this.enterData == null ? QuestType.normal : this.enterData.questType, "quest");
                    appearBoss = null;
                    this.state_ = QuestingState.bossBattle;
                }
                else
                {
                    OnViewEvent("EndBattleBoss");
                }
                break;
            case "EndBattleBoss":
                this.state_ = QuestingState.cityEventReward;
                ShowCityEventRewardDialog();
                break;
            case "EndCityEventReward":
                this.state_ = QuestingState.levelUP;
                ShowLevelUp();
                break;
            case "EndLevelUp":
                this.state_ = QuestingState.stageComplete;
                ShowStageComplete();
                break;
            case "EndStageComplete":
                {
                    // Reached only after the stage-complete animation; it reloads the map list
                    // rather than returning to exploring.
                    QuestProxy proxy = Facade.RetrieveProxy(QuestProxy.NAME) as QuestProxy;
                    proxy.GetMaps();
                }
                break;
            case "EndOneStep":
                this.state_ = QuestingState.readyExplore;
                MainContainer.MoveUpSideBar("questing");
                ChangeMenu();
                questinglView.StartCoroutine(DisableMove());

                // After a battle, the area is re-entered to pick up the changed progress.
                // Otherwise the tutorial is told that a normal step ended.
                if (isDataDirty)
                {
                    QuestProxy proxy = Facade.RetrieveProxy(QuestProxy.NAME) as QuestProxy;
                    proxy.EnterQuest(this.enterData.id, this.enterData.questType);
                    isDataDirty = false;
                }
                else
                {
                    SendNotification("fte_command_msg", "fte_command_quest_step_end");
                }
                SendNotification("fte_command_msg", "fte_command_quest_move_end");
                // Clearing moveData here ends the step: ChangeMenu falls back to enterData and the
                // next "moveReply" is accepted.
                moveData = null;
                break;
            // Final step of "module_quest_next": with the old map faded out, the next area is
            // entered with the same quest type.
            case "OnFadeOutEnd":
                this.state_ = QuestingState.readyExplore;
                QuestProxy quest_proxy = Facade.RetrieveProxy(QuestProxy.NAME) as QuestProxy;
                quest_proxy.EnterQuest(this.enterData.nextId, this.enterData.questType);
                break;

        }
    }

    public void ShowDropItem()
    {
        if(this.moveData != null && this.moveData.drop != null)
        {
            // Each currency is passed to the view only when non-zero. The item list also carries
            // any city-event bonus score keyed by scoreId.
            if(this.moveData.drop.AP != 0)
            {
                this.questinglView.SetItem("AP", this.moveData.drop.AP, null, null);
            }
            if (this.moveData.drop.BP != 0)
            {
                this.questinglView.SetItem("BP", this.moveData.drop.BP, null, null);
            }
            if (this.moveData.drop.friendPoint != 0)
            {
                this.questinglView.SetItem("friendPoint", this.moveData.drop.friendPoint, null, null);
            }
            if(this.moveData.drop.itemList != null)
            {
                Dictionary<int, int > additionalRewardScore=null;                
                if (moveData.extraCityEventMove != null && moveData.extraCityEventMove.additionalScore != 0)
                {
                    additionalRewardScore = new Dictionary<int, int>();
                    additionalRewardScore.Add(moveData.extraCityEventMove.scoreId, moveData.extraCityEventMove.additionalScore);
                }
                this.questinglView.SetItem("dropitem", 0, this.moveData.drop.itemList, additionalRewardScore);
            }
        }            

        // The item animation plays even with nothing to show. Its end raises "EndItemAnim", so the
        // chain always advances.
        this.questinglView.PlayItemAnim();
    }

    public void ShowNpcDialog()
    {
        // Touch, disabled when the walk began, is turned back on here and again in ShowBossAppear.
        MainContainer.DisableTouch(false);

        if(this.moveData != null && this.moveData.drop != null && this.moveData.drop.talk!=null)
        {
            this.questinglView.ShowNpcDialog(this.moveData.drop.talk);

            // While tutorial stage 2 is incomplete, a talk reward with at least two cards of id
            // 2410 starts the evolve tutorial.
            bool isStageComplete = FTEProxy.IsStageComplete(2);
            if (!isStageComplete)
            {
                if (moveData.drop.talk.reward != null && moveData.drop.talk.reward.card != null)
                {
                    int count = 0;
                    foreach(DeckItemVO vo in moveData.drop.talk.reward.card)
                    {
                        if(vo.id == 2410)
                        {
                            count++;
                        }
                    }
                    if (count >= 2)
                    {
                        SendNotification("fte_command_msg", "fte_command_begin_evolve");
                    }
                }
            }
        }
        else
        {
            this.OnViewEvent("EndNpcDialog");
        }
    }

    public void ShowGetNewCard()
    {
        // Without new cards the step is skipped. Otherwise the new-card module runs, and
        // OnRealSwitchedIn raises "EndNewCardAnim" on return.
        if(this.moveData != null && this.moveData.drop != null && this.moveData.drop.cardList != null && this.moveData.drop.cardList.Length > 0)
        {
            SendNotification("module_get_new_card", this.moveData.drop.cardList);
        }
        else
        {
            this.OnViewEvent("EndNewCardAnim");
        }
    }

    public void ShowBossAppear()
    {
        MainContainer.DisableTouch(false);


        // A boss dropped by this move overrides any pending appearBoss. With no boss at all, the
        // battle step is skipped and the chain goes straight to the reward step.
        if (this.moveData != null && this.moveData.drop != null && this.moveData.drop.bossList != null && this.moveData.drop.bossList.Length > 0)
        {
            appearBoss = this.moveData.drop.bossList[0];
        }


        if (appearBoss != null)
        {
            this.questinglView.ShowBossAppear(appearBoss);
        }
        else
        {
            this.OnViewEvent("EndBattleBoss");
        }
    }


    public void ShowCityEventRewardDialog()
    {
        // When the view reports a dialog to show, the chain waits for "reward_dialog_closed";
        // otherwise it moves straight on.
        bool needShowDialog = this.questinglView.UpdateCityEventStatistic();

        if (!needShowDialog)
        {
            this.OnViewEvent("EndCityEventReward");
        }

    }


    public void ShowLevelUp()
    {
        PlayerInfoProxy proxy = ApplicationFacade.Instance.RetrieveProxy(PlayerInfoProxy.NAME) as PlayerInfoProxy;
		// When a level-up is being processed, the chain stops at levelUP, and OnRealSwitchedIn
		// later raises "EndLevelUp".
		if (proxy.LevelUpEventProcess())
	        {
	            this.state_ = QuestingState.levelUP;
				ChangeMenu ();
	        }
        else
        {
            this.OnViewEvent("EndLevelUp");
        }
    }

    public void ShowStageComplete()
    {
        // The flag is cleared before the animation so the stage-complete effect plays only once.
        // Without it the step simply ends.
        if (completeFlag)
        {
            completeFlag = false;
            this.questinglView.PlayStageComplete();
        }
        else
        {
            this.OnViewEvent("EndOneStep");
        }

    }

    public QuestingView questinglView
    {
        get { return this.ViewComponent as QuestingView; }
    }

}
