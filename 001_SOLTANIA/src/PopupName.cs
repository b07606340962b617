/*
 * Module names of pop-ups, as defined in ApplicationFacade.
 */
public class PopupName
{
	public const string module_get_new_card = ApplicationFacade.MODULE_GET_NEW_CARD;
}
