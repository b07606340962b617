/*
 * Shows the guild's home tab. It fills the name, leader, rank, might and member labels, the guild
 * level progress, the gift level, an announcement box and a list of recent events, plus a crest
 * built once and restyled on each update. SetContent rebuilds the event rows from the GuildVO
 * every time and shows or hides controls by member role. The announcement is cached, so submitting
 * or leaving the tab sends an edit only when the text differs from the cache and the placeholder.
 * Tapping the crest sends the edit-crest action to the parent view's handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildMainPageView : MonoBehaviour {
    public UILabel guildNameLabel;
    public UILabel leaderNameLabel;
    public UILabel rankLabel;
    public UILabel mightLabel;
    public UILabel memberLabel;
    public OTA_Crest crestItem;
    public UITexture crestDefaultTex;

    //Announcement
    public UIInput annuLabel;
    public UILabel guildName;
    public UIDraggablePanel dragPanel;
    public GameObject saveBtn;
    public GameObject maskGO;

    //Events
    public GuildEventItem eventItemPrefab;
    public GuildEventItem eventSplitItemPrefab;
    public List<GuildEventItem> eventList = new List<GuildEventItem>();
    public UITable table;
    public GuildVO guildVO;

    public GuildMainView parentView;

    CrestSetting cs;

    GuildProxy gp;
    /// <summary>
    /// Last announcement text shown or sent; comparing against it keeps an unchanged announcement
    /// from being sent again.
    /// </summary>
    private string cacheAnnu = string.Empty;

    public UILabel guildLv;
    public UILabel guildExp;
    public UISlider guildProgress;

    public UILabel guildGiftLv;

    void Start() {
        UIEventListener.Get(saveBtn.gameObject).onClick = OnSaveBtnClicked;
        gp = ApplicationFacade.Instance.RetrieveProxy("GuildProxy") as GuildProxy;
    }

    // Update is called once per frame
    void Update() {
    }

    void OnEnable() {
    }

    public void ClearEventsList() {
        table.Reposition();
        foreach (GuildEventItem item in eventList) {
            if (item.gameObject != null) {
                DestroyImmediate(item.gameObject);
            }
        }
        eventList.Clear();
        dragPanel.ResetPosition();
    }

    public EXT_UITexture crestDefault;
    public EXT_UITiledSprite editCrest;
    public EXT_UITiledSprite annoucementBG;
    public GuildCrest crestPrefab;
    public GuildCrest crest;
    public GameObject crestParent;

    public void DestroyCrest() {
        Destroy(crest.gameObject);
    }

    public void SetContent(GuildVO vo) {
        HDebug.Log(vo);
        guildVO = vo;
        // Old event rows are cleared even when vo is null.
        ClearEventsList();
        if (vo != null) {
            guildName.text = vo.guildInfo.name;
            guildNameLabel.text = vo.guildInfo.name;
            leaderNameLabel.text = vo.guildInfo.leader;
            rankLabel.text = vo.guildInfo.rank.ToString();
            mightLabel.text = vo.guildInfo.mights.ToString();
            memberLabel.text = vo.guildInfo.members + "/" + vo.guildInfo.maxMember;
            guildGiftLv.text = vo.guildInfo.giftLevel.ToString();
            annuLabel.gameObject.SetActive(true);
            // A null or empty announcement shows the localized placeholder, which both send checks
            // below refuse to send.
            if (vo.guildInfo.announcement != null && vo.guildInfo.announcement.Length > 0) {
                annuLabel.text = vo.guildInfo.announcement;
            }
            else {
                annuLabel.text = DataStr.getString("guild.main.announcement");
            }
            cacheAnnu = annuLabel.text;

            guildLv.text = "LV" + vo.guildInfo.level;
            // Below max level the bar shows curMights of maxMights, so 300/1200 gives 0.25. At max
            // level the bar is full and the text is blank.
            if (vo.guildInfo.level < vo.guildInfo.maxLevel) {
                guildExp.text = "" + vo.guildInfo.curMights + "/" + vo.guildInfo.maxMights;
                guildProgress.sliderValue = (float)vo.guildInfo.curMights / vo.guildInfo.maxMights; //goto next level
            }
            else {
                guildExp.text = string.Empty;
                guildProgress.sliderValue = 1;  //max level
            }

            // Event groups are flattened into one list of rows, in order, one row per non-null
            // event.
            foreach (GuildEvents items in vo.guildInfo.guildEvents) {
                foreach (GuildEvent item in items.events) {
                    if (item != null) {
                        if (item.type == 8) {     //ignore "others" events
                            continue;
                        }
                        GuildEventItem tempItem = Instantiate(eventItemPrefab) as GuildEventItem;
                        tempItem.gameObject.transform.parent = table.gameObject.transform;
                        tempItem.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                        tempItem.gameObject.transform.localScale = new Vector3(1, 1, 1);
                        tempItem.SetContent(item);
                        eventList.Add(tempItem);
                    }
                }
            }
            gameObject.SetActive(true);
            table.Reposition();
            dragPanel.ResetPosition();
        }

        if (guildVO != null) {
            // memberType 3 shows the mask and only memberType 1 shows the crest edit control. The
            // same values gate crest taps (above 1 returns) and announcement sends (3 or more is
            // skipped).
            maskGO.SetActive(guildVO.guildInfo.memberType == 3);
            editCrest.gameObject.SetActive(guildVO.guildInfo.memberType == 1);
            if (guildVO.guildInfo.memberType != 1) {
                annoucementBG.spriteName = "guild_list_bg";
            }
            else {
                annoucementBG.spriteName = "guild_list_bg";
            }
            annoucementBG.gameObject.SetActive(true);
        }

        // The crest is spawned and its tap handler wired only on the first call; later calls just
        // restyle it.
        if (crest == null) {
            crest = Instantiate(crestPrefab) as GuildCrest;
            crest.transform.parent = crestParent.transform;
            crest.transform.localScale = new Vector3(1, 1, 1);
            crest.transform.localPosition = new Vector3(0, 0, 0);
            UIEventListener.Get(crest.GetMeshGameObject()).onClick = OnEditCrestClicked;
        }
        if (guildVO == null) {
            return;
        }
        // A new CrestSetting from the guild's colors, emblem and style id is applied on every
        // call.
        cs = new CrestSetting(guildVO.guildInfo.crestBaseColor, guildVO.guildInfo.crestPrimaryColor,
            guildVO.guildInfo.crestEmblem, guildVO.guildInfo.crestStyleId);
        cs.Log();
        crest.SetContent(cs);
    }

    IEnumerator ResetPosition() {
        //for dragPanelContent bounds average y
        yield return 2;
        table.Reposition();
        dragPanel.ResetPosition();
    }

    public void TweenPosFinished() {
        HDebug.Log("TweenPosFinished");
        RepositionTable();
    }

    public void RepositionTable() {
        if (table != null) {
        }
    }

    private void OnDescSubmit(string input) {
        // Sends only a changed, non-placeholder text, then caches it so OnDisable won't send the
        // same text again.
        if (input != cacheAnnu && input != DataStr.getString("guild.main.announcement")) {
            gp.editGuildAnnoumcement(guildVO.guildInfo.id.ToString(), input);
            cacheAnnu = input;
        }
    }

    private void OnSaveBtnClicked(GameObject go) {
    }

    private void OnEditCrestClicked(GameObject go) {
        // Only memberType 1 or lower may edit the crest.
        if (guildVO.guildInfo.memberType > 1) {
            return;
        }
        // The leaderboard panel's position is reset before the module pops for crest editing.
        parentView.leaderboardPageView.ResetDraggablePanelPosition();
        parentView.actionHandler.handleAction("action_main_page_edit_crest_clicked", null, this);
    }

    void OnDisable() {
        // On hide, a changed announcement is saved when DServerConnection.container is active in
        // the hierarchy, a guild is loaded and the member type is below 3.
        if (gp != null && DServerConnection.container.gameObject.activeInHierarchy && guildVO != null
            && guildVO.guildInfo.memberType < 3
            && annuLabel.text != cacheAnnu && annuLabel.text != DataStr.getString("guild.main.announcement")) {
            gp.editGuildAnnoumcement(guildVO.guildInfo.id.ToString(), annuLabel.text);
            cacheAnnu = annuLabel.text;
        }
    }

    private const int INDEX_IN_BTN_GROUP = 0;
    public void OnTabPressed(int indexInGroup) {
        // The tab group passes the pressed index; this page is index 0 and hides itself for any
        // other tab.
        gameObject.SetActive(indexInGroup == INDEX_IN_BTN_GROUP);
    }
}
