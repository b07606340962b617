using System;
using UnityEngine;

/// <summary>
/// Drives the on-screen quest walk: it fills quest name, progress, card slots and city-event
/// details from server replies, then plays a self-repeating reward chain and the background shake,
/// map fades, stage-complete and boss-appear effects, reporting each finished step as a string
/// through onViewEvent.
/// </summary>
public class QuestingView : MonoBehaviour
{
    public UILabel questName;
    public UILabel progress;
    public Card[] cards;
    public UISlider questProgress;
    public UILabel level;
    public UISlider expBar;
    public UILabel expNum;
    public UILabel goldNum;
    public UILabel itemCount1;
    public UISprite itemIcon1;
    public UILabel itemCount2;
    public UISprite itemIcon2;
    // item new tex
    public OTA_UITexture itemOTATex1;
    public EXT_UITexture itemTex1;
    public EXT_UITexture itemTex2;

    public GameObject itemShowRoot1;
    public GameObject itemShowRoot2;

    public Animation itemAnim1;
    public Animation itemAnim2;

    /// <summary>
    /// Pending reward amounts stored by SetContent(QuestMoveVO) and SetItem; PlayItemAnim shows one
    /// category per call and zeroes the counter it showed, so each amount is displayed once.
    /// </summary>
    private int expShow = 0;
    private int goldShow = 0;
    private int fpShow = 0;
    private int apShow = 0;
    private int bpShow = 0;
    /// <summary>
    /// Item id (as a numeric string) to count; PlayItemAnim removes one entry per call until it is
    /// empty.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, int> itemShow;
    /// <summary>
    /// Bonus part of a drop, keyed by integer item id; an entry is removed once shown next to its
    /// matching item.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, int> additionalItemDropInfo;

    /// <summary>
    /// Set by PlayItemAnim and read by BeginItemDropTween and EndAPBPFlyAnim: -1 nothing, 1 exp and
    /// gold, 2 ap, 3 bp, 4 friend points, 5 dropped item, 6 the city-event score item.
    /// </summary>
    private int currItemAnimType = -1;

    public NpcDialogView dialogPrefab;
    private NpcDialogView dialog;
    public GameObject dialogRoot;

    public Animation aniBg;
    /// <summary>
    /// Shake loop state: nShakeCount counts finished shake clips, and bShaking lets the loop
    /// continue until it is cleared or the count reaches 10.
    /// </summary>
    private int nShakeCount = 0;
    private bool bShaking = true;

    public TweenScale stageCompleteAnim;
    public EXT_UITexture stageCompleteTex;

    public Animation aniBossAppear;
    public UILabel bossAppearText;

    public UITexture backGround;
    public UITexture backGroundMove;
    public OTA_UITexture backGround_ota;
    public OTA_UITexture backGroundMove_ota;
    /// <summary>
    /// lastMapRes is only written inside OnAniBgEnd, when it already holds a non-empty name that
    /// differs from mapRes.
    /// </summary>
    private string mapRes = string.Empty;
    private string lastMapRes = string.Empty;

    public GameObject mapScale;
    public GameObject[] canHideObject;

    public Action<string> onViewEvent;

    public GameObject clicked1;
    public GameObject clicked2;

    public CityEventCityDetailsView CityEventDetailsView = null;

    /// <summary>
    /// Item id of the city-event score currency, taken from scoreId on quest entry; -1 means no
    /// city event is active.
    /// </summary>
    private int CityEventCurrencyItemID = -1;

    /// <summary>
    /// City-event grade state: Crt* holds the reward tier currently shown and the latest known
    /// scores and ranks, while Next* caches a later tier that UpdateCityEventStatistic promotes
    /// once the player's score reaches CrtGradeScore.
    /// </summary>
    private QuestType CurrentQuestType;
    private int CrtGradeScore;
    private QuestRewardNewVO CrtGradeRewardVO;
    private int CrtScoreOfPlayer;
    private int CrtRankOfPlayer;
    private int CrtScoreOfAlliance;
    private int CrtRankOfAlliance;

    private int NextGradeRewardScore;
    private QuestRewardNewVO NextGradeRewardVO;
    private bool bCityEventNewRewardGrade = false;

    private void Awake()
    {
        // The NPC dialog is built once per view, parented under dialogRoot at zero local offset,
        // and its result is routed to NpcDialogClick.
        dialog = UnityEngine.Object.Instantiate(dialogPrefab) as NpcDialogView;
		dialog.transform.parent = dialogRoot.transform;
        dialog.transform.localPosition = Vector3.zero;
        dialog.eventHandler = NpcDialogClick;

        // Both click targets are optional; a missing one just gets no handler.
        if (clicked1 != null)
        {
            UIEventListener.Get(clicked1).onClick = OnClick1;
        }
        if (clicked2 != null)
        {
            UIEventListener.Get(clicked2).onClick = OnClick2;
        }
    }

    void OnDisable()
    {
        aniBossAppear.gameObject.SetActive(false);
        // Cancels pending coroutines (EndBossAppear, OnEndWalkingAnim), so their onViewEvent
        // messages are not sent if the view is disabled first; calls queued with Invoke are a
        // separate mechanism.
        StopAllCoroutines();
    }

    /// <summary>
    /// Shows the first maxCard slots and hides the rest; a shown slot without an id gets id 0
    /// marked unknown. Example: 5 slots, maxCard 3, cardIDs {"12"} gives slot 0 card 12, slots 1
    /// and 2 unknown, slots 3 and 4 hidden. Ids must be numeric strings, since int.Parse throws
    /// otherwise.
    /// </summary>
    public void SetQuestCard(int maxCard, string[] cardIDs)
    {
        for (int i = 0; i < cards.Length; i++)
        {
            if (i < maxCard)
            {
                cards[i].gameObject.SetActive(true);
                if ((cardIDs != null) && (i < cardIDs.Length))
                {
                    cards[i].setSmallCardId(int.Parse(cardIDs[i]), true);
                }
                else
                {
                    // unknown card id
                    cards[i].setSmallCardId(0, false);
                }
            }
            else
            {
                cards[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetContent(QuestEnterVO vo)
    {
        // reset content
        CityEventCurrencyItemID = -1;

        if (vo.success)
        {
            // A logic error code on a successful reply only raises the time-out alert (a static
            // call on the details view type) and returns before any field or label changes.
            if (vo.logicCode != ELogicCode.NONE)
            {
                switch (vo.logicCode)
                {
                    case ELogicCode.CITY_EVENT_END_ERROR:
                        CityEventCityDetailsView.ShowTimeOutAlert(false, false);
                        break;
                    case ELogicCode.CITY_EVENT_HIDE_ERROR:
                        CityEventCityDetailsView.ShowTimeOutAlert(true, false);
                        break;
                }

                return;
            }

            // name
            CurrentQuestType = vo.questType;

            // City events take their name and score data from extraCityEventData; other quests
            // look the name up by quest id.
            if (CurrentQuestType == QuestType.cityEvent)
            {
                questName.text = vo.extraCityEventData.name;

                // The reward tier is replaced only when the reply carries a non-empty reward list;
                // otherwise the previous CrtGradeRewardVO stays.
                CrtGradeScore = vo.extraCityEventData.nextRewardScore;

                if (vo.extraCityEventData.nextReward != null && vo.extraCityEventData.nextReward.Length > 0)
                    CrtGradeRewardVO = vo.extraCityEventData.nextReward[0];

                // -1 marks a value the server did not send, so the last known score or rank is
                // kept.
                if (vo.extraCityEventData.score != -1)
                    CrtScoreOfPlayer = vo.extraCityEventData.score;
                if (vo.extraCityEventData.rank != -1)
                    CrtRankOfPlayer = vo.extraCityEventData.rank;

                if (vo.extraCityEventData.allianceScore != -1)
                    CrtScoreOfAlliance = vo.extraCityEventData.allianceScore;
                if (vo.extraCityEventData.allianceRank != -1)
                    CrtRankOfAlliance = vo.extraCityEventData.allianceRank;

                if (CityEventDetailsView != null)
                {
                    CityEventDetailsView.gameObject.SetActive(true);

                    QuestRewardNewVO rewardVO = null;
                    if (vo.extraCityEventData.nextReward != null && vo.extraCityEventData.nextReward.Length > 0)
                        rewardVO = vo.extraCityEventData.nextReward[0];

                    CityEventCurrencyItemID = vo.extraCityEventData.scoreId;
                    CityEventDetailsView.SetContent(
                        vo.extraCityEventData.scoreId,
                        vo.extraCityEventData.score,
                        vo.extraCityEventData.rank,
                        vo.extraCityEventData.nextRewardScore,
                        rewardVO,
                        false,
                        vo.extraCityEventData.allianceScore,
                        vo.extraCityEventData.allianceRank);
                }
            }
            else
            {
                questName.text = DataStr.getString("quest.map.name." + vo.id);

                if (CityEventDetailsView != null)
                {
                    CityEventDetailsView.gameObject.SetActive(false);
                }
            }

            // progress
            if (vo.progress >= 0)
            {
                questProgress.gameObject.SetActive(true);
                progress.text = vo.progress.ToString() + "%";
                questProgress.sliderValue = vo.progress / 100.0f;
            }
            else
            {
                questProgress.gameObject.SetActive(false);
            }

            // cards
            SetQuestCard(vo.totalReward, vo.card);

            // Entering a quest cuts off any running shake loop and reward display, then syncs the
            // header with the player's stored data.
            StopAniBgShake();
            HideItemAnim();
            RefreshPlayerInfo();
        }
        else
        {
            HDebug.Log("xx  " + vo.message);
        }
    }

    public void SetContent(QuestMoveVO vo)
    {
        // The new-tier flag lasts only until the next move reply, which recomputes it here.
        bCityEventNewRewardGrade = false;
        if (vo.success)
        {
            // A move starts a new tier when it carries a reward list whose threshold differs from
            // the current one. Example: current threshold 100 and a move with nextRewardScore 200
            // sets the flag and caches tier 200 as Next*; UpdateCityEventStatistic applies it
            // later.
            bCityEventNewRewardGrade = (vo.extraCityEventMove != null
                && vo.extraCityEventMove.nextReward != null
                && vo.extraCityEventMove.nextReward.Length > 0
                && CrtGradeScore != vo.extraCityEventMove.nextRewardScore);

            if (vo.extraCityEventMove != null)
            {
                if (vo.extraCityEventMove.score != -1)
                    CrtScoreOfPlayer = vo.extraCityEventMove.score;
                if (vo.extraCityEventMove.rank != -1)
                    CrtRankOfPlayer = vo.extraCityEventMove.rank;

                if (vo.extraCityEventMove.allianceScore != -1)
                    CrtScoreOfAlliance = vo.extraCityEventMove.allianceScore;
                if (vo.extraCityEventMove.allianceRank != -1)
                    CrtRankOfAlliance = vo.extraCityEventMove.allianceRank;

                if (bCityEventNewRewardGrade)
                {
                    NextGradeRewardVO = vo.extraCityEventMove.nextReward[0];
                    NextGradeRewardScore = vo.extraCityEventMove.nextRewardScore;
                }
            }

            // City-event names came from the entry reply, so only normal quests refresh the name
            // here.
            if (CurrentQuestType != QuestType.cityEvent)
            {
                questName.text = DataStr.getString("quest.map.name." + vo.id);
            }

            // Exp and gold are only queued; the header labels change when the fly animations end,
            // through RefreshExp and RefreshGold.
            expShow = vo.exp;
            goldShow = vo.gold;

            StopAniBgShake();
            HideItemAnim();
        }
        else
        {
            HDebug.Log("xx  " + vo.message);
        }
    }

    // 延迟设置进度的
    public void SetDelayInfo(QuestMoveVO vo)
    {
        // Updates text and slider only; visibility stays as SetContent(QuestEnterVO) left it.
        if (vo.progress >= 0)
        {
            progress.text = vo.progress.ToString() + "%";
            questProgress.sliderValue = vo.progress / 100.0f;
        }
    }

    /// <summary>
    /// The name is matched case-insensitively and unknown names are ignored. For "dropitem" the
    /// dictionaries are stored by reference, so PlayItemAnim removes entries from the caller's own
    /// objects.
    /// </summary>
    public void SetItem(string itemName, int count, System.Collections.Generic.Dictionary<string, int> dropItem = null, System.Collections.Generic.Dictionary<int, int> additionalItemInfo = null)
    {
        switch (itemName.ToLower())
        {
            case "ap": apShow = count; break;
            case "bp": bpShow = count; break;
            case "friendpoint": fpShow = count; break;
            case "dropitem":
                {
                    itemShow = dropItem;
                    additionalItemDropInfo = additionalItemInfo;
                }
                break;
        }
    }

    public void FadeInMap(string mapName)
    {
        HDebug.Log("Questing map .... " + mapName);
        // Both background textures use the same resource and version.
        mapRes = mapName;
        int mapVer = GDSProxy.Instance.GetOTAResVersion(mapRes, "2");
        backGround_ota.SetQuestRes(mapRes, mapVer);
        backGroundMove_ota.SetQuestRes(mapRes, mapVer);

        // The map zooms from 1.2 to 1 over one second while the moving layer fades from
        // transparent to white; FadeInEnd is called by name through the tween callback, so the
        // string must match the method name.
        TweenScale tsf = TweenScale.Begin(mapScale, 1.0f, Vector3.one);
        tsf.from = new Vector3(1.2f, 1.2f, 1.0f);
        tsf.eventReceiver = gameObject;
        tsf.callWhenFinished = "FadeInEnd";

        TweenColor tcr = TweenColor.Begin(backGroundMove.gameObject, 1.0f, Color.white);
        tcr.from = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        // The static background stays hidden, with the camera cleared to black, until the zoom
        // ends.
        backGround.gameObject.SetActive(false);
        MainContainer.SetCameraBackGround(Color.black);
    }

    public void FadeOutMap()
    {
        // Mirrors FadeInMap: zooms out to 1.2 and fades the moving layer to transparent, then
        // FadeOutEnd reports "OnFadeOutEnd".
        TweenScale tsf = TweenScale.Begin(mapScale, 1.0f, new Vector3(1.2f, 1.2f, 1.0f));
        tsf.from = Vector3.one;
        tsf.eventReceiver = gameObject;
        tsf.callWhenFinished = "FadeOutEnd";

        TweenColor tcr = TweenColor.Begin(backGroundMove.gameObject, 1.0f, new Color(1.0f, 1.0f, 1.0f, 0.0f));
        tcr.from = Color.white;

        backGround.gameObject.SetActive(false);
        MainContainer.SetCameraBackGround(Color.black);
    }

    public void FadeInEnd()
    {
        backGround.gameObject.SetActive(true);
        MainContainer.SetCameraBackGround(Color.black);
    }

    private void FadeOutEnd()
    {
        // onViewEvent is called without a null check, so a listener must be assigned before any
        // step that reports through it.
        onViewEvent("OnFadeOutEnd");
    }

    public void RefreshPlayerInfo()
    {
        // Full header refresh; RefreshExp and RefreshGold below each update only their own part.
        var playerInfo = PlayerInfoProxy.GetPlayerInfo();
        level.text = playerInfo.level.ToString();
        expNum.text = PlayerInfoProxy.Instance().GetExpStringDesc();
        expBar.sliderValue = PlayerInfoProxy.Instance().GetExpBarScale();
        goldNum.text = playerInfo.gold.ToString();
    }

    public void RefreshExp()
    {
        var playerInfo = PlayerInfoProxy.GetPlayerInfo();
        level.text = playerInfo.level.ToString();
        expNum.text = PlayerInfoProxy.Instance().GetExpStringDesc();
        expBar.sliderValue = PlayerInfoProxy.Instance().GetExpBarScale();
    }

    public void RefreshGold()
    {
        var playerInfo = PlayerInfoProxy.GetPlayerInfo();
        goldNum.text = playerInfo.gold.ToString();
    }

    /// <summary>
    /// item表演
    /// </summary>        
    public void PlayItemAnim()
    {
        // Each call first resets both display slots, their animations and screen offsets, then
        // shows the highest-priority pending category: exp with gold, then ap, bp, friend points,
        // and finally dropped items. The fly chain ends in EndItemDropTween, which calls this
        // again after 0.3 seconds, so the loop repeats until nothing is pending and "EndItemAnim"
        // is raised.
        currItemAnimType = -1;

        this.itemAnim1.gameObject.SetActive(false);
        this.itemAnim2.gameObject.SetActive(false);
        this.itemShowRoot1.gameObject.transform.localPosition = Vector3.zero;
        this.itemShowRoot2.gameObject.transform.localPosition = Vector3.zero;
        this.itemIcon1.gameObject.SetActive(true);
        this.itemTex1.gameObject.SetActive(false);
        this.itemOTATex1.gameObject.SetActive(false);

        // Offsets return to zero here so a pair layout from the previous call does not carry over
        // to a single-slot display.
        ScreenAdapter adp1 = this.itemAnim1.gameObject.GetComponent<ScreenAdapter>();
        adp1.adp_offset.x = 0;
        adp1.adp_offset.y = 0;
        adp1.ReAdjust();

        ScreenAdapter adp2 = this.itemAnim2.gameObject.GetComponent<ScreenAdapter>();
        adp2.adp_offset.x = 0;
        adp2.adp_offset.y = 0;
        adp2.ReAdjust();

        // Exp and gold always appear together in two slots placed 150 units left and right of
        // center, even when one of them is 0.
        if (expShow > 0 || goldShow > 0)
        {
            currItemAnimType = 1;

            this.itemAnim1.gameObject.SetActive(true);
		    this.itemAnim1.Play();
            SoundHelper.PlaySFX("SFX/Quest/Appear/Experience", 1);//经验
		    this.itemCount1.text = "+" + expShow.ToString();
		    this.itemIcon1.spriteName = "common_icon_exp";	
            this.itemIcon1.MakePixelPerfect();
		    
            this.itemAnim2.gameObject.SetActive(true);
		    this.itemAnim2.Play();
            SoundHelper.PlaySFX("SFX/Quest/Appear/Gold", 1);
		    this.itemCount2.text = "[FFFFFF]+" + goldShow.ToString();
		    this.itemIcon2.spriteName = "common_icon_gold_b";
		    this.itemIcon2.gameObject.SetActive(true);
            this.itemIcon2.MakePixelPerfect();

            adp1.adp_offset.x = -150;
            adp1.ReAdjust();
            adp2.adp_offset.x = 150;
            adp2.adp_offset.y = 0;
            adp2.ReAdjust();

            expShow = 0;
            goldShow = 0;
        }
        else if (apShow > 0)
        {
            this.itemAnim1.gameObject.SetActive(true);
            // Rewind restarts the clip from its first frame for the single-slot categories.
            this.itemAnim1.Rewind();
            this.itemAnim1.Play();
            SoundHelper.PlaySFX("SFX/Quest/Appear/Stamina", 1);//体力

            currItemAnimType = 2;
		    this.itemCount1.text = "+" + apShow.ToString();
		    this.itemIcon1.spriteName = "chrome_ap_icon_b";	
            this.itemIcon1.MakePixelPerfect();
		    apShow = 0;
        }
        else if (bpShow > 0)
        {
            this.itemAnim1.gameObject.SetActive(true);
            this.itemAnim1.Rewind();
            this.itemAnim1.Play();
            SoundHelper.PlaySFX("SFX/Quest/Appear/Mana", 1);//魔力

            currItemAnimType = 3;
		    this.itemCount1.text = "+" + bpShow.ToString();
		    this.itemIcon1.spriteName = "chrome_bp_icon_b";	
            this.itemIcon1.MakePixelPerfect();
		    bpShow = 0;
        }
        else if (fpShow > 0)
        {
            this.itemAnim1.gameObject.SetActive(true);
            this.itemAnim1.Rewind();
            this.itemAnim1.Play();
            SoundHelper.PlaySFX("SFX/Quest/Appear/Charms", 1);//友情

            currItemAnimType = 4;
            this.itemCount1.text = "+" + fpShow.ToString();
		    this.itemIcon1.spriteName = "common_icon_fp_b";
            this.itemIcon1.MakePixelPerfect();
		    fpShow = 0;
        }
        else if (null != itemShow && itemShow.Count > 0)
        {
            // Takes the first key the dictionary enumerates, and only that one is shown per call;
            // the key must be a numeric string for Convert.ToInt32 and int.Parse.
            string key = string.Empty;
            foreach (var i in itemShow)
            {
                key = i.Key;
                break;
            }

            this.itemAnim1.gameObject.SetActive(true);
            this.itemAnim1.Play();
            PlayItemSound(Convert.ToInt32(key));
            this.itemCount1.text = "+" + itemShow[key].ToString();

            // The sprite icon is hidden because item pictures use itemTex1 or itemOTATex1.
            this.itemIcon1.gameObject.SetActive(false);

            int itemID = int.Parse(key);
            currItemAnimType = 5;
            // In a city event, the score currency item gets type 6 so it flies to the score
            // counter instead of only spinning.
            if (CurrentQuestType == QuestType.cityEvent
                && itemID == CityEventCurrencyItemID)
            {
                currItemAnimType = 6;
            }

            if (ResourcePathConfig.IsOTAItem(itemID))
            {
                string objPath = string.Empty, matPath = string.Empty, miscPath = string.Empty;
                ResourcePathConfig.ItemPathConfig(1, itemID, ref objPath, ref matPath, ref miscPath);
                itemOTATex1.gameObject.SetActive(true);
                itemOTATex1.SetMiscRes(miscPath);
            }
            else
            {
                itemTex1.setTexturePath(TextureManager.Instance.GetItemPath(key));
                this.itemTex1.gameObject.SetActive(true);
            }

            // When part of the drop is a bonus, slot 2 shows the bonus in its color tag and slot 1
            // the rest. Example: itemShow["8"] = 10 and additionalItemDropInfo[8] = 3 show "+7"
            // and "+3", placed 60 units left and right with slot 2 raised by 10.
            if (additionalItemDropInfo != null && additionalItemDropInfo.Count > 0)
            {
                int count = 0;
                if (additionalItemDropInfo.TryGetValue(itemID, out count))
                {
                    this.itemAnim2.gameObject.SetActive(true);
                    this.itemAnim2.Play();
                    SoundHelper.PlaySFX("SFX/Quest/Appear/Gold", 1);
                    this.itemCount2.text = "[FFB005]+" + count.ToString();

                    int itemCount = (itemShow[key] - count);
                    this.itemCount1.text = "+" + itemCount.ToString();

                    this.itemIcon2.gameObject.SetActive(false);

                    adp1.adp_offset.x = -60;
                    adp1.ReAdjust();
                    adp2.adp_offset.x = 60;
                    adp2.adp_offset.y = 10;
                    adp2.ReAdjust();
                    additionalItemDropInfo.Remove(itemID);
                }
            }

            // Removing the key lets the next call move on to the next item.
            itemShow.Remove(key);
        }
        else
        {
            onViewEvent("EndItemAnim");
        }
    }

    public void OnDropItemAnimEnd()
    {
        // Invoke with zero delay hands the call to Unity's Invoke scheduler instead of running it
        // inline.
        Invoke("BeginItemDropTween", 0);
    }

    /// <summary>
    /// 根据itemid播放音效
    /// </summary>
    /// <param name="itemid"></param>
    public void PlayItemSound(int itemid)
    {
        string sound = string.Empty;
        // Ids 15 and 16 share one sound, and any id not listed gets the default.
        switch (itemid)
        {
            case 1: { sound = "SFX/Quest/Collect/Mana"; } break;
            case 4: { sound = "SFX/Quest/Collect/Charms"; } break;
            case 8: { sound = "SFX/Quest/Collect/Gold"; } break;
            case 15:
            case 16:
                sound = "SFX/Quest/Appear/Scroll";
                break;
            default:
                sound = "SFX/Quest/Collect/Stamina";
                break;
        }

        SoundHelper.PlaySFX(sound, 1);
    }

    /// <summary>
    /// 道具移动
    /// </summary>
    public void BeginItemDropTween()
    {
        string target = string.Empty;
        string spin = string.Empty;
        string callback = string.Empty;

        // Chooses where slot 1 flies and which callback continues the chain: 1 flies exp and then
        // flips and flies gold, 2 and 3 fly to their counters, 4 and 5 only flip in place, 6 flies
        // to the city-event score. For -1 nothing starts.
        switch (currItemAnimType)
        {
            case 1: target = "anim_target_exp"; callback = "EndExpFlyAnim"; spin = "spin2"; break;
            case 2: target = "anim_target_ap"; callback = "EndAPBPFlyAnim"; break;
            case 3: target = "anim_target_bp"; callback = "EndAPBPFlyAnim"; break;
            case 4: case 5: spin = "spin1"; break;
            case 6: target = "anim_target_cityEvent_score"; callback = "EndCityEventItemFlyAnim"; break;
        }

        if (!string.IsNullOrEmpty(target))
        {
            GameObject targetObject = GameObject.FindGameObjectWithTag(target);
            if (targetObject != null)
            {
                // The target's bounds are taken relative to the slot's parent, so the slot's local
                // position ends on the target's center; z -10 puts it in front.
                Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(this.itemShowRoot1.transform.parent, targetObject.transform);
                Vector3 pos = bound.center;
                pos.z = -10;

                TweenPosition tp = TweenPosition.Begin(this.itemShowRoot1.gameObject, 0.2f, pos);
                tp.eventReceiver = this.gameObject;
                tp.callWhenFinished = callback;
                tp.Play(true);
            }
            else
            {
                Debug.LogWarning("!Can't find the target " + target);
                // With no target, the callback runs at once so the chain still advances; only type
                // 1, which also has a spin, goes on to the flip below.
                this.gameObject.SendMessage(callback, this, SendMessageOptions.DontRequireReceiver);
                if (string.IsNullOrEmpty(spin))
                    return;
            }
        }

        switch (spin)
        {
            // Squashing the width to 0.1 and back once gives a 0.1 second flip, then
            // EndItemDropTween continues the loop.
            case "spin1":
                {
                    TweenScale spinScale = TweenScale.Begin(this.itemShowRoot1, 0.1f, new Vector3(0.1f, 1, 1));
                    spinScale.style = UITweener.Style.PingPongOnce;
                    spinScale.callWhenFinished = "EndItemDropTween";
                    spinScale.eventReceiver = this.gameObject;
                    spinScale.Play(true);
                }
                break;
            // For type 1 the gold slot flips while exp is flying; BeginGoldFlyAnim and
            // EndGoldFlyAnim drive the continuation, because EndExpFlyAnim never calls
            // EndItemDropTween.
            case "spin2":
                {
                    TweenScale spinScale2 = TweenScale.Begin(itemShowRoot2, 0.1f, new Vector3(0.1f, 1, 1));
                    spinScale2.style = UITweener.Style.PingPongOnce;
                    spinScale2.callWhenFinished = "BeginGoldFlyAnim";
                    spinScale2.eventReceiver = this.gameObject;
                    spinScale2.Play(true);
                }
                break;
        }
    }

    private void EndCityEventItemFlyAnim()
    {
        // Pulses the score counter to 1.2 and back; the panel's numbers change only through
        // UpdateCityEventStatistic.
        GameObject score = GameObject.FindGameObjectWithTag("anim_target_cityEvent_score");
        if (score != null)
        {
            TweenScale s1 = TweenScale.Begin(score, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
            s1.style = UITweener.Style.PingPongOnce;
            s1.Play(true);
        }

        Invoke("EndItemDropTween", 0.1f);
    }

    public void EndExpFlyAnim()
    {
        // The exp label is refreshed only when the target was found, while the counting sound
        // plays either way.
        this.itemAnim1.gameObject.SetActive(false);

        GameObject exp = GameObject.FindGameObjectWithTag("anim_target_exp");
        if (exp != null)
        {
            TweenScale s1 = TweenScale.Begin(exp, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
            s1.style = UITweener.Style.PingPongOnce;
            s1.Play(true);

            RefreshExp();
        }

        SoundHelper.PlaySFX("SFX/Quest/Experience", 1);//经验计数
    }

    public void BeginGoldFlyAnim()
    {
        GameObject gold = GameObject.FindGameObjectWithTag("anim_target_gold");
        if (gold != null)
        {
            // Gold flies to its counter the same way exp did, measured against itemShowRoot2's
            // parent.
            Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(this.itemShowRoot2.transform.parent, gold.transform);
            Vector3 pos = bound.center;
            pos.z = -10;

            TweenPosition tp = TweenPosition.Begin(this.itemShowRoot2.gameObject, 0.2f, pos);
            tp.callWhenFinished = "EndGoldFlyAnim";
            tp.eventReceiver = this.gameObject;
            tp.Play(true);

            SoundHelper.PlaySFX("SFX/ItemAnim", 1);//金币飞行
        }
    }

    public void EndGoldFlyAnim()
    {
        // Ends the exp-and-gold display: hides slot 2, pulses and refreshes the gold counter, then
        // continues the loop.
        this.itemAnim2.gameObject.SetActive(false);

        GameObject gold = GameObject.FindGameObjectWithTag("anim_target_gold");
        if (gold != null)
        {
            TweenScale s1 = TweenScale.Begin(gold, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
            s1.style = UITweener.Style.PingPongOnce;
            s1.Play(true);

            RefreshGold();
            SoundHelper.PlaySFX("SFX/Quest/Gold", 1);//金币计数
        }

        Invoke("EndItemDropTween", 0.1f);
    }

    public void EndAPBPFlyAnim()
    {
        string target = string.Empty;
        // Uses the same type-to-tag mapping as BeginItemDropTween for ap and bp.
        switch (currItemAnimType)
        {
            case 2: target = "anim_target_ap"; break;
            case 3: target = "anim_target_bp"; break;
        }

        if (!string.IsNullOrEmpty(target))
        {
            GameObject obj = GameObject.FindGameObjectWithTag(target);
            if (obj != null)
            {
                TweenScale s2 = TweenScale.Begin(obj, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
                s2.style = UITweener.Style.PingPongOnce;
                s2.Play(true);

                // RefreshPlayerInfo updates the level, exp and gold labels.
                RefreshPlayerInfo();
            }
        }

        // Reached even when no target was found, so the loop always continues from here.
        Invoke("EndItemDropTween", 0.1f);
    }

    public void EndItemDropTween()
    {
        HideItemAnim();
        // The 0.3 second gap between displays comes from this delay.
        Invoke("PlayItemAnim", 0.3f);
    }

    public void HideItemAnim()
    {
        this.itemAnim1.Stop();
        this.itemAnim2.Stop();
        this.itemAnim1.gameObject.SetActive(false);
        this.itemAnim2.gameObject.SetActive(false);
    }
	
	/// <summary>
	/// count sets where the shake counter starts, and OnAniBgEnd stops at 10. Example: count 0
	/// plays the clip 10 times if never stopped, while count 7 plays it 3 times.
	/// </summary>
	public void PlayAniBgShake(int count = 0)
    {
		bShaking = true;
        nShakeCount = count;
		aniBg.Play();
		PersistentSingleton<AudioManager>.Instance.PlayQuestAdvanceSfx();
	}
	
	public void StopAniBgShake()
    {
		// Clearing the flag does not cut the current clip; the loop stops when that clip ends in
		// OnAniBgEnd.
		bShaking = false;
	}
	
	public void OnAniBgEnd()
    {
        // Runs after each shake clip finishes; it repeats with a new sound while bShaking holds
        // and the count is under 10, otherwise it resets the background to rest and raises the
        // walk end.
        nShakeCount++;
        if (bShaking && nShakeCount < 10)
        {
            aniBg.Rewind();
            PersistentSingleton<AudioManager>.Instance.PlayQuestAdvanceSfx();
        }
        else
        {
            aniBg.Stop();
            aniBg.transform.localPosition = Vector3.zero;
            nShakeCount = 0;
            bShaking = false;
            OnShakingEnd();
            // The moving background takes the new map only when lastMapRes already holds a
            // different non-empty name.
            if (!String.IsNullOrEmpty(lastMapRes) && lastMapRes != mapRes)
            {
                int mapVer = GDSProxy.Instance.GetOTAResVersion(mapRes, "2");
                backGroundMove_ota.SetQuestRes(mapRes, mapVer);
                lastMapRes = mapRes;
            }
        }
    }
	
	public void OnShakingEnd()
    {
        StartCoroutine(OnEndWalkingAnim());
        // Sets the moving background's local scale to 1136 by 768.
        backGroundMove.gameObject.transform.localScale = new Vector3(1136, 768, 1);

    }

    public System.Collections.IEnumerator OnEndWalkingAnim()
    {
        // Waits one frame before raising "StopWalk"; OnDisable cancels the wait.
        yield return null;
        onViewEvent("StopWalk");
    }

    public void PlayStageComplete()
    {
        // The texture is loaded when the animation starts and unloaded in EndStageComplete two
        // seconds later, after the object is hidden.
        TextureHelper.SetTexture(stageCompleteTex, TextureManager.Instance.GetStageComplete());
        stageCompleteAnim.gameObject.SetActive(true);
        stageCompleteAnim.ResetToBegin();
        stageCompleteAnim.Play(true);
        Invoke("EndStageComplete", 2.0f);
    }

    public void EndStageComplete()
    {
        stageCompleteAnim.gameObject.SetActive(false);
        onViewEvent("EndStageComplete");
        TextureHelper.UnloadTexture(stageCompleteTex);
    }

    public void HideUI()
    {
		// Every entry of canHideObject must be non-null, since each one is deactivated without a
		// check.
		foreach(GameObject i in canHideObject)
        {
			i.SetActive(false);
		}

        if (CityEventDetailsView != null)
        {
            CityEventDetailsView.gameObject.SetActive(false);
        }

		MainContainer.ActiveApBp(false);
        MainContainer.HideSideBar(true);
        ApplicationFacade.Instance.SendNotification("show_chat", false);
    }

    public void ShowUI()
    {
		foreach(GameObject i in canHideObject)
        {
			i.SetActive(true);
		}

        // In a city event the details panel returns in place of the progress bar.
        if (CityEventDetailsView != null && CurrentQuestType == QuestType.cityEvent)
        {
            CityEventDetailsView.gameObject.SetActive(true);
            questProgress.gameObject.SetActive(false);
        }

		MainContainer.ActiveApBp(true);
        ApplicationFacade.Instance.SendNotification("show_chat", true);

	}

    public void ShowBossAppear(BossItemVO boss)
    {
        // The UI stays hidden for the two seconds of the animation; EndBossAppear restores it and
        // raises "EndBossAppear" unless OnDisable stops the coroutine first.
        HideUI();
		
		aniBossAppear.gameObject.SetActive(true);
        aniBossAppear.Rewind();
        aniBossAppear.Play();
		SoundHelper.PlaySFX("SFX/Quest/BossAppear", 1);
        StartCoroutine(EndBossAppear());
    }

    public System.Collections.IEnumerator EndBossAppear()
    {
        yield return new WaitForSeconds(2.0f);

        ShowUI();
        aniBossAppear.gameObject.SetActive(false);
        onViewEvent("EndBossAppear");
    }

    /// <summary>
    /// 显示NPC对话框
    /// </summary>
    /// <param name="talk"></param>
    public void ShowNpcDialog(TalkVO talk)
    {
        dialogRoot.SetActive(true);
        dialog.SetContent(talk);
    }

    public void NpcDialogClick(bool ok)
    {
        // The dialog closes and "CloseNpcDialog" is raised whatever the ok value is.
        dialogRoot.SetActive(false);
        onViewEvent("CloseNpcDialog");
    }

    /// <summary>
    /// clicked1 opens the gold confirmation and clicked2 the exp confirmation.
    /// </summary>
    public void OnClick1(GameObject obj)
    {
        var vo = new ConfirmationVO(DataStr.getString("chrome.gold.confirmation"), string.Empty, 1);
        ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
    }

    public void OnClick2(GameObject obj)
    {
        var vo = new ConfirmationVO(DataStr.getString("chrome.exp.confirmation"), string.Empty, 1);
        ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
    }

    public void UpdateCityEventNewGrade()
    {
        // Same as UpdateCityEventStatistic with its result dropped.
        UpdateCityEventStatistic();
    }

    public bool UpdateCityEventStatistic()
    {
        // Returns false without updating anything when no details panel is assigned.
        if (CityEventDetailsView == null)
            return false;

        // Pushes the cached scores, ranks and current tier to the panel through the overload
        // without the score item id.
        CityEventDetailsView.SetContent(
                CrtScoreOfPlayer,
                CrtRankOfPlayer,
                CrtGradeScore,
                CrtGradeRewardVO,
                false,
                CrtScoreOfAlliance,
                CrtRankOfAlliance);

        //捕捉条件并且有新的奖励档位
        if (bCityEventNewRewardGrade && CrtScoreOfPlayer >= CrtGradeScore)
        {
            MainContainer.ShowCityEventScoreReward(
                CrtGradeRewardVO, 
                CrtGradeScore,
                CityEventCurrencyItemID,
                CityEventDetailsView.gameObject.transform);

            CrtGradeRewardVO = NextGradeRewardVO;
            CrtGradeScore = NextGradeRewardScore;
            bCityEventNewRewardGrade = false;
            return true;
        }
        return false;
    }
}
