/*
 * Mediates the language-settings module. A module_setting_lang notification records the current
 * language as the pending choice and opens the view. Choices from the view arrive through
 * handleAction and replace the pending choice. menu_option_save_lang either closes the module when
 * nothing changed or stores the new language and asks for a game restart.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;

public class SettingLangMediator : GameModuleMediator
{
	public new const string NAME = "SettingLangMediator";
	public SettingLangView innerView;
    private string mSelected;   // new select language id

	public SettingLangMediator (SettingLangView view) : base(NAME, view)
    {
        innerView = view;
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
		// Registering as the view's action handler is what lets SettingLangView.onChoose reach
		// handleAction.
		innerView.actionHandler = this;
	}

    public override string GetModuleName()
    {
        return "module_setting_lang";
    }

    public override IList<string> ListNotificationInterests()
	{
        IList<string> lstNotifications = base.ListNotificationInterests();
        lstNotifications.Add("module_setting_lang");

        lstNotifications.Add("menu_option_save_lang");

        return lstNotifications;
	}

	public override void HandleNotification (INotification notification)
	{
        base.HandleNotification(notification);
		object body = notification.Body;
		switch (notification.Name) {
        case "module_setting_lang":
            // The pending choice starts as the saved language, so saving without picking anything
            // counts as no change.
            mSelected = playerProxy.Lang;
            Push(false, true);
            // as this view's onStart() function, couldn't be triggered, we set the content forcely.
            innerView.SetContent(mSelected);
            break;
        case "menu_option_save_lang":
            OnSaveLang();
            break;
		default:
			break;
		}
	}

    private void OnSaveLang()
    {
        if (mSelected == playerProxy.Lang)
        {
            // no change
            Pop(true);
        }
        else
        {
            // The switch flag is set before the language itself changes, and restart_game then
            // carries the localized notice.
            playerProxy.switchAppLang = true;
            playerProxy.Lang = mSelected;
            this.SendNotification("restart_game", DataStr.getLocalString("setting.tip.saveLanguage"));
        }
    }

	public override  void handleAction (string action, object data, object sender)
	{
		switch (action) {
        case SettingConstants.AC_CHOOSE_LANG:
            mSelected = (string)data;
            break;
		default:
			break;
		}
	}

}
