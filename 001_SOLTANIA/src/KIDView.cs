/*
 * Account panel with three sections (main, register, login) of which showContentWithType shows
 * one. The section buttons move between them. The register, login and close buttons hand an action
 * string to actionHandler with null data, and the mediator reads the input fields itself.
 */
using UnityEngine;
using ValnoVia.Core;

public class KIDView : UIPanel
    {
        public const string AC_CLOSE = "kid_ac_close";

        public const string AC_LOGIN = "kid_ac_login";

        public const string AC_REG = "kid_ac_reg";

        public IActionHandler actionHandler;

        public GameObject go_main;
        public GameObject go_reg;
        public GameObject go_login;

        public UIInput reg_name;
        public UIInput reg_pwd1;
        public UIInput reg_pwd2;
        public UILabel reg_tip;

        public UIInput log_name;
        public UIInput log_pwd;

        void Start()
        {
        }

        public void SetContent()
        {
            showContentWithType(0);
        }

        /// <summary>
        /// 0 shows go_main, 1 shows go_reg and 2 shows go_login; any other value hides all three.
        /// </summary>
        protected void showContentWithType(int t)
        {
            go_main.SetActive(t == 0);
            go_reg.SetActive(t == 1);
            go_login.SetActive(t == 2);
        }


        protected void onMain_Create()
        {
            showContentWithType(1);
        }

        protected void onMain_Login()
        {
            showContentWithType(2);
        }

        protected void onMain_Continue()
        {
            // Continue is handled exactly like the close button.
            onClose();
        }

        protected void onRegClick()
        {
            // Two empty fields count as equal, so this check alone lets empty passwords through.
            if (reg_pwd1.text != reg_pwd2.text)
            {
                reg_tip.gameObject.SetActive(true);
                return;
            }
            else
            {
                reg_tip.gameObject.SetActive(false);
            }

            // With no handler assigned, a valid registration does nothing.
            if (actionHandler != null)
            {
                actionHandler.handleAction(AC_REG, null, this);
            }
        }

        protected void OnSubmit()
        {
            bool b = false;
            // Live feedback: the tip shows only when both fields are filled and differ. For
            // example, "abc" and "" hide it, while "abc" and "abd" show it.
            if ((string.IsNullOrEmpty(reg_pwd1.text))
               || (string.IsNullOrEmpty(reg_pwd2.text)) )
            {
                b = false;
            }
            else
            {
                b = (reg_pwd1.text != reg_pwd2.text);
            }

            reg_tip.gameObject.SetActive(b);
        }

        protected void onReg_2Login()
        {
            showContentWithType(2);
        }

        protected void onLog_2Reg()
        {
            showContentWithType(1);
        }

        protected void onLoginClick()
        {
            if (actionHandler != null)
            {
                actionHandler.handleAction(AC_LOGIN, null, this);
            }
        }

        protected void onClose()
        {
            if (actionHandler != null)
            {
                actionHandler.handleAction(AC_CLOSE, null, this);
            }
        }
    }
