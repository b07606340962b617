/*
 * Reads server tracking flags from a response: upgrade 1 forces an upgrade prompt, and upgrade 2
 * offers an optional one. Otherwise a restart flag restarts the game and the user offer is
 * forwarded. Nothing happens while FTEMediator.bIsInFTEScreen is true.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class GameTrackCommand : SimpleCommand 
{
    /// <summary>
    /// Kept so confirmUpgradeGame can check which action raised the prompt.
    /// </summary>
    private BaseVO tvo;
	
	public GameTrackCommand(){}

	/// <summary>
	/// Static and public; once it is set, later optional prompts return early.
	/// </summary>
	public static bool optionalUpgraded = false;

	public override void Execute( INotification notification )
    {
        tvo = notification.Body as BaseVO;

        if(tvo.track.upgrade == 1 && !FTEMediator.bIsInFTEScreen)
		{//forceupgrade
			upgradeGame(true);
			return;
		}
		if(tvo.track.upgrade == 2 && !FTEMediator.bIsInFTEScreen)
		{//optionalupgrade
			upgradeGame(false);
			return;
		}
		// No return follows, so the user offer is still forwarded below.
		if(tvo.track.restart && !FTEMediator.bIsInFTEScreen)
		{
            SendNotification("restart_game", DataStr.getString ("game.restart.ConfigChange" ));//POP restart
		} 
		if(!FTEMediator.bIsInFTEScreen)
		{
		    SendNotification("notification_update_seed_useroffer", tvo.track.userOffer);
		}
    }

	protected  void upgradeGame(bool force){
		//optional only pops 1 time.
		if(!force){
			if(optionalUpgraded){
				return;
			}else{
				optionalUpgraded = true;
			}
		}
		string update = DataStr.getLocalString("game.restart.Upgrade");
		int type =  3;
		if(force){//Forced upgrade 
			type = 1;
			update = DataStr.getLocalString("game.restart.ForceUpgrade");
		}
		ConfirmationVO vo = new ConfirmationVO(update, string.Empty, type, new ConfirmationVO.ConfirmCallback(confirmUpgradeGame), false);
		SendNotification("showConfirmation", vo);
	}
			
	protected void confirmUpgradeGame(bool yes)
	{
		if (yes) {
			Application.OpenURL(ApplicationVO.appUrl);
			
			Application.Quit ();
		} else {
			// Declining an optional prompt raised by a sign-in response sends pre_sign_up.
			if( tvo.action=="UserService.signin")
			{
				SendNotification("pre_sign_up");
			}
		}
	}	
}
