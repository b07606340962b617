/// <summary>
/// Plain holder for an action string, its parameter and a string id.
/// </summary>
public class ActionsVO
{
	public string action;

	public string param;

	public string stringId;
}
