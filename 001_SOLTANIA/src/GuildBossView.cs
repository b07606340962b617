/*
 * Runs the guild boss battle screen on top of BaseFighting: it offers difficulty choices, plays
 * the fight, opens reward boxes and ends with the player's stage stats. SetContent hides every
 * child root and loads the boss scene additively in a coroutine. SetContentDelay then rebuilds the
 * screen when loading finishes or fails, or after a 5 second fallback. Choosing a difficulty sends
 * BeginFight, and the reply arrives through SetBattle, which plays the battle 0.8 seconds later. A
 * win loops OpenDropBox, ShowDropBox and CollectRewards over the boxes, then shows the stats;
 * closing them walks the background before ReEnterBoss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ValnoVia.Core;

using Object = UnityEngine.Object;

public class GuildBossView : BaseFighting {
    /// <summary>
    /// Seconds allowed for the scene bundle download before it is abandoned.
    /// </summary>
    private const float TimeoutForOneFile = 60f;

    public IActionHandler actionHandler;

    public GameObject[] childBoss;
    public GameObject[] childBossLock;
    public UISprite[] childBossOptionIcon;
    public GameObject childBossOption;
    /// <summary>
    /// Set when the options start animating away. It blocks difficulty clicks and quitting until
    /// SetContentDelay clears it.
    /// </summary>
    private bool isLeaving = false;

    public GameObject continueObj;
    public CountDown countDown;
    public UILabel continueCost;

    public HpSlider childBlood;
    public HpSlider sumBlood;
    public UILabel childBlood_num;
    public UILabel sumBlood_num;
    public UILabel sumBlood_percents;
    public GameObject subBlood;

    public UISprite difficultIcon;

    public EXT_UITexture[] giftBox;
    /// <summary>
    /// Index into battleData.box of the next box to open. ShowWinResult resets it, and it advances
    /// past empty boxes and after each shown box.
    /// </summary>
    private int giftBoxShowIndex;
    public CommonList giftResultList;

    private ViewBossVO viewData;
    private GuildBossBattle battleData;

    public GuildBossForce guildBossForce;
    public UIButtonMessage maskObject;

    public EXT_UITiledSprite border;

    public GameObject dialogRoot;
    public UILabel leaderName;
    public EXT_PrintWriter leaderMsg;
    public OTA_UITexture leaderIcon;

    public GameObject MeshBackgroundRoot;
    private MeshBackground meshBackground;
    /// <summary>
    /// www and bundle stay in fields so that ReleaseResource can dispose and unload them when the
    /// screen is disabled.
    /// </summary>
    private WWW www;
    private AssetBundle bundle;
    private float currDownloadingTime;

    public GameObject stageStat;
    public OTA_UITexture playerIcon;
    public UILabel myPerformanceSum;
    public UILabel myPerformance;
    public UILabel myCombatRank;
    public UILabel myRewardGroup;
    public CountDown leftTime;

    /// <summary>
    /// Direct children captured in Awake. SetContent hides them all, and SetContentDelay shows them
    /// again.
    /// </summary>
    private List<GameObject> allRoots = new List<GameObject>();

    public override void Awake()
    {
        base.Awake();        
        // HP changes reported by guildBossForce move the reward boxes, and base class battle
        // events go to OnBattleEvent.
        guildBossForce.OnHpChanged = UpdateDropBox;
        eventHandler = OnBattleEvent;

        for(int i = 0 ; i < transform.childCount ; ++ i)
        {
            allRoots.Add(transform.GetChild(i).gameObject);
        }
    }

    public void Start()
    {
        // Each box's parent is tweened to unit scale at z -30 over 0.3 seconds. UpdateDropBox and
        // OpenDropBox later reset these same tweens and replay them, which needs at least three
        // giftBox entries.
        Vector3 endPos = new Vector3(0, 0, -30);

        TweenScale.Begin(giftBox[0].transform.parent.gameObject, 0.3f, Vector3.one);
        TweenPosition.Begin(giftBox[0].transform.parent.gameObject, 0.3f, endPos);

        TweenScale.Begin(giftBox[1].transform.parent.gameObject, 0.3f, Vector3.one);
        TweenPosition.Begin(giftBox[1].transform.parent.gameObject, 0.3f, endPos);

        TweenScale.Begin(giftBox[2].transform.parent.gameObject, 0.3f, Vector3.one);
        TweenPosition.Begin(giftBox[2].transform.parent.gameObject, 0.3f, endPos);
    }

    /// <summary>
    /// The download starts with callDelaySetContent false, so a successful load shows nothing by
    /// itself. A background that is already present, or a failed download, still calls
    /// SetContentDelay.
    /// </summary>
    private void OnEnable() {
        giftBox[0].setTexturePath("UI/dropBox_01", false);
        giftBox[1].setTexturePath("UI/dropBox_02", false);
        giftBox[2].setTexturePath("UI/dropBox_03", false);
        StartCoroutine(DownloadMeshBackground(false));
    }

    /// <summary>
    /// Frees the box textures and the loaded scene, so the next enable downloads and loads the
    /// scene again.
    /// </summary>
    private void OnDisable() {
        for (int i = 0; i < giftBox.Length; ++i) {
            TextureHelper.UnloadTexture(giftBox[i]);
        }
        ReleaseResource();
    }

    public void SetContent(ViewBossVO vo)
    {
        viewData = vo;

        foreach(var root in allRoots)
        {
            root.SetActive(false);
        }

        // Fallback: if loading takes longer than 5 seconds, the content appears anyway.
        // SetContentDelay cancels this call when loading finishes first.
        Invoke("SetContentDelay", 5f);

        // Stops a download started by OnEnable or by an earlier SetContent, so only this coroutine
        // keeps loading.
        this.StopAllCoroutines();
        this.StartCoroutine(DownloadMeshBackground());
    }

    public void SetContentDelay()
    {
        // Cancels the pending fallback, so a load that finishes first is not followed by a second
        // timed run.
        this.CancelInvoke("SetContentDelay");
 
        foreach(var root in allRoots)
        {
            root.SetActive(true);
        }

        // The roots are shown even without data; everything below needs viewData.
        if (viewData == null)
            return;
        ViewBossVO vo = viewData;

        this.SetBattleData(vo.battle);
        btnSkip.gameObject.SetActive(false);

        continueObj.SetActive(false);
        subBlood.SetActive(false);
        maskObject.gameObject.SetActive(false);
        childBossOption.SetActive(true);
        stageStat.SetActive(false);
        isLeaving = false;

        // Clearing battleData makes UpdateDropBox(0) below hide every reward box.
        battleData = null;

        // Buttons past the number of child bosses are hidden. With two childs and three buttons,
        // difficulties 1 and 2 show and the third is hidden.
        int childCount = vo.childs != null ? vo.childs.Length : 0;

        for(int i = 0 ; i < childBoss.Length ; ++ i)
        {
            if (i < childCount)
            {
                childBoss[i].SetActive(true);
                UILabel label = childBoss[i].GetComponentInChildren<UILabel>();
                label.text = DataStr.getString("guild.boss.difficulty_" + (i + 1));
                bool isLocked = vo.childs[i].locked;

                // The child entry rides on the listener as its parameter, and OnClickChildBoss
                // sends it with BeginFight.
                UIEventListener listener = UIEventListener.Get(childBoss[i]);
                listener.parameter = vo.childs[i];
                listener.onClick = OnClickChildBoss;

                // A locked difficulty loses its collider and press scaling, shows its lock and
                // uses the grey sprite, for example GuildBossOption_2_grey.
                childBoss[i].collider.enabled = !isLocked;
                childBossLock[i].SetActive(isLocked);
                childBoss[i].GetComponent<UIButtonScale>().enabled = !isLocked;
                if (!isLocked)
                {
                    childBossOptionIcon[i].spriteName = "GuildBossOption_" + (i + 1);
                }
                else
                {
                    childBossOptionIcon[i].spriteName = "GuildBossOption_" + (i + 1) + "_grey";
                }
            }
            else
            {
                childBoss[i].SetActive(false);
            } 
        }

        // HP 2500 of maxHP 10000 gives 0.25 and "25%". Mathf.Max keeps the label at 1% or more, so
        // even 0 HP reads "1%" here.
        float progress = (float)vo.battle.boss.HP / (float)vo.battle.boss.maxHP;
        sumBlood.sliderValue = progress;
        sumBlood_num.text = vo.battle.boss.HP.ToString();
        sumBlood_percents.text = Mathf.Max(1, (int)(progress * 100)).ToString() + "%";

        UpdateDropBox(0);
        // The remaining-time countdown shows only while leftTime is positive.
        if(vo.battle.boss.leftTime > 0)
        {
            leftTime.gameObject.SetActive(true);
            leftTime.CountDownSecond = vo.battle.boss.leftTime;
        }
        else
        {
            leftTime.gameObject.SetActive(false);
        }

        // The options stay hidden until BeginOptionAnim. A leader, or a player without the dialog,
        // gets them at once.
        childBossOption.SetActive(false);
        if(vo.isLeader)
        {
            dialogRoot.SetActive(false);
            BeginOptionAnim();
        }
        else if(vo.openDialog)
        {
            dialogRoot.SetActive(true);
            leaderMsg.SetText(DataStr.getString("guild.boss.brief", 
                PlayerInfoProxy.GetPlayerInfo().name, vo.guildName)); 
            leaderName.text = vo.leaderName;
            leaderIcon.SetLatestCardRes(vo.leaderCard.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.DEFAULT, false);
            // 说明对话
        }
        else
        {
            dialogRoot.SetActive(false);
            BeginOptionAnim();
        }
    }

    public void SetBattle(GuildBossBattle vo)
    { 
        battleData = vo;
        // A continueFlag of 1 skips the exit animation and leaves isLeaving unchanged.
        if (vo.continueFlag != 1)
        {
            LeaveOptionAnim();
        }
        // SetBattleDelay runs 0.8 seconds later, after the exit animation has begun.
        Invoke("SetBattleDelay", 0.8f);
    }

    public void SetBattleDelay()
    {
        this.SetBattleData(battleData.battle);
        this.Play();
        
        dialogRoot.SetActive(false);
        continueObj.SetActive(false);
        subBlood.SetActive(true);
        maskObject.gameObject.SetActive(false);
        // childId is used directly as the sprite suffix, so childId 2 picks GuildBossOption_2, the
        // same icon the second option button uses.
        difficultIcon.spriteName = "GuildBossOption_" + battleData.childId;
        stageStat.SetActive(false);

        btnSkip.gameObject.SetActive(false);
        // The boxes are placed for the boss's current HP ratio as the fight starts.
        UpdateDropBox((float)battleData.battle.boss.HP / (float)battleData.battle.boss.maxHP);
        MainContainer.DisableTouch(false);
    }

    public override string GetFightingType()
    {
        return "PVE";
    }

    public void OnClickChildBoss(GameObject obj)
    {
        if (actionHandler != null && !isLeaving)
        {
            actionHandler.handleAction("BeginFight", UIEventListener.Get(obj).parameter, null);
        }        
    }

    public void ShowWinResult(GuildBossBattle battle)
    {
        // The box sequence starts again from the first box.
        giftBoxShowIndex = 0;        
        OpenDropBox();
    }

    public void ShowDefeatedResult(GuildBossBattle battle)
    {
        if(actionHandler != null)
        {
            actionHandler.handleAction("LevelUpProcess", null, null);
        }

        // Shows the continue offer with its cooldown and gem cost.
        continueObj.SetActive(true);
        countDown.CountDownSecond = battle.continueCoolDown;
        continueCost.text = battle.continueCost.ToString();
    }

    public void OnContinue()
    {
        // With too few gems, the payment screen opens and the continue panel stays up. Otherwise
        // the panel closes before ContinueFight is sent.
        if(battleData.playerInfo.gems < battleData.continueCost)
        {
            PaymentProxy pp = ApplicationFacade.Instance.RetrieveProxy(PaymentProxy.NAME) as PaymentProxy;
            pp.Payouts();
            return;
        }
        continueObj.SetActive(false);
        if(actionHandler != null)
        {
            actionHandler.handleAction("ContinueFight", null, null);
        }
    }

    public void OnGiveUp()
    {
        ReEnterBoss();
    }

    public void ReEnterBoss()
    {
        if(actionHandler != null)
        {
            actionHandler.handleAction("ReEnterBoss", null, null);
        }
    }

    public void OnQuitBoss()
    {
        if(actionHandler != null && !isLeaving)
        {
            actionHandler.handleAction("QuitBoss", null, null);
        }
    }

    /// <summary>
    /// The boxes fill the last giftBox slots: with 3 slots and 2 boxes, startIndex is 1, so box 0
    /// uses slot 1 and box 1 uses slot 2. A box shows while scale times 100 is at most its progress
    /// and it has items. For example, scale 0.4 gives 40, so a box with progress 50 shows and one
    /// with progress 30 is hidden.
    /// </summary>
    public void UpdateDropBox(float scale)
    {
        if(battleData == null || battleData.box == null)
        {
            for(int i = 0 ; i < giftBox.Length ; ++ i)
            {
                giftBox[i].transform.parent.gameObject.SetActive(false);
            }
            return;
        }

        int startIndex = Mathf.Max(0, giftBox.Length - (battleData.box == null ? 0 : battleData.box.Length));

        if (battleData.box != null) {
            // The bound on i + startIndex drops boxes beyond the slot count, where startIndex is
            // already 0.
            for (int i = 0; i < battleData.box.Length && i + startIndex < giftBox.Length; ++i) {
                giftBox[i + startIndex].transform.parent.gameObject.SetActive(
                    scale * 100 <= battleData.box[i].progress && battleData.box[i].hasItems());
                TweenScale r_tweenScale = giftBox[i + startIndex].transform.parent.GetComponent<TweenScale>();
                TweenPosition r_tweenPos = giftBox[i + startIndex].transform.parent.GetComponent<TweenPosition>();
                // Resetting the tweens puts every box back at its starting pose before any box is
                // opened.
                r_tweenScale.ResetToBegin();
                r_tweenPos.ResetToBegin();
            }
        }
    }

    /// <summary>
    /// Empty boxes are skipped. The first box with items plays its tweens, shows the tap mask and
    /// schedules ShowDropBox in 3 seconds. The mask's functionName lets a tap call it sooner. When
    /// no box is left, the mask and sub HP bar are hidden and the stage stats open.
    /// </summary>
    public void OpenDropBox() {
        int startIndex = Mathf.Max(0, giftBox.Length - (battleData.box == null ? 0 : battleData.box.Length));
        while (battleData != null && battleData.box != null && giftBoxShowIndex < battleData.box.Length && giftBoxShowIndex + startIndex < giftBox.Length) {
            if (!battleData.box[giftBoxShowIndex].hasItems()) {
                ++giftBoxShowIndex;
            }
            else {
                TweenScale r_tweenScale = giftBox[startIndex + giftBoxShowIndex].transform.parent.GetComponent<TweenScale>();
                TweenPosition r_tweenPos = giftBox[startIndex + giftBoxShowIndex].transform.parent.GetComponent<TweenPosition>();
                r_tweenScale.ResetToBegin();
                r_tweenPos.ResetToBegin();

                r_tweenScale.Play(true);
                r_tweenPos.Play(true);
                maskObject.gameObject.SetActive(true);
                maskObject.functionName = "ShowDropBox";
                Invoke("ShowDropBox", 3);

                SoundHelper.PlaySFX("SFX/GuildRaid/Results", 1);
                return;
            }
        }
        maskObject.gameObject.SetActive(false);
        subBlood.SetActive(false);
        OpenStageStat();
    }

    /// <summary>
    /// Cancelling the timer stops the timed call once a tap has already run this step. The box's
    /// items are shown, its slot is hidden, the index advances, and CollectRewards is armed the
    /// same way.
    /// </summary>
    public void ShowDropBox() {
        this.CancelInvoke("ShowDropBox");
        giftResultList.gameObject.SetActive(true);
        giftResultList.SetContent(battleData.box[giftBoxShowIndex].items, null);
        int startIndex = Mathf.Max(0, giftBox.Length - battleData.box.Length);
        giftBox[startIndex + giftBoxShowIndex].transform.parent.gameObject.SetActive(false);
        ++giftBoxShowIndex;

        maskObject.functionName = "CollectRewards";
        Invoke("CollectRewards", 3);
    }

    /// <summary>
    /// Returns to OpenDropBox, which carries on from the advanced index. The three steps repeat
    /// until every box has been shown.
    /// </summary>
    public void CollectRewards() {
        this.CancelInvoke("CollectRewards");
        giftResultList.gameObject.SetActive(false);
        OpenDropBox();
    }

    /// <summary>
    /// Without a loaded background, the walk is skipped and the screen re-enters at once. With one,
    /// the background's OnEndWalk event reaches EndOfWalk when the walk ends.
    /// </summary>
    public void Walk()
    {
        if (meshBackground != null) {
            meshBackground.StartAnimation();
            SoundHelper.PlaySFX("SFX/GuildRaid/Advance", 1);
        }else {
            EndOfWalk();
        }
    }

    public void EndOfWalk()
    {
        ReEnterBoss();
    }

    public void OnBattleEvent(string msg)
    {
        // Victory and defeat only refresh the HP bars here. OnEndWalk comes from the
        // MeshBackground set up in DownloadMeshBackground.
        switch(msg)
        {
            case "OnVictory":
                UpdateBlood();
                break;
            case "OnDefeated":
                UpdateBlood();
                break;
            case "OnEndWalk":
                EndOfWalk();
                break;
        }
    }

    public void OnCloseDialog()
    {
        dialogRoot.SetActive(false);
        BeginOptionAnim();
    }

    public void BeginOptionAnim()
    {
        childBossOption.SetActive(true);
        // Speed 1 after Rewind plays the options clip forward from its start.
        animation["GuildBossOptions"].speed = 1;
        animation.Rewind();
        animation.Play();
    }

    public void LeaveOptionAnim()
    {
        // A negative speed started at the clip's end plays it backwards, so the options leave
        // along the path they came in by.
        animation["GuildBossOptions"].speed = -1;
        animation["GuildBossOptions"].time = animation["GuildBossOptions"].length;
        animation.Play();
        isLeaving = true;
    }

    /// <summary>
    /// Waits one frame, then uses a background root that is already present. Otherwise it waits for
    /// the cache, downloads the scene bundle at the version GDSProxy returns, loads the scene
    /// additively and attaches a MeshBackground to the scene camera.
    /// </summary>
    IEnumerator DownloadMeshBackground(bool callDelaySetContent = true) {
        yield return null;

        // MeshBackgroundRoot stays null until a scene is loaded here; ReleaseResource clears it
        // again.
        if (MeshBackgroundRoot != null)//already loaded
        {
            this.SetContentDelay();
            yield break;
        }
        if (viewData == null)
            yield break;

        string sceneName = viewData.bossScene;
        while (!Caching.ready)
            yield return null;
        string BundleURL = OTA_UITexture.GetSceneResURL(sceneName);
        int version = GDSProxy.Instance.GetOTAResVersion(sceneName, "5");
        currDownloadingTime = TimeoutForOneFile;
        www = WWW.LoadFromCacheOrDownload(BundleURL, version);
        // Each frame subtracts deltaTime from the 60 second budget. When it runs out, the loop
        // stops and the timeout is handled like a download error.
        while (!www.isDone)
        {
            currDownloadingTime -= Time.deltaTime;
            if (currDownloadingTime > 0)
                yield return null;
            else
                break;
        }

        if (www.error != null || currDownloadingTime <= 0)
        {
            Debug.LogError("Error on load scene " + BundleURL);
            www.Dispose();
            www = null;
            if (!callDelaySetContent || IsInvoking("SetContentDelay"))
                SetContentDelay();
            yield break;
        }

        // The bundle stays loaded because Application.LoadLevelAdditive needs the scene's bundle
        // loaded, and ReleaseResource unloads it later.
        bundle = www.assetBundle;
        if (bundle == null)
        {
            www.Dispose();
            www = null;
            if (!callDelaySetContent || IsInvoking("SetContentDelay"))
                SetContentDelay();
            yield break;
        }

        Application.LoadLevelAdditive(sceneName);

        // An additive level load finishes at the end of the frame, so the scene's objects can only
        // be found after yielding.
        yield return null;

        MeshBackgroundRoot = GameObject.Find("MeshBackgroundRoot");

        if (MeshBackgroundRoot != null)
        {
            Camera cam = MeshBackgroundRoot.GetComponentInChildren<Camera>();
            if (cam != null)
            {
                // The added MeshBackground reports its events to OnBattleEvent, which is how
                // OnEndWalk arrives.
                meshBackground = cam.gameObject.AddComponent<MeshBackground>();
                meshBackground.eventHandler = OnBattleEvent;
            }
        }

        if (www != null)
        {
            www.Dispose();
            www = null;
        }
        if (callDelaySetContent && IsInvoking("SetContentDelay"))
            SetContentDelay();
    }

    /// <summary>
    /// Destroys the scene root and unloads the bundle with true, which also destroys assets loaded
    /// from it. The screen is then left ready for a fresh download.
    /// </summary>
    void ReleaseResource()
    {
        if (MeshBackgroundRoot != null) {
            Object.DestroyObject(MeshBackgroundRoot);
            MeshBackgroundRoot = null;
            meshBackground = null;
        }

        if (www != null)
        {
            www.Dispose();
            www = null;
        }

        if (bundle != null)
        {
            bundle.Unload(true);
            bundle = null;
        }
    }

    public void UpdateBlood()
    {
        // The child bar is measured against the current battle boss's maxHP, and the total bar
        // against battleData.maxHP. For example, a total of 50 of 10000 gives 0.005 and reads "1%"
        // while HP is above 0; exactly 0 reads "0%".
        childBlood.sliderValue = (float)battleData.childHP / (float)battleData.battle.boss.maxHP;
        sumBlood.sliderValue = (float)battleData.HP / (float)battleData.maxHP;
        childBlood_num.text = battleData.childHP.ToString();
        sumBlood_num.text = battleData.HP.ToString();
 
        if (battleData.HP > 0) {
            sumBlood_percents.text = Mathf.Max(1, (int)(sumBlood.sliderValue * 100)).ToString() + "%";
        }
        else {
            sumBlood_percents.text = "0%";
        }

        // The boxes follow the child bar's ratio, not the total.
        UpdateDropBox(childBlood.sliderValue);
    }

    public void OpenStageStat()
    {
        if (actionHandler != null)
        {
            actionHandler.handleAction("LevelUpProcess", null, null);
        }

        stageStat.SetActive(true);

        int leaderCard = (PlayerInfoProxy.GetPlayerInfo() as PlayerInfo).leaderCard.imgID;
        border.spriteName = BorderSpriteName.getSpriteByBorderType2((PlayerInfoProxy.GetPlayerInfo() as PlayerInfo).leaderCard.borderType);
        playerIcon.SetLatestCardRes(leaderCard.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.DEFAULT, false);

        myPerformanceSum.text = battleData.my.performance.ToString();
        myPerformance.text = battleData.my.curPerformance.ToString();
        myCombatRank.text = battleData.my.rank.ToString();
        // The zero-based group maps to keys that start at 1, as on the result screen.
        myRewardGroup.text = DataStr.getString("guild.boss.rewardGroup_" + (battleData.my.group + 1));
    }

    /// <summary>
    /// Closing the stats starts the walk, and through it ReEnterBoss.
    /// </summary>
    public void CloseStageStat()
    {
        stageStat.SetActive(false);
        Walk();
    }

    public void OnGuildChat () {
        MainContainer.DisableTouch(false, 0.5f);
        ApplicationFacade.Instance.SendNotification(NotificationName.SHOW_CHAT_POPUP);
        // Opens the chat popup and sends ACTION_DISABLE_GLOBAL_CHAT 10 seconds later.
        FPSDisplay.SetTimeout(10, () => {
            ApplicationFacade.Instance.SendNotification(NotificationName.ACTION_DISABLE_GLOBAL_CHAT);  
        });
    }

    public void OnRaidStatus()
    {
        if(actionHandler != null)
        {
            actionHandler.handleAction("ViewStatus", null, null);
        }
    }
}
