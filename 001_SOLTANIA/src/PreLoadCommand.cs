/*
 * Only logs a message when run; apart from the base Execute call, it does nothing.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class PreLoadCommand : SimpleCommand
{
    public PreLoadCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);
        HDebug.Log("PreLoadCommand be executing !!\n");
    }
}
