/*
 * Stand-in for the Facebook SDK (an outside service, not rebuilt): nobody is logged in, so there
 * is no access token, and app events are only written to the log.
 */
using System.Collections.Generic;

public class FacebookSNS
{
	private static FacebookSNS _instance;

	public static FacebookSNS Instance()
	{
		if (_instance == null)
		{
			_instance = new FacebookSNS();
		}
		return _instance;
	}

	public string GetUserAccessToken()
	{
		return string.Empty;
	}

	public void CallAppEventLogEvent(string eventName, float valueToSum, Dictionary<string, object> parameters)
	{
		HDebug.Log("facebook app event " + eventName + " " + valueToSum);
	}
}
