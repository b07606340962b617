/*
 * Drives the settings screen. It forwards clicks for sign-up, login, music, sound effects,
 * achievements, leaderboards and Google sign-in as events to whoever subscribes. It keeps the
 * paired on/off checkboxes in step and switches between the before-login and after-login panels.
 * Every frame, Update asks GoogleGameCenter for the authentication state to rebuild the sign-in or
 * sign-out button, and rechecks whether the login button may be enabled. Invalid login input is
 * reported as a showConfirmation notification through ApplicationFacade rather than to a
 * subscriber.
 */
using UnityEngine;
using System;
using ValnoVia.Core;
using ValnoVia.Social;

public class SettingView : MonoBehaviour {

	public const string AC_LOGIN = "setting_login";
	public const string AC_REG = "setting_reg";

	public event EventHandler<EventArgs> OnSignUp;
	public event EventHandler<EventArgs> OnLogin;
	public event EventHandler<EventArgs> OnMusic;
	public event EventHandler<EventArgs> OnSfx;
	public event EventHandler<EventArgs> OnAchievement;
	public event EventHandler<EventArgs> OnLeaderboard;
	public event EventHandler<EventArgs> OnLoginGoogleGC;
	public UIInput inputPrivetorId;
	public UIInput inputPassword;
	public UILabel loginErrLabel;
	public UILabel afterLoginId;
	public UICheckbox musicOn;
	public UICheckbox sfxOn;
	public UICheckbox musicOff;
	public UICheckbox sfxOff;
	public GameObject go_gamecenter;

	public IActionHandler actionHandler;
	public GameObject BeforeLogin;
	public GameObject AfterLogin;

	public GameObject privacyGO;
	public UIImageButton btn_login;
	public UISprite sp_login;
	public UILabel kab_label;
	
	private Color cWhite = new Color(254f/255f,241f/255f,212f/255f,1f);
	private Color cGray  = new Color(175f/255f,175f/255f,175f/255f,1f);

	public GameObject goGoogleGC;
	public UILabel googleUserName;
	public GameObject goGoogleLogin;
	public GameObject googleSignOut;
	public UISlicedSprite googleLoginBG;
	public UILabel googleLoginLabel;
	public UISlicedSprite googleLogoutBG;
	public UILabel googleLogoutLabel;

	public enum SettingContentType{
		BeforeLogin,
		AfterLogin,
		LoginFail,
	}

	public void EnableGoogleGC(bool logined)
	{
		goGoogleGC.SetActive(logined);
		goGoogleLogin.SetActive(!logined);
		googleSignOut.SetActive(logined);
		if (!logined) {
			string str = DataStr.getString("google.signin");
			Vector2 v1 = googleLoginLabel.font.CalculatePrintedSize(str, false, UIFont.SymbolStyle.None) * googleLoginLabel.font.size;
			Vector3 vScale = googleLoginBG.transform.localScale;
			// The background width is the text width scaled by 1.3, plus 40 units on the left and
			// 50 on the right. For example, text 100 wide gives 40 + 130 + 50 = 220.
			vScale.x = 40 + v1.x * 1.3f + 50;
			googleLoginBG.transform.localScale = vScale;
			
			Vector3 vPos = googleLoginLabel.transform.localPosition;
			// Centres the label on the area to the right of the 40-unit left margin, relative to a
			// background centred at zero. For width 220: 180 * 0.5 + 40 - 110 = 20.
			vPos.x = (vScale.x - 40) * 0.5f + 40 - vScale.x * 0.5f;
			googleLoginLabel.transform.localPosition = vPos;
		} else {
			string str = DataStr.getString("google.signout");
			Vector2 v1 = googleLogoutLabel.font.CalculatePrintedSize(str, false, UIFont.SymbolStyle.None) * googleLoginLabel.font.size;
			Vector3 vScale = googleLogoutBG.transform.localScale;
			vScale.x = 40 + v1.x * 1.3f + 50;
			googleLogoutBG.transform.localScale = vScale;
			
			Vector3 vPos = googleLogoutLabel.transform.localPosition;
			vPos.x = (vScale.x - 40) * 0.5f + 40 - vScale.x * 0.5f;
			googleLogoutLabel.transform.localPosition = vPos;
		}
	}

	public void ClickLoginGoogle()
	{
		// The click is logged and raised only when there is a subscriber, and the event args
		// passed are null rather than EventArgs.Empty.
		if (OnLoginGoogleGC != null) {
			HDebug.Log ("ClickLoginGoogle");
			OnLoginGoogleGC(this, null);
		}
	}
	
	public void ClickLogoutGoogle() {
		
		// Switches straight to the sign-in layout after signing out, without waiting for the next
		// Update to call ShowGameCenter.
		GoogleGameCenter.Instance.Signout();
		EnableGoogleGC(false);
	}
	
	
	void Awake() 
	{
		UIEventListener.Get (privacyGO).onClick = PrivacyClicked;		
	}

	/// <summary>
	/// Both calls run every frame, so the sign-in button size and the login button state are
	/// recomputed continuously, not only when something happens.
	/// </summary>
	void Update()
	{
		ShowGameCenter();
		CheckParams ();
	}

	string TRUSTeURL = "http://privacy-policy.truste.com/certified-policy/mobile/app/en/game.example/index.html";
	void PrivacyClicked (GameObject go)
	{
		Application.OpenURL(TRUSTeURL);
	}

	public void OnTOSClicked(){
		Application.OpenURL("https://www.publisher.example/corporate/terms-of-service");
	}
	
	/// <summary>
	/// Raises OnMusic first, then recolours the labels of both checkboxes from their new checked
	/// state.
	/// </summary>
	void OnActivateMusic()
	{
		if (OnMusic != null) {
			OnMusic(this, EventArgs.Empty);
		}
		SetLable (musicOn);
		SetLable (musicOff);
	}

	void OnActivateSfx()
	{
		if (OnSfx != null) {
			OnSfx(this, EventArgs.Empty);
		}
		SetLable (sfxOn);
		SetLable (sfxOff);
	}

	/// <summary>
	/// The setter keeps the on and off checkboxes opposite each other. The getter reads only the on
	/// box.
	/// </summary>
	public bool CheckMusic {
		get { return musicOn.isChecked; }
		set { musicOn.isChecked = value;
			  musicOff.isChecked = !value;
		}
	}

	public bool CheckSfx {
		get { return sfxOn.isChecked; }
		set { sfxOn.isChecked = value; 
			sfxOff.isChecked = !value;
		}
	}
	
	void login()
	{
		// The id and the password must both be non-null and non-empty. Otherwise a type-1
		// confirmation with the invalid-input string is shown instead of raising OnLogin.
		bool pass1 = inputPrivetorId.text != null && inputPrivetorId.text.Length > 0;
		bool pass2 = inputPassword.text != null && inputPassword.text.Length > 0;
		
		if(pass1 && pass2)
		{
			OnLogin(this, EventArgs.Empty);
		}
		else
		{
			string message = DataStr.getString("setting.invalidInput");
			int type = 1;
			ConfirmationVO data = new ConfirmationVO(message,string.Empty,
			                                         type);
			ApplicationFacade.Instance.SendNotification("showConfirmation",data);
		}
	}

	public bool CheckParams(){
		// Login is allowed only when kab_label holds something other than the email placeholder
		// string and is not blank after trimming. The same result enables or disables btn_login.
		bool bPass = string.Equals (kab_label.text, DataStr.getString ("setting.email")) || string.IsNullOrEmpty (kab_label.text.Trim());
		btn_login.isEnabled = !bPass;
		return !bPass;
	}

	void signUp()
	{
		OnSignUp(this, EventArgs.Empty);
	}

	public void ClickQuest()
	{
		KGoogleService.getInstance().LookUpQuest();
		HDebug.Log("ClickQuest()");
	}

	public void ClickAchievment()
	{
		if (OnAchievement != null) 
		{
			OnAchievement(this, null);
		}
	}

	public void ClickLeaderboard()
	{
		if (OnLeaderboard != null)
		{
			OnLeaderboard(this, null);
		}
	}

	/// <summary>
	/// Every child label of a checked box turns gray and every child label of an unchecked box
	/// turns the light cream colour, so the selected side of each pair appears dimmed.
	/// </summary>
	void SetLable(UICheckbox box){
		UILabel[] labels = box.GetComponentsInChildren<UILabel> ();
		foreach (UILabel label in labels) {
			label.color = box.isChecked ? cGray:cWhite;
		}
	}

	public void SetContent(SettingContentType tp){
		switch (tp) {
		case SettingContentType.BeforeLogin:
			BeforeLogin.SetActive(true);
			AfterLogin.SetActive(false);
			break;
		case SettingContentType.AfterLogin:
			AfterLogin.SetActive(true);
			BeforeLogin.SetActive(false);
			break;
		// LoginFail leaves both panels as they are. It only grays the two input labels and turns
		// off password masking on the password label.
		case SettingContentType.LoginFail:
			inputPrivetorId.label.color = cGray;
			inputPassword.label.color = cGray;
			inputPassword.label.password = false;
			break;
		default:
			break;
		}
	}

	public void OnHomeClick()
	{
		ApplicationFacade.Instance.SendNotification("menu_option_go_home");
	}

	/// <summary>
	/// Reads the authentication state, rebuilds the matching button, and fills in the account name
	/// only when signed in.
	/// </summary>
	public void ShowGameCenter()
	{
		bool logined = GoogleGameCenter.Instance.IsAuthenticated();
		EnableGoogleGC(logined);
		if (logined) 
		{
			googleUserName.text = GoogleGameCenter.Instance.GetAccountName();
		}
	}
}
