/*
 * Connects HelpView to PureMVC notifications. MODULE_HELP pushes the help module and fills the
 * view. MODULE_HELP_UPDATE passes the topic id in its body to the view. Base handling runs before
 * either case, and switching the module in sets the deck background.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using System.Collections.Generic;
using ValnoVia.Core;

/// <summary>
/// Mediator of the help module.
/// </summary>
public class HelpMediator : ModuleMediator
{ 
    public new const string NAME = "HelpMediator";

	public HelpMediator (HelpView view): base( NAME, view)
    {	
	}

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add(NotificationName.MODULE_HELP);
        list.Add(NotificationName.MODULE_HELP_UPDATE);
        return list;
    }

    public override string GetModuleName()
    {
        return NotificationName.MODULE_HELP; 
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case NotificationName.MODULE_HELP:
                {
                    Push(false, true);
                    this.helpView.SetContent();
                    break;
                }
            case NotificationName.MODULE_HELP_UPDATE:
                {
                    // The body must be a boxed int; HelpButton sends its id this way.
                    var id = (int)notification.Body;
                    this.helpView.UpdateContent(id);
                    break;
                }
        }
    }

    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();
        MainContainer.SetBackground("Bg/bg_deck");
    }

    /// <summary>
    /// Casts the registered view component, which gives null if it is not a HelpView.
    /// </summary>
    public HelpView helpView
	{
		get { return this.ViewComponent as HelpView; }
	}
}
