/*
 * Fetches event center info from the server through three entry points, and each one sends its own
 * notification and caches the response in ecVo. GetEventList fetches only when showEventList is
 * set and clears that flag. Otherwise it replays the cached data, or, with no cache, sends null
 * and sets the flag so the next call fetches again. GetEventCenterById records the requested id
 * and stamps it onto the response before notifying.
 */
using UnityEngine;
using System.Collections.Generic;

using PureMVC.Interfaces;
using PureMVC.Patterns;

using JsonFx.Json;

public class EventCenterProxy : Proxy {
    public const string NAME = "EventCenterProxy";

    public static bool showEventList = true;//flag by popup page 
    public static int ecVersion = -1;//version in updateInfo

    public static bool firstEventCenterPop = true;//flag for login popup


    private EventCenterVO ecVo;
    private int curId;

    public string popUpParentModule = null;

    /// <summary>
    ///  focus btn pos id , receive from notification, send to popup layer
    /// </summary>
    public static string focusPosId = string.Empty;//receive from notification

    /// <summary>
    ///  show focus on the btn after NOTIFY_HIDE_EVENT_POP, and Reset to false
    /// </summary>
    public static bool doNotClearFocusPosIdOnce = false;

    public EventCenterProxy() : base(NAME) {}

    #region event center
    public void GetEventCenter() {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "GameService.getEventCenterInfo");
        DServerConnection.instance.Post<EventCenterVO>(
            "api/game/geteventcenterinfo.php", 
            args, 
            complteEventCenterHandler, null
        );
    }
    /// <summary>
    /// A null response is dropped, so it sends no notification and keeps the previous cache.
    /// </summary>
    private void complteEventCenterHandler(EventCenterVO vo) {
        if( vo == null ) return;
        SendNotification("show_event_center", vo);
        ecVo = vo;
    }
    #endregion

    #region event list
    public void GetEventList() {
        if(showEventList) {
            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("action", "GameService.getEventCenterInfo");
            DServerConnection.instance.Post<EventCenterVO>(
                "api/game/geteventcenterinfo.php", 
                args, 
                complteEventListHandler, null
            );
            showEventList = false;
        } else if(ecVo != null){
            // Both branches send the cache, but only the null-cache branch re-arms the fetch.
            SendNotification("getEventList", ecVo);
        } else {
            SendNotification("getEventList", ecVo);
            showEventList = true;
        }
    }
    
    private void complteEventListHandler(EventCenterVO vo) {        
        SendNotification("getEventList", vo);
        ecVo = vo;
    }
    #endregion

    #region event center  byid
    /// <summary>
    /// The id and parent module are kept in fields for the handler, so overlapping calls use the
    /// latest id.
    /// </summary>
    public void GetEventCenterById(int id , string popUpParentModule = null) {
        this.popUpParentModule = popUpParentModule;
        this.curId = id;
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "GameService.getEventCenterInfo");
        DServerConnection.instance.Post<EventCenterVO>(
            "api/game/geteventcenterinfo.php", 
            args, 
            complteEventCenterByIdHandler, null
        );
    }
    private void complteEventCenterByIdHandler(EventCenterVO vo) {
        vo.curId = curId;
        SendNotification("get_event_center_byid", vo);
        ecVo = vo;
    }
    #endregion event center
}
