/*
 * Binds the player's Facebook profile to the game account: on the Facebook button
 * ("module_privetor_facebook"), or when the server says the account is not yet bound while a
 * Facebook session exists, the profile is saved and the binding reward asked for.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Binds the Facebook profile in two steps. A login from the view stores the profile's id and sends
/// the profile to LanreDorProxy. The reward is requested with that stored id, and login_facebook_ok
/// is sent, only once the save notification reports success. Without a profile the player sees a
/// generic login error and nothing goes to the proxy.
/// </summary>
public class LanreDorMediator : GameModuleMediator
{
	public new const string NAME = "LanreDorMediator";

	private string facebookId;

	public LanreDorMediator(LanreDor view) : base(NAME, view)
	{
	}

	public LanreDor innerView
	{
		get { return ViewComponent as LanreDor; }
	}

	LanreDorProxy lanreDorProxy
	{
		get { return Facade.RetrieveProxy(LanreDorProxy.NAME) as LanreDorProxy; }
	}

	public override void OnRegister()
	{
		base.OnRegister();
		// The view's login answers reach OnLogin only after this registration; a Login call before
		// it finds no listener and does nothing.
		innerView.loginHandler += OnLogin;
	}

	public override string GetModuleName()
	{
		return "module_privetor_facebook";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_privetor_facebook");
		list.Add("module_INIT_facebook");
		list.Add("module_check_facebook");
		list.Add("module_save_user_ok");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_privetor_facebook":
				innerView.Login();
				break;

			case "module_INIT_facebook":
				lanreDorProxy.CheckFirstLogin();
				break;

			case "module_check_facebook":
				FacebookRewardVO check = notification.Body as FacebookRewardVO;
				// IsLoggedIn also requires a stored profile, so this path always passes a profile
				// and never shows the error dialog.
				if (check != null && !check.isBoundFacebook && innerView.IsLoggedIn)
				{
					innerView.Login();
				}
				break;

			case "module_save_user_ok":
				SaveFacebookRewardVO saved = notification.Body as SaveFacebookRewardVO;
				if (saved != null && saved.success)
				{
					// facebookId comes from the last OnLogin that had a profile; a save answer
					// with success false asks for no reward.
					lanreDorProxy.TryToGetReward(facebookId);
					SendNotification("login_facebook_ok");
				}
				break;
		}
	}

	void OnLogin(FacebookUserInfo info)
	{
		if (info == null)
		{
			ConfirmationVO vo = new ConfirmationVO(DataStr.getString("error.login.generic"), string.Empty, ConfirmationVO.BUTTON_OK);
			SendNotification("showConfirmation", vo);
			return;
		}
		facebookId = info.id;
		lanreDorProxy.SaveOrUpdateFaceBookUserInfo(info);
	}
}
