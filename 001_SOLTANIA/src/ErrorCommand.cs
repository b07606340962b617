/*
 * Reacts to failed server responses whose code is at most FATAL_MAX. A kicked session restarts
 * with a notice, maintenance shows the remaining time, and bans and suspensions go to the ban
 * module. Any other code restarts the game with a message that includes that code, all through
 * sent notifications.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
/// <summary>
/// Error command.
/// </summary>
public class ErrorCommand : SimpleCommand 
{
	public ErrorCommand()
	{}
	
	/// <summary>
	/// Execute the specified notification.
	/// </summary>
	/// <param name='notification'>
	/// Notification. its body is a BaseVO vo response from server
	/// </param>
    public override void Execute( INotification notification)
    {
		HDebug.Log("to deal with the fatal failure response....\n");
		

         BaseVO vo=notification.Body as BaseVO;
		
		// Successful responses and codes above 10000 are ignored here; a body that is not a BaseVO
		// leaves vo null and throws on this line.
		if( vo.success || vo.code > ServerErrorCode.FATAL_MAX)
		{
			return;
		}
		
		switch(vo.code) 
        {
		// Code 15 changes nothing but still reaches DisableTouch below.
		case ServerErrorCode.NO_SUCH_ACTION:
			break;
		
		case ServerErrorCode.LOGIN_TOCKEN:
			RestartAppWithTip(DataStr.getString("game.restart.KickOff"));
			break;

		case ServerErrorCode.SERVER_MAINTAINENCE:
			OnMaintain(vo);
			break;

		case ServerErrorCode.USER_BAN:
			OnUserBan(vo);
			break;

		case ServerErrorCode.USER_SUSPEND:
			OnUserSuspend(vo);
			break;

		default:
			RestartAppWithTip(DataStr.getString ("error.fatal", new object[]{vo.code}));
			//the default operation to an unknow error is restart it
			break;
		}
		
		MainContainer.DisableTouch(false);
	}

	private void OnMaintain(BaseVO vo)
	{	
		ApplicationProxy appProxy = Facade.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
		// maintainanceRemain is formatted by ts2HMS and inserted into the localized maintenance
		// message.
		string t = DataStr.getString("game.maintainance", new object[]{ PrideRo.Utils.ts2HMS ( vo.extra.maintainanceRemain) });
		ConfirmationVO cvo = new ConfirmationVO(t, null,0, null,false);
		SendNotification("showConfirmation", cvo);
	}

	private void RestartAppWithTip(string tip)
	{
		SendNotification("restart_game", tip);
	}

    private void OnRequestTip(string tip, ConfirmationVO.ConfirmCallback cb = null)
    {
        ConfirmationVO vo = new ConfirmationVO( tip, "Tip", 1, cb,false);
        SendNotification("showConfirmation", vo);
	}

	private void OnUserBan(BaseVO vo)
	{
		SendNotification("module_user_ban", vo);
	}

	private void OnUserSuspend(BaseVO vo)
	{
		// Suspension sends the same notification and body as a ban.
		SendNotification("module_user_ban", vo);
	}
}
