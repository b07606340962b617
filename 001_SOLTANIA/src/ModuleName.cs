/*
 * Module names, as defined in ApplicationFacade.
 */
public class ModuleName
{
	public const string HOME = ApplicationFacade.MODULE_HOME;
	public const string DECK_MANAGER = ApplicationFacade.MODULE_DECK_MANAGER;
	public const string DECK_EDITOR = ApplicationFacade.MODULE_DECK_EDITOR;
}
