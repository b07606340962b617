/*
 * Notification names, as defined in ApplicationFacade and ChatConstants.
 */
public class NotificationName
{
	/// <summary>
	/// Each const takes its value from ApplicationFacade or ChatConstants at compile time, so a
	/// notification sent under either name reaches the same listeners.
	/// </summary>
	public const string FTE_COMMAND_MSG = ApplicationFacade.FTE_COMMAND_MSG;
	/// <summary>
	/// Several names here differ from their source names: CLICK_SIDE_BAR is SIDE_BAR_CLICK,
	/// GETDECK_OK is GET_DECK_OK and SAVE_DECK is MENU_OPTION_SAVE_DECK. Search by the source name
	/// when tracing a notification.
	/// </summary>
	public const string CLICK_SIDE_BAR = ApplicationFacade.SIDE_BAR_CLICK;
	public const string SIDE_BAR_HIDDEN = ApplicationFacade.SIDE_BAR_HIDDEN;
	public const string SET_SIDE_BAR_GRAY = ApplicationFacade.SET_SIDE_BAR_GRAY;
	public const string GETDECK_OK = ApplicationFacade.GET_DECK_OK;
	public const string SAVE_DECK = ApplicationFacade.MENU_OPTION_SAVE_DECK;
	public const string MENU_OPTION_EDIT_PARTY = ApplicationFacade.MENU_OPTION_EDIT_PARTY;
	public const string MENU_OPTION_SELECT_PARTY = ApplicationFacade.MENU_OPTION_SELECT_PARTY;
	public const string COMMAND_BUY_DECK_PROFILE = ApplicationFacade.COMMAND_BUY_DECK_PROFILE;
	public const string COMMAND_BUY_DECK_PROFILE_OK = ApplicationFacade.COMMAND_BUY_DECK_PROFILE_OK;
	public const string MENU_OPTION_DECK_EDITOR_SORT = ApplicationFacade.MENU_OPTION_DECK_EDITOR_SORT;
	public const string MENU_OPTION_DECK_EDITOR_BACK = ApplicationFacade.MENU_OPTION_DECK_EDITOR_BACK;
	public const string MENU_OPTION_DECK_EDITOR_SWITCH = ApplicationFacade.MENU_OPTION_DECK_EDITOR_SWITCH;
	public const string SHOW_CARDBROWSER = ApplicationFacade.SHOW_CARD_BROWSER;
	/// <summary>
	/// This has the same value as NotiConst.MODULE_GET_NEW_CARD and PopupName.module_get_new_card,
	/// so all three open the same module.
	/// </summary>
	public const string module_get_new_card = ApplicationFacade.MODULE_GET_NEW_CARD;
	public const string MODULE_HELP = ApplicationFacade.MODULE_HELP;
	public const string MODULE_HELP_UPDATE = ApplicationFacade.MODULE_HELP_UPDATE;
	/// <summary>
	/// The last two come from ChatConstants, not ApplicationFacade.
	/// </summary>
	public const string SHOW_CHAT_POPUP = ChatConstants.SHOW_CHAT_POPUP;
	public const string ACTION_DISABLE_GLOBAL_CHAT = ChatConstants.ACTION_DISABLE_GLOBAL_CHAT;
}
