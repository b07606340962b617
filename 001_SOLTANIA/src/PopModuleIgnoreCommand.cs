/*
 * Pops the module stack through ModuleStackProxy, passing the ignore list and show-next flag from
 * the ModulePopVO in the notification body.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class PopModuleIgnoreCommand : SimpleCommand
{
    public PopModuleIgnoreCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        HDebug.Log("pop with ignore list");

        ModulePopVO modulePopVO = notification.Body as ModulePopVO;
        ModuleStackProxy moduleStackProxy = Facade.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
        moduleStackProxy.PopModule(modulePopVO.ignores, modulePopVO.showNext);
    }
}
