/*
 * Starts sign-in by calling signIn on the ApplicationProxy registered with the facade; if that
 * proxy is missing, the as-cast gives null and the call throws.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class SignInCommand : SimpleCommand
{
    public SignInCommand()
    {

    }

    public override void Execute(INotification notification)
    {
        Dictionary<string, string> data = notification.Body as Dictionary<string, string>;

        ApplicationProxy applicationProxy = Facade.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
        applicationProxy.signIn();
    }
}
