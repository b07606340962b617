/*
 * Fills one arena row from a SmallArenaVO and then drives a countdown on it. SetContent writes the
 * name, the local-time period and up to three requirement labels, then picks the pre-open, opening
 * or expired panel from the status. While pre-open, the DownCounting timer ticks into OnTimerTick,
 * which writes the remaining seconds back into the VO. When the timer reaches zero, it switches
 * the row to opening. The reward, enter and ladder clicks pass the VO to whoever subscribed. Awake
 * must run before SetContent, which needs the label list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ArenaListItem : MonoBehaviour {
    public UILabel lb_name;
    public UILabel lb_req1;
    public UILabel lb_req2;
    public UILabel lb_req3;
    public UILabel lb_period;
    public UILabel lb_leftDay, lb_leftHour, lb_leftMin;
    /// <summary>
    /// Fixed order req1, req2, req3, built in Awake; SetContent indexes it directly.
    /// </summary>
    private List<UILabel> mReqLables;

    public SmallArenaVO data;
    public UIImageButton btn_enter;
    public UISprite sp_enter;
    public UILabel lb_enter;
    public GameObject go_preOpen, go_openning, go_experied;
    public DownCounting go_timer;
    public UILabel lb_openDownCounting;

    public event EventHandler<SimpleEventArgs> rewardClickHandler;
    public event EventHandler<SimpleEventArgs> enterClickHandler;
    public event EventHandler<SimpleEventArgs> ladderClickHandler;

    void Awake()
    {
        mReqLables = new List<UILabel>();
        mReqLables.Add(lb_req1);
        mReqLables.Add(lb_req2);
        mReqLables.Add(lb_req3);
    }

    /// <summary>
    /// The tick handler writes into data, so SetContent must have run before the first tick.
    /// </summary>
    void Start()
    {
        // add tick event handler
        go_timer.updateHandler += OnTimerTick;
    }

    /// <summary>
    /// Pads to two digits, so 7 gives "07" and 12 gives "12".
    /// </summary>
    string _getFormatString(int t)
    {
        return t < 10 ? "0" + t : t.ToString();
    }

    public void SetContent(SmallArenaVO vo) {
        data = vo;

        // Clamps a negative countdown on the shared VO itself, so the day, hour and minute labels
        // never show negative parts.
        vo.downCount = Mathf.Max(0, vo.downCount);
        
        PrideRo.Utils.SetLabel(lb_name, vo.name);

        // get local time string.
        string timeFormat = "MM/dd HH:mm";
        string localStart = PrideRo.Utils.UTCTimeToLocalTime(vo.start, timeFormat, timeFormat);
        string localEnd = PrideRo.Utils.UTCTimeToLocalTime(vo.end, timeFormat, timeFormat);
        PrideRo.Utils.SetLabel(lb_period, localStart + " - " + localEnd);

        // Counts the labels used so far, so requirements fill the labels from the top without
        // gaps: limits [Level, unknown, Cost] fill req1 and req2 and leave req3 hidden.
        int enableLablesCount = 0;
        for (int i = 0; i < 3; ++i) {
            mReqLables[i].gameObject.SetActive(false);

            // Limits past the third are ignored; with fewer limits, the unused labels stay hidden.
            if (i >= vo.limit.Length) continue;
            ArenaReqVO limit = vo.limit[i];
            string key = null;
            // A Clan limit whose min is neither 1 nor 2 gets no key and is not shown.
            if (limit.type == "Clan") {
                key = limit.min == 1 ? "Arena.req.clan.camelot" :
                      limit.min == 2 ? "Arena.req.clan.druid" : null;
            }
            else if (limit.type == "Level") {
                key = "Arena.req.level";
            }
            else if (limit.type == "Cost") {
                key = "Arena.req.cost";
            }
            else if (limit.type == "Star")
            {
                key = "Arena.req.star";
            }
            if (!string.IsNullOrEmpty(key)) {
                UILabel lbReq = mReqLables[enableLablesCount++];
                PrideRo.Utils.SetLabel(lbReq, DataStr.getString(key, limit.min, limit.max));
                lbReq.gameObject.SetActive(true);
                // Locked requirements are grayed out.
                lbReq.color = limit.locked ? Color.gray : Color.white;
            }
        }

        CheckArenaStatus(vo);
    }

    void CheckArenaStatus(SmallArenaVO vo)
    {
        // An out-of-range status is replaced on the VO with 0 before the cast, so the enum cast
        // always gets a valid member.
        if (vo.arenaStatus < 0 || vo.arenaStatus >= ((int)ArenaStatusT.MAX))
        {
            vo.arenaStatus = 0;
        }
        ArenaStatusT status = (ArenaStatusT)vo.arenaStatus;
        go_preOpen.SetActive(status == ArenaStatusT.PREOPEN);
        go_openning.SetActive(status == ArenaStatusT.OPENNING);
        go_experied.SetActive(status == ArenaStatusT.EXPERIED);

        // An invalid arena hides the whole row, not just the panels.
        gameObject.SetActive(status != ArenaStatusT.INVAILD);

        if (status == ArenaStatusT.PREOPEN)
        {
            _SetPreOpen();
        }
        else if (status == ArenaStatusT.OPENNING)
        {
            _SetOpenning();
        }
    }

    void _SetPreOpen()
    {
        // Only seeds the timer here; the countdown label is filled in by OnTimerTick.
        go_timer.timeSecs = data.startDownCount;
    }

    void _SetOpenning()
    {
        // Splits the seconds: 90061 gives 90061/86400 = 1 day, (90061/3600)%24 = 1 gives "01"
        // hours, and (90061/60)%60 = 1 gives "01" minutes.
        PrideRo.Utils.SetLabel(lb_leftDay, data.downCount / 86400);
        PrideRo.Utils.SetLabel(lb_leftHour, _getFormatString((data.downCount / 3600) % 24));
        PrideRo.Utils.SetLabel(lb_leftMin, _getFormatString((data.downCount / 60) % 60));
        bool enabled = !data.isForbidden();
        lb_enter.color = enabled ? Color.white : Color.gray;
        btn_enter.isEnabled = enabled;
    }

    void OnTimerTick(object sender, SimpleEventArgs args)
    {
        lb_openDownCounting.text = go_timer.GetFormatTimer();
        // Stores the remaining seconds on the VO, so a later SetContent with the same VO resumes
        // from there.
        data.startDownCount = go_timer.timeSecs;
        // At zero the row switches to opening locally and shows the countdown already held in
        // downCount.
        if (go_timer.timeSecs == 0)
        {
            // HIDE GO_PREOPEN SHOW GO_OPENING.
            go_openning.SetActive(true);
            go_preOpen.SetActive(false);
            // MARK ARENA STATUS OPENNING
            data.arenaStatus = (int)ArenaStatusT.OPENNING;
            _SetOpenning();
        }
    }

    /// <summary>
    /// Each click sends this row's VO in SimpleEventArgs; with no subscriber nothing happens.
    /// </summary>
    public void OnClickRewards() {
        if (rewardClickHandler != null) {
            rewardClickHandler(this, new SimpleEventArgs(this.data));
        }
    }

    public void OnClickEnter() {
        if (enterClickHandler != null) {
            enterClickHandler(this, new SimpleEventArgs(this.data));
        }
    }


    public void OnClickLadder() {
        if (ladderClickHandler != null) {
            ladderClickHandler(this, new SimpleEventArgs(this.data));
        }
    }
}
