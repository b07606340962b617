/*
 * Shows the ban dialog when a "module_user_ban" notification arrives, filling it from the
 * notification body and hiding chat. When the view raises its end event, the dialog is hidden
 * again and a game restart is requested.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Patterns;
using UnityEngine;
public class UserBanDialogMediator : Mediator
{
	public const string NAME = "UserBanDialogMediator";

    public UserBanDialogMediator(UserBanDialogView view):base(NAME, view)
    {
    }
	
    public override void OnRegister()
    {
        base.OnRegister();
        innerView.endHandler += OnBanEnd;
	}
	
    public override IList<string> ListNotificationInterests()
    {
        var list = base.ListNotificationInterests();
        list.Add("module_user_ban");
        return list;
    }

    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
			case "module_user_ban":
				{
                    BaseVO data = notification.Body as BaseVO;
                    // Content is set before activation, so the dialog is already filled when it
                    // appears.
                    innerView.SetContent(data);
                    innerView.gameObject.SetActive(true);
                    
                    SendNotification("show_chat", false);
                }
                break;		
		}	
    }

    public void OnBanEnd(object sender, SimpleEventArgs args)
	{
        ApplicationProxy appProxy = Facade.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
        innerView.gameObject.SetActive(false);
	    SendNotification("restart_game");
	}
	
    public UserBanDialogView innerView
    {
        get { return ViewComponent as UserBanDialogView; }
    }
}
