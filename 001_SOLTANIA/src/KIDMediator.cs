/*
 * Drives the "module_privetor_id" account screen. On that notification it shows KIDView at most
 * once per mediator lifetime, and not at all if PlayerPrefsProxy reports the account already
 * bound. It then turns the view's register, login and close actions into proxy calls or a pop. A
 * "kid_login_ok" notification carrying true asks for a game restart. The constructor makes this
 * mediator the view's action handler, so every KIDView button lands in handleAction.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class KIDMediator : GameModuleMediator
    {
        public new const string NAME = "kid_mediator";

        // view
        protected KIDView kview;

        // proxy
        protected PlayerPrefsProxy _prefsProxy;

        /// <summary>
        /// Counts "module_privetor_id" notifications that arrived while the account was unbound;
        /// only the first, when this is still 0, shows the view.
        /// </summary>
        protected int showT;

        public KIDMediator(KIDView view) : base(NAME, view)
        {
            kview = view;
            view.actionHandler = this;
        }


        // Module Name
        public override string GetModuleName()
        {
            return "module_privetor_id";
        }

        public PlayerPrefsProxy prefsProxy
        {
            get
            {
                // Looked up lazily and cached; if the facade returns no PlayerPrefsProxy under
                // that name, the field stays null and the lookup runs again on the next access.
                if (this._prefsProxy == null)
                {
                    this._prefsProxy = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
                }
                return this._prefsProxy;
            }
        }

        // notifications
        public override IList<string> ListNotificationInterests()
        {
            IList<string> ctl_list = base.ListNotificationInterests();
            ctl_list.Add("module_privetor_id");
            ctl_list.Add("loadInfoOk");
            ctl_list.Add("kid_login_ok");
            return ctl_list;
        }

        public override void HandleNotification(INotification notification)
        {
            // The base class handles its own interests first; only the two names below get extra
            // work here.
            base.HandleNotification(notification);

            object o = notification.Body;

            switch (notification.Name)
            {
                case "module_privetor_id":
                    checkShowPrivetorIDView();
                    break;
                case "kid_login_ok":
                    {
                        // The body must be a boxed bool: a null body or any other type throws on
                        // this unboxing cast.
                        bool b = (bool)o;
                        checkResult(b);
                    }
                    break;
            }
        }


        protected void checkResult(bool b)
        {
            // Only a successful login sends "restart_game", with this text as the body; a false
            // result does nothing.
            if (b)
            {
                string notiStr = "Sucess,You'd Restart Game.";
                SendNotification("restart_game", notiStr);
            }
            else
            {
            }
        }

        protected void checkShowPrivetorIDView()
        {
            // When the account is already bound the screen never opens, and showT is not counted.
            if (prefsProxy.isBindPrivetorId)
            {
                return;
            }

            // Example: three notifications while unbound give showT 0, which shows the view, then
            // 1 and 2, which only increment.
            if(showT == 0)
                showView();
            showT++;

        }

        protected void showView()
        {
            Push(false, true);
            MainContainer.HideSideBar(true);

            // Push first, then SetContent, which resets the view to its main section (type 0)
            // every time it opens.
            kview.SetContent();
        }

        public override void OnModuleSwitchedIn()
        {
            base.OnModuleSwitchedIn();
            MainContainer.SetBackground("Bg/bg_deck");
        }

        public override void OnModuleSwitchedOut()
        {
            base.OnModuleSwitchedOut();
            // Sent every time this module is switched out.
            SendNotification("kid_close");
        }


        public override void handleAction(string action, object data, object sender)
        {
            switch (action)
            {
                case KIDView.AC_REG:
                    // Credentials come straight from the view's input fields, not from data. Only
                    // reg_pwd1 is sent because KIDView.onRegClick refuses to send AC_REG when the
                    // two password fields differ.
                    prefsProxy.SignUp_Privetor(kview.reg_name.text, kview.reg_pwd1.text);
                    break;
                case KIDView.AC_LOGIN:
                    // Passes null as the third argument, where KIDReloginMediator passes its own
                    // notification name.
                    prefsProxy.Login_Privetor(kview.log_name.text, kview.log_pwd.text, null);
                    break;
                case KIDView.AC_CLOSE:
                    Pop(true);
                    break;
            }
        }

    }
