/*
 * Maps notification names to command classes on the facade, so each later SendNotification with
 * one of these names runs a new instance of the mapped command. Names are plain strings and must
 * match the senders exactly, such as result_error for ErrorCommand and game_track for
 * GameTrackCommand.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class InitControllerCommand : SimpleCommand 
{
	public InitControllerCommand(){}
	
	public override void Execute(INotification notification)
	{
		base.Execute(notification);
	
		// Registering a name that already has a command replaces the mapped type.
		Facade.RegisterCommand("sideBarClick",typeof(SideBarClickCommand) );
		// moduleSwitched and module_Toolbar_change both run the same command.
		Facade.RegisterCommand("moduleSwitched",typeof(ModuleSwitchedCommad) );
		Facade.RegisterCommand("module_Toolbar_change",typeof(ModuleSwitchedCommad) );
		Facade.RegisterCommand("signIn",typeof(SignInCommand) );
		Facade.RegisterCommand("biEvent",typeof(BICommand) );
		Facade.RegisterCommand("signInOk",typeof(SignInOkCommand) );
		Facade.RegisterCommand("loadInfoOk",typeof(LoadInfoOkCommand) );
		Facade.RegisterCommand("pushModuleStack",typeof(PushModuleStackCommand) );
		Facade.RegisterCommand("popModuleStackIgnore",typeof(PopModuleIgnoreCommand) );
        Facade.RegisterCommand("popModuleStack",typeof(PopModuleStackCommand) );
		Facade.RegisterCommand("clearModuleStack",typeof(ClearModuleStackCommand) );
		Facade.RegisterCommand("userInfoUpdate",typeof(UserInfoUpdateCommand) );
        Facade.RegisterCommand("paymentInit",typeof(PaymentInitCommand));
        Facade.RegisterCommand("game_will_restart",typeof(RestartCommand));
        Facade.RegisterCommand("SIGNIN_RESPONSE",typeof(SigninErrorCommand));

        // result_error and result_error_pop split server failures between ErrorCommand's restart
        // and ban handling and ErrorPopCommand's popup.
        Facade.RegisterCommand("result_error",typeof(ErrorCommand));
		Facade.RegisterCommand("result_error_pop",typeof(ErrorPopCommand));
		Facade.RegisterCommand("game_track", typeof(GameTrackCommand));
		Facade.RegisterCommand("module_buy_gems",typeof(BuyGemsCommand));
		Facade.RegisterCommand("app_pause",typeof(AppPauseCommand));
		Facade.RegisterCommand("menu_option_upgrade_back",typeof(UpgradeBackCommand));
		Facade.RegisterCommand("menu_option_deck_editor_sort",typeof(SortCardsCommand));
		Facade.RegisterCommand ("open_moduld_with_parameter", typeof(OpenModuldWithParameterCommand));
		HDebug.Log ("InitControllerCommand is excuted");
	}
}
