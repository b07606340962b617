/*
 * Does nothing when run: Execute has an empty body and the class holds no state.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class PaymentInitCommand : SimpleCommand
{
    public PaymentInitCommand()
    {
    }

    public override void Execute(INotification notification)
    {
    }
}
