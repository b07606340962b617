/*
 * Names of the FTE commands screens send with the "fte_command_msg" notification.
 */
public class FTEModules
{
	public const string fte_command_deck_edit_vault = "fte_command_deck_edit_vault";
}
