/*
 * Drives the small arena screen: player stats, a horizontal list of rival entries, a chain-bonus
 * countdown and several dialogs. Awake creates the reward, ranking and refresh dialogs, a might
 * pool and the header info as children, and hooks the countdown. Start hands the shared
 * actionHandler to the dialogs and hides them, so actionHandler must be set before Start.
 * SetContent takes a FightingRoomVO, keeps it for later dialog calls, and fills the rivals and
 * labels. Battle clicks and timer clicks go out through actionHandler, and tip clicks go through
 * the notification facade.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ValnoVia.Core;
using PrideRo;

public class SmallArenaView : MonoBehaviour
{
    public IActionHandler actionHandler;
    public ArenaRivalListItem rivalPrefab;
    public PVPRewardDialog rewardPrefab;
    PVPRewardDialog rewardDlg;
    public PVPRankingDialog rankingPrefab;
    PVPRankingDialog rankingDlg;
    public ArenaMightPool              mightPoolPrefab;
    public ArenaMightPool              mightPool;
    public ArenaTopInfo                headerInfoPrefab;
    ArenaTopInfo                headerInfo;
    public RefreshPrompt refreshDlgPrefab;
    RefreshPrompt        refreshDlg;

    public GameObject        go_container;
    public UILabel           lb_name;
    public UILabel           lb_peroid;
    public UILabel           lb_points;
    public UILabel           lb_rank;
    public UILabel           lb_win;
    public UILabel           lb_lost;
    public UILabel           lb_streak;
    public UILabel           lb_chainBouns;
    public UILabel           lb_chainTimer;
    public UILabel           lb_StreakTip;
    public UISprite          sp_addBonus;
    public UISprite          sp_streakIcon;
    public DownCounting      go_timer;
    public GameObject        go_clicker;

    FightingRoomVO data;

    [NonSerialized]
    List<ArenaRivalListItem> rivalItems = new List<ArenaRivalListItem>();

    public GameObject go_list;

    /// <summary>
    /// The reward, ranking and refresh dialogs share one local position; the might pool stays
    /// hidden here.
    /// </summary>
    void Awake()
    {
        rewardDlg = Instantiate(rewardPrefab) as PVPRewardDialog;
        rewardDlg.transform.parent        = transform;
        rewardDlg.transform.localPosition = new Vector3(200f, -60f, -500f);
        rewardDlg.transform.localScale    = new Vector3(1, 1, 1);

        rankingDlg = Instantiate(rankingPrefab) as PVPRankingDialog;
        rankingDlg.transform.parent        = transform;
        rankingDlg.transform.localPosition = new Vector3(200f, -60f, -500f);
        rankingDlg.transform.localScale    = new Vector3(1, 1, 1);

        refreshDlg = Instantiate(refreshDlgPrefab) as RefreshPrompt;
        refreshDlg.transform.parent        = transform;
        refreshDlg.transform.localPosition = new Vector3(200f, -60f, -500f);
        refreshDlg.transform.localScale    = new Vector3(1, 1, 1);

        mightPool                       = Instantiate(mightPoolPrefab) as ArenaMightPool;
        mightPool.transform.parent      = transform;
        mightPool.transform.localScale  = Vector3.one;
        mightPool.gameObject.SetActive(false);

        headerInfo = Instantiate(headerInfoPrefab) as ArenaTopInfo;
        headerInfo.transform.parent        = transform;
        headerInfo.transform.localPosition = new Vector3(0f, 0f, -1f);
        headerInfo.transform.localScale    = new Vector3(1, 1, 1);


        // Each countdown tick refreshes the chain timer label through OnChainTimerBeat.
        go_timer.updateHandler += OnChainTimerBeat;
    }

    // Use this for initialization
    void Start()
    {
        // Clicks on go_clicker call OnTimerClick on this object by name.
        Utils.BindButtonClickEvent(go_clicker, "OnTimerClick", gameObject);

        rankingDlg.actionHandler = actionHandler;
        refreshDlg.actionHandler = actionHandler;
        rewardDlg.actionHandler  = actionHandler;
        rankingDlg.gameObject.SetActive(false);
        rewardDlg.gameObject.SetActive(false);
        refreshDlg.gameObject.SetActive(false);
    }

    public void ShowContainer(bool bShow)
    {
        go_container.gameObject.SetActive(bShow);
    }

    public void tryCloseRankingDialog()
    {
        if(rankingDlg.gameObject.activeSelf)
        {
            rankingDlg.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Must run before ShowRefreshPrompt or OnRewardsClick, which read the stored data. A negative
    /// rank shows as 0, and the chain label starts empty and is filled only when chainEnd is
    /// positive.
    /// </summary>
    public void SetContent(FightingRoomVO vo)
    {
        ShowContainer(true);
        data = vo;
        SetRivals(vo.rivals);
        SmallArenaVO smallArenaVO = vo.smallArena;
        Utils.SetLabel(lb_name, smallArenaVO.name);
        Utils.SetLabel(lb_points, smallArenaVO.points);
        Utils.SetLabel(lb_rank, Mathf.Max(0, smallArenaVO.rank));
        Utils.SetLabel(lb_win, smallArenaVO.win);
        Utils.SetLabel(lb_lost, smallArenaVO.fail);
        Utils.SetLabel(lb_chainBouns, "+" + smallArenaVO.streakBonus + "%");
        Utils.SetLabel(lb_chainTimer, string.Empty);
        string streakString = DataStr.getString("Arena.streak") + " " + smallArenaVO.streak;
        Utils.SetLabel(lb_streak, streakString);

        string peroidStr = Utils.FormatDowncount(vo.smallArena.downCount);
        Utils.SetLabel(lb_peroid, peroidStr);

        OnUsingItem(smallArenaVO.chainEnd);
        headerInfo.SetContent();

    }

    /// <summary>
    /// A positive chainEnd shows the timer label and starts the countdown from that many seconds;
    /// zero or less only hides the label and leaves the countdown value unchanged.
    /// </summary>
    public void OnUsingItem(int chainEnd)
    {
        bool hasChain = chainEnd > 0;
        lb_chainTimer.gameObject.SetActive(hasChain);
        if (hasChain)
        {
            go_timer.timeSecs = chainEnd;
            _UpdateTimer();
        }
    }

    /// <summary>
    /// Grows the list as needed but never shrinks it, so extra entries are hidden rather than
    /// destroyed. Example: with 3 entries and 5 rivals, entries 3 and 4 are created at x 783 and
    /// 1044; a later call with 2 rivals hides entries 2 to 4.
    /// </summary>
    public void SetRivals(ArenaRivalItemVO[] rivals)
    {
        if(rivalItems.Count < rivals.Length)
        {
            int i = rivalItems.Count;
            while (i < rivals.Length)
            {
                ArenaRivalItemVO riv = rivals[i];
                var rival = Instantiate (rivalPrefab) as ArenaRivalListItem;
                rival.transform.parent = go_list.transform;
                rival.transform.localScale = Vector3.one;
                rival.transform.localPosition = new Vector3(i * 261, 0, 0);

                rival.SetContent(riv);
                // Each entry is hooked to OnBattle only when created, because entries are reused
                // afterwards.
                rival.battleClickHandler += OnBattle;
                rivalItems.Add(rival);
                i++;
            }
        }

        for (int k = 0; k < rivalItems.Count; k++)
        {
            rivalItems[k].gameObject.SetActive(k < rivals.Length);
        }

        int m = 0;
        // Reapplies each rival to its entry by position, so reused entries show current data.
        foreach (ArenaRivalItemVO riv in rivals)
        {
            rivalItems[m++].SetContent(riv);
        }
    }

    public void ShowRankingDlg(ArenaRankingListVO vo)
    {
        rankingDlg.setList(vo, string.Empty);
    }

    public void ShowRefreshPrompt ( )
    {
        refreshDlg.ShowDlg(data.smallArena);
    }

    /// <summary>
    /// Once the countdown reaches zero, the chain timer label is hidden.
    /// </summary>
    public void OnChainTimerBeat ( object sender, SimpleEventArgs args )
    {
        _UpdateTimer();

        if ( go_timer.timeSecs == 0 )
        {
            OnUsingItem(0);
        }
    }

    private void _UpdateTimer ( )
    {
        Utils.SetLabel(lb_chainTimer, go_timer.GetFormatTimerWithDay());
        // Red when less than an hour (3600 s) is left, cyan otherwise.
        lb_chainTimer.color = go_timer.timeSecs < 3600 ? Color.red : Color.cyan;
    }

    /// <summary>
    /// Sends the clicked entry's rival data, with that entry as sender, to the handler as
    /// "ac_battle".
    /// </summary>
    public void OnBattle ( object sender, SimpleEventArgs args )
    {
        ArenaRivalItemVO vo = args.data as ArenaRivalItemVO;

        actionHandler.handleAction("ac_battle", vo, sender);
    }

    public void OnRewardsClick()
    {
        rewardDlg.ShowNewRewards(data.smallArena);
    }

    public void closeRewardDialog()
    {
        rewardDlg.show(false);
    }

    public void OnTimerClick()
    {
        actionHandler.handleAction("ac_use_item_1day", null, this);
    }

    /// <summary>
    /// This and the following might click handlers each open a confirmation with one localized tip
    /// through the "showConfirmation" notification, differing only in the string key.
    /// </summary>
    public void onDelayTimeClick ( GameObject obj )
    {
        ConfirmationVO data = new ConfirmationVO(DataStr.getString("arena.tip.timeremaining"), string.Empty, 1,
                                                    null, false);

        ApplicationFacade.Instance.SendNotification("showConfirmation", data);
    }

    public void onMight4Click ( GameObject obj )
    {
        ConfirmationVO data = new ConfirmationVO(DataStr.getString("arena.tip.loses"), string.Empty, 1,
                                                    null, false);

        ApplicationFacade.Instance.SendNotification("showConfirmation", data);
    }

    public void onMight3Click ( GameObject obj )
    {
        ConfirmationVO data = new ConfirmationVO(DataStr.getString("arena.tip.rank"), string.Empty, 1,
                                                    null, false);

        ApplicationFacade.Instance.SendNotification("showConfirmation", data);
    }

    public void onMight2Click ( GameObject obj )
    {
        ConfirmationVO data = new ConfirmationVO(DataStr.getString("arena.tip.wins"), string.Empty, 1,
                                                    null, false);

        ApplicationFacade.Instance.SendNotification("showConfirmation", data);
    }

    public void onMight1Click ( GameObject obj )
    {
        ConfirmationVO data = new ConfirmationVO(DataStr.getString("arena.tip.might"), string.Empty, 1,
                                                    null, false);

        ApplicationFacade.Instance.SendNotification("showConfirmation", data);

    }
}
