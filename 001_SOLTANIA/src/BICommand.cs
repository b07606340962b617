/*
 * Passes the notification body, cast to BIEventVO, to BIProxy.SendBIEvent; BIProxy must already be
 * registered.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class BICommand : SimpleCommand 
{
    public BICommand()
    {
    }
    
    public override void Execute( INotification notification )
    {
        BIProxy proxy = Facade.RetrieveProxy("BIProxy") as BIProxy;
        proxy.SendBIEvent(notification.Body as BIEventVO);
               
    }    

}
