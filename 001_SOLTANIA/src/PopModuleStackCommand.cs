/*
 * Pops the top of the module stack through ModuleStackProxy.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class PopModuleStackCommand : SimpleCommand
{
    public PopModuleStackCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        // A null body means true; any other non-bool body throws InvalidCastException on unboxing.
        bool showNext = notification.Body == null ? true : (bool)notification.Body;
        ModuleStackProxy moduleStackProxy = Facade.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
        moduleStackProxy.PopModule(showNext);
    }
}
