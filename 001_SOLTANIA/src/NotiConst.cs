/*
 * Notification and module names, as defined in ApplicationFacade.
 */
public class NotiConst
{
	/// <summary>
	/// The MODULE_ entries name modules, and the last two name a pop-up and a command. Each const
	/// takes ApplicationFacade's value at compile time, so both names reach the same listeners.
	/// </summary>
	public const string MODULE_GACHA = ApplicationFacade.MODULE_GACHA;
	public const string MODULE_GACHA_SUMMARY = ApplicationFacade.MODULE_GACHA_SUMMARY;
	public const string MODULE_GET_NEW_CARD = ApplicationFacade.MODULE_GET_NEW_CARD;
	public const string MODULE_EVENT_CENTER = ApplicationFacade.MODULE_EVENT_CENTER;
	public const string MODULE_PRIVETOR_GAMECENTER = ApplicationFacade.MODULE_PRIVETOR_GAMECENTER;
	public const string SHOW_BUY_MULTI_ITEM = ApplicationFacade.SHOW_BUY_MULTI_ITEM;
	public const string COMMAND_LOGIN_WITH_OPENID = ApplicationFacade.COMMAND_LOGIN_WITH_OPENID;
}
