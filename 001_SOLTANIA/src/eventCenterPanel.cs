/*
 * Builds the scrollable event list from an EventCenterVO and shows the selected event's banner,
 * name, description and rewards. SetContent makes one EventItem per event and selects by explicit
 * id, by the remembered EventCenterProxy.focusPosId, or else the first entry. Every selection goes
 * through OnItemClick and the ActiveItem setter, which refresh the highlights and the right panel.
 * The close and go-now buttons only send notifications and leave hiding and module switching to
 * the mediator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ValnoVia.Core;
using PrideRo;

public class EventCenterPanel : MonoBehaviour
{
    public UIImageButton btn_close;
    public IActionHandler actionHandler;

    public GameObject goImg;
    public UIImageButton goNow;

    public UILabel desText;

    public List<EventItem> eventList = new List<EventItem>();

    public UIDraggablePanel dragPanel;
    public UITable table;

    public UILabel eventName;
    public OTA_UITexture banner;

    public GameObject desTextPanel;
    public UIDraggablePanel textPanel;
    public UILabel rewardLab;
    public GameObject scrollBar;
    public UIPanel textScrollPanel;
    public UISprite scrollSp;

    public EventItem eventItemPrefab;
    public List<EventRewardItem> eventRewardItemList = new List<EventRewardItem>();
    public EventRewardItem eventRewardItemPrefab;
    public UIGrid grid;
    /// <summary>
    /// Paired layout values: UpdateRewards uses the up fields when the event has rewards and the
    /// down fields when it has none, for the description panel y, scroll bar y, clip range and
    /// scroll sprite height.
    /// </summary>
    private float up = -380;
    private float down = -310;
    private float upS = -250;
    private float downS = -180;
	private float upP1 = 12;
	private float downP1 = -20;
    private float upP2 = 240;
    private float downP2 = 310;
    private float upSB = 230;
    private float downSB = 310;

    /// <summary>
    /// Grid x positions indexed by reward count: entries 1 to 5 serve that many rewards, and entry
    /// 0 serves any other count.
    /// </summary>
    private float[] rewardCenter = { 360, 595, 560, 540, 510, 480 };

    void Start()
    {
        // Handlers are bound by method-name strings, so these strings must stay in step with
        // OnCloseClick and OnGoNowClick.
        Utils.BindButtonClickEvent(btn_close.gameObject, "OnCloseClick", this.gameObject);
        Utils.BindButtonClickEvent(goNow.gameObject, "OnGoNowClick", this.gameObject);
    }

    void Awake()
    { }

    void OnEnable()
    { }

    private EventCenterVO eventsVo;
    private EventItem mActiveItem;
    private List<EventItemInfo> eventInfos = new List<EventItemInfo>();

    public void SetContent(EventCenterVO vo, int eventId = 0)
    {
        if (vo == null)
            return;
        bool isUseEventPosId = false;
        eventsVo = vo;
        ClearEventsList();
        foreach (var info in vo.EventItems)
        {
            if (info == null)
                continue;
            // eventList and eventInfos are filled together, and UpdateRightPanel and OnGoNowClick use
            // a position in eventList directly as a position in eventInfos.
            EventItem item = Instantiate(eventItemPrefab) as EventItem;
            item.gameObject.transform.parent = table.gameObject.transform;
            item.gameObject.transform.localPosition = new Vector3(0, 0, 0);
            item.gameObject.transform.localScale = new Vector3(1, 1, 1);
            item.SetContent(info);
            item.onEventItemClick = OnItemClick;
            eventList.Add(item);
            eventInfos.Add(info);
            // This match and the focusPosId match below can both fire; each calls OnItemClick, so
            // the last match in list order stays selected.
            if (eventId != 0&&info.id == eventId)
            {
                OnItemClick(item);
            }
            if(!string.IsNullOrEmpty(EventCenterProxy.focusPosId)&&EventCenterProxy.focusPosId == info.posID){
                isUseEventPosId = true;
                OnItemClick(item);
            }
        }
        // Default selection happens only when no id was requested and no remembered posID matched.
        // eventId is 0 here, so the first item is selected. A nonzero eventId with no match leaves
        // nothing selected.
        if (eventId == 0&&!isUseEventPosId)
        {
            if (eventList.Count > 0)
            {
                OnItemClick(eventList[eventId]);
            }
        }

        this.table.Reposition();
        this.dragPanel.ResetPosition();
        // A remembered event past the sixth entry scrolls the table by a fixed step for each full
        // group of six before the selected position. For example, position 13 gives
        // FloorToInt(13 / 6f) = 2, which adds 984 to y.
        if (isUseEventPosId&&eventList.IndexOf(this.ActiveItem)>5){
            this.table.gameObject.transform.localPosition = new Vector3(table.gameObject.transform.localPosition.x,table.gameObject.transform.localPosition.y+ 492*Mathf.FloorToInt(eventList.IndexOf(this.ActiveItem) / 6f), table.gameObject.transform.localPosition.z);
        }
    }

    public void ClearEventsList()
    {
        this.table.Reposition();
        this.dragPanel.ResetPosition();
        foreach (var item in eventList)
        {
            if (item.gameObject != null)
            {
                // DestroyImmediate removes the items now rather than at the end of the frame, so
                // the next Reposition and rebuild see only the new children.
                DestroyImmediate(item.gameObject);
            }
        }
        eventList.Clear();
        eventInfos.Clear();
        this.dragPanel.ResetPosition();
    }

    IEnumerator ResetPosition()
    {
        yield return 2;
        this.table.Reposition();
        this.dragPanel.ResetPosition();
        this.grid.Reposition();
    }

    void Update()
    {
    }

    public EventItem ActiveItem
    {
        get { return mActiveItem; }
        set
        {
            mActiveItem = value;
            // Turns off the highlight on every other item but never turns on the new one;
            // OnItemClick does that after the assignment.
            foreach(var r in eventList)
            {
                if (mActiveItem != r)
                {
                    r.light1.gameObject.SetActive(false);
                    r.light2.gameObject.SetActive(false);
                }
            }
            UpdateRightPanel(value);
        }
    }

    public void UpdateRightPanel(EventItem item)
    {
        var index = eventList.IndexOf(item);
        if (index < 0)
            return;
        banner.SetEventCenterIcon(eventInfos[index].img3);
        // The label is emptied and the scroll view reset before the new text is set and again
        // after it, so a long description starts at its top.
        Utils.SetLabel(desText, string.Empty);
        textPanel.ResetPosition();
        string conString = eventInfos[index].content;

        Utils.SetLabel(desText, conString);
        textPanel.ResetPosition();
        string nameString = eventInfos[index].name;
        Utils.SetLabel(eventName, nameString);

        UpdateRewards(eventInfos[index]);
    }

    public void OnItemClick(EventItem item)
    {
        ActiveItem = item;
        item.light1.gameObject.SetActive(true);
        item.light2.gameObject.SetActive(true);
        // Records the event as read through PlayerPrefsProxy and hides its new marker.
        item.Read();
    }

    public void UpdateRewards(EventItemInfo info)
    {
        ClearRewards();

        if (info.rewards != null && info.rewards.Length>0)
        {
            desTextPanel.transform.localPosition = new Vector3(desTextPanel.transform.localPosition.x, up, desTextPanel.transform.localPosition.z);
            scrollBar.transform.localPosition = new Vector3(scrollBar.transform.localPosition.x, upS, scrollBar.transform.localPosition.z);
			textScrollPanel.clipRange = new Vector4(textScrollPanel.clipRange.x, upP1, textScrollPanel.clipRange.z,upP2);
            scrollSp.gameObject.transform.localScale = new Vector3(scrollSp.gameObject.transform.localScale.x,upSB, scrollSp.gameObject.transform.localScale.z);
            // Only rewards with a card or an extra get an item; null entries and entries with
            // neither are skipped.
            foreach (var r in info.rewards)
            {
                if (r == null)
                    continue;
                if (r.card != null || r.extra != null)
                {
                    EventRewardItem item = Instantiate(eventRewardItemPrefab) as EventRewardItem;
                    item.gameObject.transform.parent = grid.gameObject.transform;
                    item.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                    item.gameObject.transform.localScale = new Vector3(1, 1, 1);
                    item.SetContent(r);
                    eventRewardItemList.Add(item);
                }
            }

            // rc counts only the created items. With 3 rewards, rewardCenter[3] is
            // used; with 0 or with 6 or more, rewardCenter[0].
            var rc = eventRewardItemList.Count;
            if (rc > 0 && rc <= 5)
            {
                this.grid.gameObject.transform.localPosition = new Vector3(rewardCenter[rc], this.grid.gameObject.transform.localPosition.y, this.grid.gameObject.transform.localPosition.z);
            }
            else
            {
                this.grid.gameObject.transform.localPosition = new Vector3( rewardCenter[0], this.grid.gameObject.transform.localPosition.y, this.grid.gameObject.transform.localPosition.z);
            }
            grid.repositionNow = true;
        }
        else
        {
            desTextPanel.transform.localPosition = new Vector3(desTextPanel.transform.localPosition.x, down, desTextPanel.transform.localPosition.z);
            scrollBar.transform.localPosition = new Vector3(scrollBar.transform.localPosition.x, downS, scrollBar.transform.localPosition.z);
			textScrollPanel.clipRange = new Vector4(textScrollPanel.clipRange.x, downP1, textScrollPanel.clipRange.z,downP2);
            scrollSp.gameObject.transform.localScale = new Vector3(scrollSp.gameObject.transform.localScale.x,downSB, scrollSp.gameObject.transform.localScale.z);
        }
        grid.Reposition();
    }

    public void ClearRewards()
    {
        grid.Reposition();
        foreach (var item in eventRewardItemList)
        {
            if (item != null && item.gameObject != null)
            {
                DestroyImmediate(item.gameObject);
            }
        }
        eventRewardItemList.Clear();
        grid.Reposition();
    }

    public void OnCloseClick()
    {
        ApplicationFacade.Instance.SendNotification("close_event_center");
    }

    public void OnGoNowClick()
    {
        var index = eventList.IndexOf(this.ActiveItem);
        if (index < 0)
            return;
        // The mask is removed before the target is checked, so an event with an empty direct value
        // returns with the mask off and the panel still open.
        MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
        string goUrl = eventInfos[index].direct;
        string goPosId = eventInfos[index].posID;
        if (string.IsNullOrEmpty(goUrl))
        {
            return;
        }
        HashSet<string> opendModules = new HashSet<string>();
        EventCenterProxy eprx = ApplicationFacade.Instance.RetrieveProxy("EventCenterProxy") as EventCenterProxy;
        // The recorded parent module is consumed here, so it is passed along only once.
        if (eprx.popUpParentModule != null)
        {
            opendModules.Add(eprx.popUpParentModule);
            eprx.popUpParentModule = null;
        }
        // Order matters: the mediator first hides the panel and pops the module, then the target
        // module is opened, with the event's posID as a parameter when it has one.
        ApplicationFacade.Instance.SendNotification("go_now_event_center", opendModules);
        if (string.IsNullOrEmpty(goPosId))
        {
            ApplicationFacade.Instance.SendNotification("sideBarClick", goUrl);
        }
        else
        {
            ApplicationFacade.Instance.SendNotification("open_moduld_with_parameter", new OpenModuleWithParameterVO(goUrl, goPosId));
        }
        // For this direct value the Google game services step also runs, after the module
        // notification has been sent.
        if (goUrl == "GoogleQuest")
        {
            OnGoogleQuestClick();

        }
    }

    public void OnGoogleQuestClick()
    {
        if (GoogleGameCenter.Instance.IsAuthenticated())
        {
            GoogleGameCenter.Instance.StartGPGS();
        }
        else
        {
            GoogleGameCenter.Instance.ManualAuthenticate();
        }

    }
}
