/// <summary>
/// BaseVO response with current_gcid, gcid, access_token and naid, all as strings.
/// </summary>
public class GameCenterInfoVO : BaseVO
{
	public string current_gcid;
	public string gcid;
	public string access_token;
	public string naid;
}
