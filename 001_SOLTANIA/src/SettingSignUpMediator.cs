/*
 * Runs the sign-up dialog module. The constructor subscribes to the view's sign-up and close
 * events, and module_setting_signUp resets and pushes the dialog. The sign-up result notification
 * either closes the dialog and requests a restart or shows an error message in the view. A screen
 * mask is shown while the module is switched in and removed when it is switched out.
 */
using System;
using PureMVC.Interfaces;
using ValnoVia.Core;
using DataVO;

public class SettingSignUpMediator : ModuleMediator
{
	public new const string NAME = "SettingSignUpMediator";

	public SettingSignUpView innerView;

	public SettingSignUpMediator (SettingSignUpView view) : base(NAME, view)
	{
		innerView = view;
		innerView.singupHandler += onSignUp;
        innerView.closeHandler += onClose;
	}

    public override string GetModuleName()
    {
        return "module_setting_signUp";
    }

	public override System.Collections.Generic.IList<string> ListNotificationInterests()
	{
        System.Collections.Generic.IList<string> lstNotifications = base.ListNotificationInterests();
        lstNotifications.Add("module_setting_signUp");

        lstNotifications.Add("Setting_PrivetorID_SignUp_Complete");
        return lstNotifications;
	}

	public override void HandleNotification (INotification notification)
	{
		base.HandleNotification(notification);
		object body = notification.Body;
		switch (notification.Name) {
        case "module_setting_signUp":
            innerView.ResetContent();
            Push(true, true);
            break;

		case "Setting_PrivetorID_SignUp_Complete":
			signUpCompleted(body as LoginVO);
			break;
		default:
			break;
		}
	}

    private void onClose(object sender, System.EventArgs e)
    {
        Pop(false);
    }

	private void onSignUp (object target, EventArgs args)
	{
        string email = innerView.email.text;
        string pwd = innerView.password.text;
        PlayerPrefsProxy proxy = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        // Email and password are passed as typed; this mediator sees the outcome only through the
        // Setting_PrivetorID_SignUp_Complete notification.
        proxy.SignUp_Privetor(email, pwd);
	}

	void signUpCompleted (LoginVO vo)
	{
		if (vo.success) 
		{
			Pop(true);
            SendNotification("restart_game", DataStr.getString("game.restart.PrivetorIdRegOK"));
		} 
		else 
		{
			string info = string.Empty;
            // Known error codes map to specific messages, e.g. an existing account gives
            // error.signup.exist; any other code falls back to the generic message.
            if (vo.code == (int)PrivetorIdErrorCodeString.Exist)
            {
                info = DataStr.getString("error.signup.exist");
            }
            else if (vo.code == (int)PrivetorIdErrorCodeString.EmailInvaild)
            {
                info = DataStr.getString("error.signup.email.invaild");
            }
            else
            {
				info = DataStr.getString("error.signup.generic");
            }

            innerView.SetServerReply(info);
		}
	}

    public override void OnModuleSwitchedIn()
    {
        // Old tips are cleared on entry, and the mask shown here is removed in
        // OnModuleSwitchedOut.
        innerView.ClearTips();

        MainContainer.ShowScreenMask(true);
    }

    public override void OnModuleSwitchedOut()
    {
        MainContainer.ShowScreenMask(false);
    }
}
