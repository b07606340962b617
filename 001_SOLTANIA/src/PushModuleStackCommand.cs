/*
 * Pushes a module name onto the stack kept by ModuleStackProxy, normally or with the bottom
 * variant.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class PushModuleStackCommand : SimpleCommand
{
    public PushModuleStackCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        // The body is a string array: [0] is the module name and [1] is a flag for bool.Parse,
        // which accepts "true" or "false" in any case. For example, {"module_shop", "True"} calls
        // PushModuleWithBottom.
        string[] ins = notification.Body as string[];

        string moduleName = ins[0];
        bool pushBottom = bool.Parse(ins[1]);

        HDebug.Log("bbbbbbbbbbbbbbbbb module name:"+moduleName);

        ModuleStackProxy moduleStackProxy = Facade.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;

        if (pushBottom)
        {
            moduleStackProxy.PushModuleWithBottom(moduleName);
        }
        else
        {
            moduleStackProxy.PushModule(moduleName);
        }
    }
}
