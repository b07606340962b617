/// <summary>
/// String keys naming dialogs, shared as constants so callers use one spelling.
/// </summary>
public class DialogID
{
	public const string XXOO = "xxoo";
	public const string GACHA_PANEL = "gacha_panel";
	public const string CHAT="chat";
}
