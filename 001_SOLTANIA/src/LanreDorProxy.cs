/*
 * Sends Facebook profile, binding-check and binding-reward requests, and forwards the replies as
 * application notifications.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
public class LanreDorProxy : PureMVC.Patterns.Proxy
{
	public new const string NAME = "LanreDorProxy";

	public LanreDorProxy() : base(NAME)
	{
		
	}
	
	public void SaveOrUpdateFaceBookUserInfo(FacebookUserInfo userInfo)
	{
		Dictionary<string, string> vars = new Dictionary<string, string>();
		
		vars.Add("profile",userInfo.GetPostData());
		vars.Add("action","FacebookService.saveProfile");
		DServerConnection.instance.Post<SaveFacebookRewardVO>("api/facebook/saveprofile.php",vars,SaveUserInfoCallBack,null);
	}
	
	private void SaveUserInfoCallBack(SaveFacebookRewardVO vo)
	{
		// The save reply is forwarded without checking its success flag.
		ApplicationFacade.Instance.SendNotification("module_save_user_ok",vo);
	}
	
	/// <summary>
	/// Set by CheckFirstLogin and cleared by the next reply that reaches complteHandler, so at most
	/// one module_check_facebook is sent per check. A reward reply that arrives while no check is
	/// pending sends nothing.
	/// </summary>
	bool IsCheck = false;
	private void complteHandler(FacebookRewardVO vo)
	{
		//only the checkFirstLogin will send notification
		if(IsCheck)
		{
			IsCheck = false;
			ApplicationFacade.Instance.SendNotification("module_check_facebook",vo);
		}
	}
	
	public void CheckFirstLogin()
	{
		IsCheck = true;
		Dictionary<string, string> vars = new Dictionary<string, string>();
		vars.Add("action","FacebookService.isBoundFacebook");
		DServerConnection.instance.Post<FacebookRewardVO>("api/facebook/isboundfacebook.php",vars,complteHandler,null);
	}
	
	public void TryToGetReward(string facebookId)
	{
		Dictionary<string, string> vars = new Dictionary<string, string>();
		vars.Add("facebookId",facebookId);
		vars.Add("action","FacebookService.giveBoundReward");
		// Shares complteHandler with the first-login check, so this reply is only announced while
		// IsCheck is set.
		DServerConnection.instance.Post<FacebookRewardVO>("api/facebook/giveboundreward.php",vars,complteHandler,null);
	}
}
