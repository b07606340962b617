/*
 * PureMVC command class whose Execute does no work on its notification.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
public class GetBossListCommand : SimpleCommand 
{
	public GetBossListCommand()
	{}

	public override void Execute(INotification notification)
	{
	}

}
