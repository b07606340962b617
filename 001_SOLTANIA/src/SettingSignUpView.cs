/*
 * Checks a sign-up form and raises events for the code that owns it. A click checks the email,
 * then the password length, then the confirmation, in that order. Only the first failing tip is
 * shown, and singupHandler is raised only when all three pass. Closing clears the inputs and
 * raises closeHandler. Server errors come back through SetServerReply, which shows them in their
 * own tip.
 */
using UnityEngine;
using System;

public class SettingSignUpView : MonoBehaviour {

	public UIInput email;
	public UIInput password;
	public UIInput confirmPassword;
	public UILabel tip_passwd;
	public UILabel tip_passwd_confirm;
	public UILabel tip_server_reply;
	public UILabel tip_email;


	public event EventHandler<EventArgs> singupHandler;
	public event EventHandler<EventArgs> closeHandler;

	void Awake()
	{
	}

	public void OnClickSignup(){
		ClearTips ();
		if ( email.text.Length < 1 ){
			tip_email.gameObject.SetActive(true);
		}else if ( password.text.Length < 7 ){
			tip_passwd.gameObject.SetActive(true);
		}else if ( !password.text.Equals( confirmPassword.text ) ){
			tip_passwd_confirm.gameObject.SetActive(true);
		}else{

			if (singupHandler != null) {
				singupHandler(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// The inputs are cleared only when closeHandler has a subscriber. With no subscriber the click
	/// changes nothing.
	/// </summary>
	public void OnClickClose(){
		if (closeHandler != null) {
			email.text = string.Empty;
			password.text = string.Empty;
			confirmPassword.text = string.Empty;
			closeHandler(this, EventArgs.Empty);
		}
	}

	public void ClearTips(){
		tip_email.gameObject.SetActive (false);
		tip_passwd.gameObject.SetActive (false);
		tip_passwd_confirm.gameObject.SetActive (false);
		tip_server_reply.gameObject.SetActive (false);
	}

	public void ResetContent(){
		ClearTips ();
	}

	public void SetServerReply(string err){
		PrideRo.Utils.SetLabel (tip_server_reply, err);
		tip_server_reply.gameObject.SetActive (true);
	}
}
