/*
 * Drives the event center panel through PureMVC notifications. Showing it stores the event data,
 * reveals the panel under a screen mask and fills it. Closing it, or following an event, hides the
 * panel, releases the event center assets and pops the module. The stored EventCenterVO is applied
 * again whenever the module becomes active. The static EventCenterProxy.focusPosId remembers the
 * selected event and is cleared on switch-out unless EventCenterProxy.doNotClearFocusPosIdOnce was
 * set, which lets a detour such as the card browser return to the same event.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using System.Collections;
using PrideRo;

//  EventCenter Mediator
public class EventCenterMediator : GameModuleMediator
{
    public new const string NAME = "EventCenterMediator";
    /// <summary>
    /// Last event data shown; _PushSelf and _PopSelf read its IngoreMask, and OnModuleSwitchedIn
    /// applies it again.
    /// </summary>
    public EventCenterVO ecVo;
    public bool active = true;

    public EventCenterPanel eventCenterPanel
    {
        get { return ViewComponent as EventCenterPanel; }
    }

    public EventCenterMediator(EventCenterPanel view) : base( NAME, view )
    {
    }
	
	public override string GetModuleName()
	{
		return "module_event_center";	
	}

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();

        // Rebuilding from the stored data lets SetContent select again the event held in
        // EventCenterProxy.focusPosId after a return from another module.
        if (ecVo != null)
        {
            eventCenterPanel.SetContent(ecVo);
        }

        MainContainer.SetBackground("Bg/bg_deck");
        MainContainer.HideSideBar(true, null);
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> notificationInterests = base.ListNotificationInterests();
        notificationInterests.Add("getEventCenter");
        notificationInterests.Add("module_event_center");

        notificationInterests.Add("show_event_center");
        notificationInterests.Add("close_event_center");
        notificationInterests.Add("get_event_center_byid");
        notificationInterests.Add("go_now_event_center");
        notificationInterests.Add("set_current_active_posid_to_focus_id");

        return notificationInterests;
    }


    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        
        object data = notification.Body;
        switch (notification.Name)
        {
            case "getEventCenter":
                {
                    break;
                }

            case "module_event_center":
                {
                    break;
                }

            case "show_event_center":
                {
                    // ecVo must be assigned before _PushSelf, which reads ecVo.IngoreMask; a body
                    // that is not an EventCenterVO leaves ecVo null and throws inside _PushSelf.
                    Push(false, true);
                    var cvo = notification.Body as EventCenterVO;
                    EventCenterVO backup = cvo;
                    ecVo = cvo;
                    _PushSelf();
                    eventCenterPanel.gameObject.SetActive(true);
                    eventCenterPanel.SetContent(backup);
                    // This second mask call runs unconditionally with 0.1 instead of the 0.6 used
                    // in _PushSelf, so a mask is applied even when IngoreMask is set.
                    MainContainer.ShowScreenMask(true, false, false,null, null,0.1f);
                    break;
                }

            case "close_event_center":
                {
                    eventCenterPanel.gameObject.SetActive(false);
                    MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
                    AssetPool.Instance.Release(AssetPoolId.EVENT_CENTER);
                    Pop(true);
                    break;
                }
            case "get_event_center_byid":
                {
                    // Same as show_event_center but without _PushSelf, and curId is passed so the
                    // panel selects that event instead of the first.
                    Push(false, true);
                    var cvo = notification.Body as EventCenterVO;
                    EventCenterVO backup = cvo;
                    ecVo = cvo;
                    eventCenterPanel.gameObject.SetActive(true);
                    eventCenterPanel.SetContent(backup, backup.curId);
                    MainContainer.ShowScreenMask(true, false, false, null, null, 0.1f);

                    break;
                }
            case "go_now_event_center":
                {
                    eventCenterPanel.gameObject.SetActive(false);
                    // The body is the set built by EventCenterPanel.OnGoNowClick: it holds the
                    // recorded popup parent module when there is one and is empty otherwise, and
                    // it is handed to Pop.
                    var hs = notification.Body as HashSet<string>;
                    MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
                    AssetPool.Instance.Release(AssetPoolId.EVENT_CENTER);
                    Pop(hs, true);
                }
                break;
            case "set_current_active_posid_to_focus_id":
                setCurrentSelectIdToFocusPosId();
                break;
        }
    }
    private void _PopSelf()
    {
        if (ecVo.IngoreMask == false)
        {
            MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
        }
        eventCenterPanel.gameObject.SetActive(false);

        EventCenterProxy eventCenterProxy = ApplicationFacade.Instance.RetrieveProxy("EventCenterProxy") as EventCenterProxy;

        eventCenterProxy.GetEventList();
    }

    private void _PushSelf()
    {
        if (ecVo.IngoreMask == false)
        {
            MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
        }

        eventCenterPanel.gameObject.SetActive(true);
    }

    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();
        // One-shot flag: EventRewardItem.OnCardClick sets it before opening the card browser, so
        // the focus survives exactly one switch-out and is cleared on the next one.
        if (EventCenterProxy.doNotClearFocusPosIdOnce)
        {
            EventCenterProxy.doNotClearFocusPosIdOnce = false;
        }
        else
        {
            EventCenterProxy.focusPosId = string.Empty;
        }
    }

    public void setCurrentSelectIdToFocusPosId()
    {
        // Does nothing when no event is selected, so any earlier focusPosId stays.
        if (eventCenterPanel.ActiveItem != null)
        {
            EventCenterProxy.focusPosId = eventCenterPanel.ActiveItem.posId;
        }
    }

    public override void handleAction(string action, object data, object sender) {
	}
}
