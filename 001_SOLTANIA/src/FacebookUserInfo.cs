/*
 * The Facebook profile of the signed-in player, posted to the server as JSON.
 */
public class FacebookUserInfo
{
	public string id;
	public string name;
	public string email;

	public string GetPostData()
	{
		return JsonFx.Json.JsonWriter.Serialize(this);
	}
}
