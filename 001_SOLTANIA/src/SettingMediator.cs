/*
 * Drives the settings screen. It wires SettingView's music, sound, login, sign-up, achievement,
 * leaderboard and Google sign-in events to handlers, and it syncs the view from PlayerPrefsProxy
 * whenever the module is switched in. It also reacts to the module_setting and login-result
 * notifications. Sign-up is handed to a separate module, and isSignUpShow marks that hand-off so
 * that one module_setting notification is absorbed instead of pushing this screen again.
 */
using System;
using PureMVC.Interfaces;
using UnityEngine;
using JsonFx.Json;

public class SettingMediator : GameModuleMediator
{
	public new const string NAME = "SettingMediator";

	SettingView theView;
    /// <summary>
    /// Set by onSignUp and cleared by the next module_setting notification.
    /// </summary>
    private bool isSignUpShow;

	public SettingMediator (SettingView view) : base(NAME, view)
	{
		theView = view;
        theView.loginErrLabel.text = string.Empty;
	}

    private void Awake()
    {
        isSignUpShow = false;
    }

    public override string GetModuleName()
    {
        return "module_setting";
    }

	public override void OnRegister ()
	{
		base.OnRegister ();
		theView.OnMusic += OnCheckMusic;
		theView.OnSfx += OnCheckSfx;
		theView.OnSignUp += onSignUp;
		theView.OnLogin += OnLogin;
        theView.OnAchievement += OnAchievement;
        theView.OnLeaderboard += OnLeaderboard;
        theView.OnLoginGoogleGC += OnLoginGoogleGC;
	}

    void OnLoginGoogleGC(object sender, EventArgs e)
    {
        // Authentication is started only when not already signed in, so once signed in further
        // taps do nothing.
        if (!GoogleGameCenter.Instance.IsAuthenticated())
        {
            GoogleGameCenter.Instance.Authenticate();
        }
    }

    void OnAchievement(object sender, EventArgs e)
    {
        SendNotification("command_open_achievement");
    }

    void OnLeaderboard(object sender, EventArgs e)
    {
        SendNotification("command_open_leaderboard");
    }

    public override System.Collections.Generic.IList<string> ListNotificationInterests()
	{
        System.Collections.Generic.IList<string> lstNotifications = base.ListNotificationInterests();
        lstNotifications.Add("module_setting");

        lstNotifications.Add("Setting_PrivetorID_Login_Complete");

        return lstNotifications;
	}

	public override void HandleNotification (INotification notification)
	{
        base.HandleNotification(notification);
		object body = notification.Body;
		switch (notification.Name) {
        case "module_setting":
            // While the flag is set, one module_setting notification only clears it instead of
            // pushing the screen.
            if (isSignUpShow)
            {
                isSignUpShow = false;
            }
            else
            {
                Push(false, true);
            }
            break;

        case "Setting_PrivetorID_Login_Complete":
		    loginComplete(body as LoginVO);
			break;
		default:
			break;
		}
	}

    void loginComplete(LoginVO vo)
    {
        // A null or unsuccessful result both take the failure path, which restores the pre-login
        // layout and shows an OK-only generic error; success switches to the logged-in layout and
        // requests a game restart.
        if (vo != null && vo.success == true)
        {
            theView.SetContent(SettingView.SettingContentType.AfterLogin);
            SendNotification("restart_game", DataStr.getString("game.restart.PrivetorIdLoginOK"));
        }
        else
        {
            theView.SetContent(SettingView.SettingContentType.BeforeLogin);
			string message = DataStr.getString("error.login.generic");
            int type = (int)ConfirmationVO.ChoiceState.OK;
            ConfirmationVO confirmVO = new ConfirmationVO(message, string.Empty, type, null, false);
            this.SendNotification("showConfirmation", confirmVO);
			
            HDebug.Log("Privetor Id Login error !!\n ");
        }
    }

	public override void OnModuleSwitchedIn ()
	{
		PlayerPrefsProxy proxy = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
		theView.CheckMusic = proxy.Music;
		theView.CheckSfx = proxy.Sfx;
        // A bound account shows its stored email in the logged-in layout; otherwise the LoginFail
        // layout is used.
        if (proxy.isBindPrivetorId)
        {
            theView.afterLoginId.text = proxy.Email;
            theView.SetContent(SettingView.SettingContentType.AfterLogin);
        }
        else
        {
            theView.SetContent(SettingView.SettingContentType.LoginFail);
        }

        // The Google button follows the current authentication state each time the module opens.
        theView.EnableGoogleGC(GoogleGameCenter.Instance.IsAuthenticated());

        MainContainer.SetBackground("Bg/bg_deck");
	}

    private void EnableButtons()
    {
        bool empty = string.IsNullOrEmpty(inforProxy.data.facebookId);
        string method1 = empty ? "showSideToolBarByTag" : "hideSideToolBarByTag";
        this.SendNotification(method1, "icon_facebook");
    }

	void OnCheckMusic (object target, EventArgs args)
	{
        PlayerPrefsProxy proxy = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
		// The preference is stored and applied to the audio manager at once, and PlayerPrefs.Save
		// writes it out so it survives a restart.
		proxy.Music = theView.CheckMusic;
		PersistentSingleton<AudioManager>.Instance.MusicOn = proxy.Music;
        PlayerPrefs.Save();
	}

	void OnCheckSfx (object target, EventArgs args)
	{
        PlayerPrefsProxy proxy = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
		proxy.Sfx = theView.CheckSfx;
		PersistentSingleton<AudioManager>.Instance.SfxOn = proxy.Sfx;
        PlayerPrefs.Save();
	}

	void OnLogin (object target, EventArgs args)
	{
        string id = theView.inputPrivetorId.text;
        string pwd = theView.inputPassword.text;
        PlayerPrefsProxy proxy = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        // No callback is passed, so this mediator sees the result only through the
        // Setting_PrivetorID_Login_Complete notification handled above.
        proxy.Login_Privetor(id, pwd, null);
	}

	void onSignUp (object target, EventArgs args)
	{
        // Setting the flag here marks the hand-off to the sign-up module.
        isSignUpShow = true;
        ApplicationFacade.Instance.SendNotification("module_setting_signUp");
	}

}
