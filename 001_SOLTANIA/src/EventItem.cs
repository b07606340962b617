/*
 * Shows one row of the event list: SetContent shows the event's name, banner, a countdown and a
 * new marker read from player prefs. A click hands the row to the panel's callback and records the
 * event as read. Ids of 0 or below are never recorded and never reported as new.
 */
using UnityEngine;
using PrideRo;

public class EventItem : MonoBehaviour
{
    public delegate void clickDelegate(EventItem item);
    public string posId;
    public UISprite light1;
    public UISprite light2;
    public UILabel text1;
    public UILabel text2;
    public UILabel text3;
    public GameObject goImg;
    public OTA_UITexture banner;
    private int eID;
    public GameObject goNew;

    public clickDelegate onEventItemClick;

    void Start()
    {
        UIEventListener.Get(this.gameObject).onClick = OnButtonClick;
    }

    void Update()
    {
    }

    public void OnButtonClick(GameObject go)
    {
        if (onEventItemClick != null)
        {
            onEventItemClick.Invoke(this);
        }
        // Records the read even when no callback is set; the new marker is hidden only by Read,
        // which the panel's OnItemClick calls.
        ReadEvent(eID);
    }

    public void Read()
    {
        ReadEvent(eID);
        ShowNewGameObject(goNew, false);
    }

    public static  bool ReadEvent(int id)
    {
        PlayerPrefsProxy prx = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        if (id > 0)
        {
            prx.ReadEvent(id.ToString());
            return true;
        }
        return false;
    }
    public static bool IsNewEvent(int id)
    {
        PlayerPrefsProxy prx = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        if (id > 0)
        {
            return prx.IsNewEvent(id.ToString());
        }
        return false;
    }

    public static void ShowNewGameObject(GameObject go,bool show)
    {
        if (go != null)
            go.SetActive(show);
    }
    public void SetContent(EventItemInfo e)
    {
        this.posId = e.posID;
        banner.SetEventCenterIcon(e.img2);
        this.eID = e.id;
        Utils.SetLabel(text1, e.name);
        // downCount is treated as seconds: 90061 gives 1 plus the day text, 5400 gives "01:30",
        // and 1800 gives "00:30" in red, since less than one hour remains.
        var downTimeInt = e.downCount;
        // Only whole days are shown, so the remaining hours are dropped once a day or more is
        // left.
        var day = downTimeInt / 1 / 60 / 60 / 24 + DataStr.getString("arena.listitem.downcount.day");
        var hour = _getFormatString((downTimeInt / 60 / 60) % 24);
        var min = _getFormatString((downTimeInt / 60) % 60);
        if (downTimeInt / 1 / 60 / 60 / 24 >= 1)
        {
            Utils.SetLabel(text2, day);
        }
        else
        {
            Utils.SetLabel(text2, hour + ":" + min);
        }
        if ((downTimeInt / 60 / 60) % 24 < 1 && downTimeInt / 1 / 60 / 60 / 24 < 1)
        {
            text2.color = new Color(1, 0, 0);
        }
        ShowNewGameObject(goNew, IsNewEvent(eID));
    }

    private string _getFormatString(int t)
    {
        if (t < 10)
            return "0" + t.ToString();
        return t.ToString();
    }
}
