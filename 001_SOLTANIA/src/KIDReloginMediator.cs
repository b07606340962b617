/*
 * Handles the "module_kabamid_relogin" screen. It pushes KIDReLogin and fills the email from
 * PlayerPrefsProxy on switch-in. It checks the password length before logging in, and either signs
 * in as a guest or waits for an NTF_KID_RELOGIN notification carrying a LoginVO. A successful
 * result pops the screen and calls appProxy.signIn; a failed one shows the invalid-password tip.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class KIDReloginMediator : GameModuleMediator
    {
        public new const string NAME = "kid_relogin_mediator";

		/// <summary>
		/// Passed to Login_Privetor and also listed as an interest, so a notification with this
		/// name reaches loginCallBack.
		/// </summary>
		protected const string NTF_KID_RELOGIN = "ntf_kid_relogin";

        // view
        protected KIDReLogin kidReloginView;


        public KIDReloginMediator(KIDReLogin view) : base(NAME, view)
        {
            kidReloginView = view;
            kidReloginView.handler = this;
        }


        // Module Name
        public override string GetModuleName()
        {
            return "module_kabamid_relogin";
        }

        protected PlayerPrefsProxy prefsProxy
        {
            get
            {
                // Not cached: every access looks the proxy up again.
                return Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
            }
        }

        // notifications
        public override IList<string> ListNotificationInterests()
        {
            IList<string> ctl_list = base.ListNotificationInterests();
            ctl_list.Add("module_kabamid_relogin");
			ctl_list.Add(NTF_KID_RELOGIN);
            return ctl_list;
        }

        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);

			switch (notification.Name)
            {
                case "module_kabamid_relogin":
                    Push(false, true);
                    break;
				case NTF_KID_RELOGIN:
					// A body that is not a LoginVO becomes null and is handled as a failed login.
					loginCallBack(notification.Body as LoginVO);
                    break;
            }
        }

        public override void OnModuleSwitchedIn()
        {
            base.OnModuleSwitchedIn();
            MainContainer.HideSideBar(true);
            kidReloginView.setEmail(prefsProxy.Email);
        }

        public override void handleAction(string action, System.Object data, System.Object sender)
        {
            // Both fields are read before the switch, so the guest path reads them too but ignores
            // them.
            string email = kidReloginView.l_email.text;
            string pwd = kidReloginView.l_pwd.text;
            switch (action)
            {
                case KIDReLogin.AC_LOGIN:
                case KIDReLogin.AC_SUBMIT_PWD:
                    // Needs at least 7 characters: "abc1234" passes, while "abc123" shows the
                    // kid.passwordNoLong tip.
                    if (pwd == null || pwd.Length < 7)
                    {
                        kidReloginView.SetErrorTip(DataStr.getString("kid.passwordNoLong"));
                    }
                    else
                    {
                        kidReloginView.SetErrorTip(null);
                        // AC_SUBMIT_PWD only validates and clears the tip; only AC_LOGIN sends the
                        // request.
                        if (action == KIDReLogin.AC_LOGIN)
                            prefsProxy.Login_Privetor(email, pwd, NTF_KID_RELOGIN);
                    }
                    break;
                case KIDReLogin.AC_GUEST:
                    // Stored naids are cleared before the screen pops and signIn runs.
                    prefsProxy.clearNaids();
                    Pop(true);
                    appProxy.signIn();
                    break;
            }
        }

		protected void loginCallBack(LoginVO vo)
		{
			// A null VO and success == false both show the tip and keep the screen open.
			if(vo != null && vo.success)
			{
                Pop(true);
                appProxy.signIn();
			}
			else
			{
				kidReloginView.SetErrorTip(DataStr.getString("kid.InvalidPassword"));
			}
		}
    }
