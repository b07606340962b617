/*
 * Handles the clearModuleStack notification by calling ClearModule on ModuleStackProxy; if that
 * proxy is missing, the cast yields null and the call throws.
 */
using UnityEngine;

using PureMVC.Patterns;
using PureMVC.Interfaces;

public class ClearModuleStackCommand : SimpleCommand 
{
	public ClearModuleStackCommand()
	{}
	
	/// <summary>
	/// Execute the specified notification.
	/// </summary>
	/// <param name='notification'>
	/// Notification.
	/// </param>
    public override void Execute( INotification notification )
    {
        ModuleStackProxy p = Facade.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
		p.ClearModule();
    }
}
