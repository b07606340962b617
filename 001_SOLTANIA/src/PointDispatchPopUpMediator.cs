/*
 * Mediates the pop-up form of the point-allocation view. It wires the view's Close and Save
 * callbacks and shows a screen mask while switched in. On its open notification it pushes itself
 * and fills the view from the PlayerInfo in the notification body. Save commits the AP/BP deltas
 * through PlayerInfoProxy.addPoints and then pops, while Close pops without committing anything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;


public class PointDispatchPopUpMediator : ModuleMediator
{
    public new const string NAME = "PointDispatchPopUpMediator";

    private PointDispatchView theView;

    public PointDispatchPopUpMediator(PointDispatchView view) : base(NAME, view)
    {
        theView = view;
        // These delegates are set before the view's Awake-bound buttons can fire, which is how the
        // view's Save and Close buttons reach this mediator.
        theView.Close = close;
        theView.Save = save;
        // The pop-up layout uses the tighter 133 row spacing.
        theView.ShowStyle = PointDispatchView.ViewType.PopUpType;
    }

    override public void OnRegister()
    {
        base.OnRegister();
    }

    override public IList<string> ListNotificationInterests()
    {
        IList<string> notificationInterests = base.ListNotificationInterests();
        notificationInterests.Add("module_points_dispatch_popup");
        
        return notificationInterests;
    }

    public override string GetModuleName()
    {
        return "module_points_dispatch_popup";
    }
    public override void OnModuleSwitchedIn()
    {
        MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
    }

    public override void OnModuleSwitchedOut()
    {
        MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
    }

    private void close(GameObject go)
    {
        Pop(true);
    }

    private void save(GameObject go)
    {
        PlayerInfoProxy playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
        playerInfoProxy.addPoints(theView.DeltaAP, theView.DeltaBP);

        Pop(true);
    }

    override public void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "module_points_dispatch_popup":
            {
                // The body is cast with as; a body that is not a PlayerInfo reaches SetContent as
                // null.
                PlayerInfo playerInfo = notification.Body as PlayerInfo;
                Push(true, true);
                theView.SetContent(playerInfo);

                SendNotification("fte_command_msg", "fte_command_adjust_points");
                break;
            }
        }
    }

}
