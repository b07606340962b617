/*
 * NGUI panel for logging in again. It shows the stored email as locked text, or an empty editable
 * field, and collects a password. Login, guest and password-submit presses go to handler as action
 * strings, and the mediator sets an error tip.
 */
using UnityEngine;
using ValnoVia.Core;

public class KIDReLogin : MonoBehaviour
    {
        public const string AC_LOGIN = "ac_login";
        public const string AC_GUEST = "ac_guest";
        public const string AC_SUBMIT_PWD = "ac_submit_pwd";

        public UIInput l_email;
        public UIInput l_pwd;

        public UILabel l_errorTip;

        /// <summary>
        /// Set by KIDReloginMediator's constructor; the button methods call it without a null
        /// check.
        /// </summary>
        public IActionHandler handler;

        private void Awake()
        {
            // Stays locked until setEmail decides whether a stored email exists.
            l_email.enabled = false;
        }

        public KIDReLogin()
        {
        }

        void onLogin()
        {
            handler.handleAction(AC_LOGIN, null, null);
        }

        void onGuest()
        {
            handler.handleAction(AC_GUEST, null, null);
        }

        void OnSubmitPwd()
        {
            // Sends the password as data, though the mediator reads l_pwd.text itself.
            handler.handleAction(AC_SUBMIT_PWD, l_pwd.text, null);
        }

        public void setEmail(string str)
        {
            // A null or empty email unlocks and clears the field so the player can type one;
            // otherwise the field shows it read-only. Either way any earlier error tip is hidden.
            if (str == null || str.Length == 0)
            {
                l_email.enabled = true;
                l_email.text = string.Empty;
            }
            else
            {
                l_email.enabled = false;
                l_email.text = str;
            }
            this.SetErrorTip(null);
        }

        public void SetErrorTip(string str)
        {
            // Any non-null string, even an empty one, shows the tip; null clears and hides it.
            if (str != null)
            {
                l_errorTip.gameObject.SetActive(true);
                l_errorTip.text = str;
            }
            else
            {
                l_errorTip.text = string.Empty;
                l_errorTip.gameObject.SetActive(false);
            }
        }
    }
