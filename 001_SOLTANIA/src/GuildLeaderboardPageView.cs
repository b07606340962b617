/*
 * Shows a paged guild leaderboard with a chooser for total, weekly and daily rankings. Start fills
 * the popup with the three localized labels and wires the background and popup clicks. OnEnable
 * selects the first entry each time the page is shown. OnSelectionChange and OnClickSeemore ask
 * the GuildProxy for a page. SetContent takes each reply: it clears rows on the first page, fills
 * the player's own guild row and header, appends one row per guild, and adds or drops the see-more
 * row.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildLeaderboardPageView : MonoBehaviour {

    public UILabel guildNameLabel;
    public UILabel guildRankLabel;
    public UIPopupList guildRankTypeList;
    public GuildScrollViewItem myRank;
    public UIGrid table;
    public UIDraggablePanel dragPanel;
    public UILabel rankTypeLabel;
    public GuildScrollViewItem itemPrefab;
    public List<GuildScrollViewItem> mList = new List<GuildScrollViewItem>();
    public GuildSeemoreItem seemoreItemPrefab;
    public GuildSeemoreItem seemoreItem;

    private GuildProxy gp;
    public GuildLookupVO lookupVO;
    /// <summary>
    /// Page size for each leaderboard request. The mediator also sends it when the tab opens, and
    /// SetContent compares the reply length to it to tell whether more pages remain.
    /// </summary>
    public static int LOOKUP_COUNT = 16;

    /// <summary>
    /// Text of the last chosen popup entry; OnClickSeemore matches it against the localized labels
    /// to pick which ranking to page through.
    /// </summary>
    private string m_curSelectedItem;
    /// <summary>
    /// 1 is total, 2 weekly, 3 daily; it starts at 1 because the mediator's tab request asks for
    /// the total ranking.
    /// </summary>
    public int rankType = 1;
    public GuildMainView parentView;
    public GuildDetailInfo guildProfile;
    public ArrowButton arrowBtn;
    public GameObject BG;

	// Use this for initialization
	void Start () {
        gp = ApplicationFacade.Instance.RetrieveProxy("GuildProxy") as GuildProxy;
        rankType = 1;
        if (guildRankTypeList != null) {
            guildRankTypeList.items.Add(DataStr.getString("guild.leaderboard.total"));
            guildRankTypeList.items.Add(DataStr.getString("guild.leaderboard.weekly"));
            guildRankTypeList.items.Add(DataStr.getString("guild.leaderboard.daily"));
        }
        UIEventListener.Get(BG).onClick = OnLBBGClicked; 
        UIEventListener.Get(guildRankTypeList.gameObject).onClick = OnPopupListClicked;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnLBBGClicked(GameObject go) {
        if(!gameObject.activeInHierarchy) { return; }
        // Tapping the background passes a deselect to the popup list so an open list closes,
        // unless this page is hidden.
        guildRankTypeList.OnSelect(false);
    }
    public void OnPopupListClicked(GameObject go) {
        if (arrowBtn != null) {
            arrowBtn.Click(go);
        }
    }

    void OnEnable() {
        if (guildRankTypeList != null && guildRankTypeList.items.Count > 0) {
            // Each time the page is shown the popup goes back to its first entry, the total
            // ranking.
            guildRankTypeList.selection = guildRankTypeList.items[0];
        }
    }

    private void OnSelectionChange(string item) {
        m_curSelectedItem = item;
        // Each branch requests page "0" only when the ranking actually changes, so re-picking the
        // current entry sends nothing; ClearList still runs after every pick.
        if (item == DataStr.getString("guild.leaderboard.total")) {
            if (rankType != 1) {
                gp.getGuildLeaderboard(string.Empty, "0", LOOKUP_COUNT, 1);
                rankType = 1;
            }
        }
        else if (item == DataStr.getString("guild.leaderboard.weekly")) {
            if (rankType != 2) {
                gp.getGuildLeaderboard(string.Empty, "0", LOOKUP_COUNT, 2);
                rankType = 2;
            }
        }
        else if (item == DataStr.getString("guild.leaderboard.daily")) {
            if (rankType != 3) {
                gp.getGuildLeaderboard(string.Empty, "0", LOOKUP_COUNT, 3);
                rankType = 3;
            }
        }
        ClearList();
    }

    void SetTopbarMightLabelByType(int type)
    {
        // Any type other than 1 or 2 gets the daily label.
        string strType = string.Empty;
        if (type == 1)
            strType = "guild.leaderboard.total";
        else if (type == 2)
            strType = "guild.leaderboard.weekly";
        else
            strType = "guild.leaderboard.daily";
        PrideRo.Utils.SetLabel(rankTypeLabel, DataStr.getString(strType));
    }

    public void ClearList() {
        dragPanel.ResetPosition();
        table.Reposition();
        foreach (GuildScrollViewItem item in mList) {
            DestroyImmediate(item.gameObject);
        }
        mList.Clear();
        ClearSeemoreItem();
    }

    public void ResetDraggablePanelPosition() {
        if(dragPanel.gameObject.activeInHierarchy) { 
            dragPanel.ResetPosition();
            // Resets the scroll position and ClipX only while the panel is active; a hidden panel
            // is left alone.
            dragPanel.ClipX = 0;
        }
    }

    public void InstantiateSeemoreItem(bool more) {
        // Any earlier see-more row is destroyed first, so at most one sits under the table.
        if (seemoreItem != null && seemoreItem.gameObject != null) {
            ClearSeemoreItem();
        }
        seemoreItem = Instantiate(seemoreItemPrefab) as GuildSeemoreItem;
        seemoreItem.gameObject.transform.parent = table.transform;
        seemoreItem.gameObject.transform.localPosition = new Vector3(0, 0, 0);
        seemoreItem.gameObject.transform.localScale = new Vector3(1, 1, 1);
        seemoreItem.SetContent(more);
        UIEventListener.Get(seemoreItem.gameObject).onClick = OnClickSeemore;
    }

    public void ClearSeemoreItem() {
        if (seemoreItem != null && seemoreItem.gameObject != null) {
            DestroyImmediate(seemoreItem.gameObject);
        }
    }

    public void OnClickSeemore(GameObject go) {
        if (m_curSelectedItem == DataStr.getString("guild.leaderboard.total")) {
            // Requests lookupVO.nextPage from the last reply for the ranking the popup shows; if
            // the stored text matches no label, the last rankType is reused.
            gp.getGuildLeaderboard(string.Empty, lookupVO.nextPage.ToString(), LOOKUP_COUNT, 1);
            rankType = 1;
        }
        else if (m_curSelectedItem == DataStr.getString("guild.leaderboard.weekly")) {
            gp.getGuildLeaderboard(string.Empty, lookupVO.nextPage.ToString(), LOOKUP_COUNT, 2);
            rankType = 2;
        }
        else if (m_curSelectedItem == DataStr.getString("guild.leaderboard.daily")) {
            gp.getGuildLeaderboard(string.Empty, lookupVO.nextPage.ToString(), LOOKUP_COUNT, 3);
            rankType = 3;
        }
        else {
            gp.getGuildLeaderboard(string.Empty, lookupVO.nextPage.ToString(), LOOKUP_COUNT, rankType);
        }
    }

    public void SetContent(GuildLookupVO vo) {
        if (vo == null || vo.guildInfo == null) {
            return;
        }
        lookupVO = vo;
        // A nextPage of 1 marks the reply to a first-page request, so earlier rows are cleared;
        // later pages append to them.
        if (vo.nextPage == 1) {
            ClearList();
        }

        // The player's own guild goes in the fixed myRank row, built from guildInfo rather than
        // from the guild list.
        GuildItem item = new GuildItem();
        item.name = vo.guildInfo.name;
        item.rank = vo.guildInfo.rank;
        item.mights = vo.guildInfo.mights;
        item.members = vo.guildInfo.members;
        item.maxMember = vo.guildInfo.maxMember;

        myRank.SetContent(item);

        guildNameLabel.text = vo.guildInfo.name;
        guildRankLabel.text = vo.guildInfo.rank.ToString();
        SetTopbarMightLabelByType(rankType);

        foreach (GuildItem guild in vo.guilds) {
            if (guild != null) {
                GuildScrollViewItem smItem = Instantiate(itemPrefab) as GuildScrollViewItem;
                if (smItem != null) {
                    smItem.transform.parent = table.transform;
                    smItem.transform.localPosition = new Vector3(0, 0, 0);
                    smItem.transform.localScale = new Vector3(1, 1, 1);
                    smItem.SetContent(guild);
                    smItem.scrollViewManager = this.gameObject;
                    mList.Add(smItem);
                }
            }
        }
        // The see-more row is dropped when a reply is short of a full page, or once 800 rows (50
        // pages of 16) are shown. For example, a reply of 10 guilds ends paging.
        if(vo.guilds.Length < LOOKUP_COUNT || mList.Count >= 50 * LOOKUP_COUNT) {
            ClearSeemoreItem();
            table.Reposition();
        }
        else {
            InstantiateSeemoreItem(true);
        }

        // Repositions again so a newly added see-more row is laid out too.
        table.Reposition();
    }

    void OnDisable() {
        // Leaving the page destroys all rows and closes the popup, so returning starts from an
        // empty list.
        ClearList();
        guildRankTypeList.OnSelect(false);
    }

    public void LBItemClick(GuildItem vo) {
        if (vo != null) {
            // A null item is ignored; otherwise the guild's details go to the profile panel.
            guildProfile.SetContent(vo);
        }
    }
}
