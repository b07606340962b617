/*
 * Shows a short-lived info tip. On a "show_common_info" notification it keeps the body as a
 * CommonInfoTipVO, activates the CommonInfoView's object, and then fills it. Hiding is left to the
 * view once its fade-out finishes.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;


public class CommonInfoMediator : Mediator
{
    public const string NAME = "CommonInfoMediator";
    public CommonInfoTipVO data;

    public CommonInfoView infoView;

    public CommonInfoMediator(CommonInfoView view)
        : base(NAME, view)
    {
        infoView = view;
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add("show_common_info");

        return list;
    }
    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "show_common_info":
                data = notification.Body as CommonInfoTipVO;
                // The object is activated before SetContent, so the content is applied to a view
                // that is already active.
                _PushSelf();
                infoView.SetContent(data);
                break;
        }
    }

    void _PushSelf()
    {
        infoView.gameObject.SetActive(true);
    }
}
