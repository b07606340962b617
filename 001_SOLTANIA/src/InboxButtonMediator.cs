/*
 * Keeps a standalone inbox button's badge in step with player-info updates and unread-count
 * notifications. InboxButtonResponsor creates and registers it when that component starts.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;

public class InboxButtonMediator : Mediator
{
    public const string NAME = "InboxButtonMediator";

    public InboxButtonMediator(InboxButtonResponsor view) : base("InboxButtonMediator", view)
    {
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "userInfoUpdate":
                // The badge is filled from the PlayerInfo carried in the body.
                PlayerInfo info = notification.Body as PlayerInfo;
                this.InboxButtonView.TipsView.SetContent(info);
                break;
            case "command_update_inbox_unread":
                // The body must be a boxed int holding the unread total; the home panel reacts to
                // the same notification for its inbox badge.
                int body = (int)notification.Body;
                InboxButtonView.TipsView.updateNumber(body);
                break;
        }
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add("command_update_inbox_unread");
        list.Add("userInfoUpdate");
        return list;
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public InboxButtonResponsor InboxButtonView
    {
        get
        {
            return (this.ViewComponent as InboxButtonResponsor);
        }
    }
}
