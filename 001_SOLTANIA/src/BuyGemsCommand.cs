/*
 * Looks up PaymentProxy by name and calls its Payouts; ignores the notification body and needs
 * PaymentProxy registered.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class BuyGemsCommand : SimpleCommand 
{
    public BuyGemsCommand()
    {
    }
    
    public override void Execute( INotification notification )
    {		
		PaymentProxy proxy = Facade.RetrieveProxy("PaymentProxy") as PaymentProxy;
		
		proxy.Payouts();
    }    
}
