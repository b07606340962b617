/*
 * Shows a localized popup for a failed response, keyed as error.<code>, for example error.10051.
 * Battle and boss actions and a few listed codes switch to the home module once the popup closes,
 * whichever button was used. Guild actions and codes 10040 to 10066 set IngoreMask on the popup.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

/// <summary>
/// when some error occour, show the confirmation
/// </summary>
public class ErrorPopCommand:SimpleCommand
{
	public ErrorPopCommand (){}

	public override void Execute (INotification notification)
	{
		BaseVO vo = notification.Body as BaseVO;

		// The callback reads vo when the popup closes, not when it is built.
		ConfirmationVO.ConfirmCallback ccb =  delegate(bool ok)
		{// when the confirmation closes, switch to the home module for these errors
			if(vo.action == "PVEService.battle"|| vo.action == "GuildService.memberPK" || vo.action == "ArenaService.battle" || vo.action == "GuildService.viewBoss"||vo.action == "GuildService.battle"|| vo.code ==10093 || vo.code == 10006 || vo.code ==10104 || vo.code ==10199)
			{
				SendNotification("sideBarClick", "module_home");
			}
			return;
		};
		
		ConfirmationVO cvo = new ConfirmationVO(DataStr.getString("error." + vo.code), "Tip", 1, ccb,false);
		
		if(vo.action == "GuildService.invite" || vo.action == "GuildService.promote"
           || vo.action == "GuildService.demote" || vo.action == "GuildService.kick"||vo.code == 10083||vo.code == 10083
            || vo.code == 10088
			|| vo.code >= 10040 && vo.code < 10067){
			cvo.IngoreMask = true;
		}
		SendNotification("showConfirmation", cvo);
	}

}
