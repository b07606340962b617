/// <summary>
/// String constants for the two dialog kinds, main and popup.
/// </summary>
public class DialogType
{
	public const string MAIN = "main";
	public const string POPUP = "popup";
}
