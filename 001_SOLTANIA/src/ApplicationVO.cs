/*
 * Holds process-wide static settings and session values. These include locale, identifiers, the
 * named server table and its selected entry, and the offset between server time and local time.
 * Every member is static, so all callers share the same values. OnDestroy clears only uid and
 * world.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideRo;

public class ApplicationVO
{
	public static string gameVersion = Versions.game_version;   // "X.Y.Z"
	public static string stringVersion = "0.0.0";				// "X.Y.Z"
	public static string gdsVersion = "0.0.0";               // "X.Y.Z"

    public static string locale = "en";
    public static string game_id = "1344";
    public static string salesforce_shortName = "YOUR_SALESFORCE_SHORT_NAME";
    public static string UDID = "231004";
    public static string mobileId = string.Empty;
    public static string uid = null;
    public static string world;
    //seems to CapitalId
    public static string naid = string.Empty;
    public static string loginToken = null;
    /// <summary>
    /// Maps a selection name to a base server address; serverSelected picks the key.
    /// </summary>
    public static Dictionary<string,string> serverDict = new Dictionary<string,string>()
    {
        {"Alpha", "http://alpha.cardgame.example/cardserver/public/"},     
        {"Beta", "http://beta.cardgame.example/public/"},
		{"devA", "http://10.80.128.193/cardserver/public/"},
		{"devB", "http://10.80.129.13:88/cardserver/public/"},
        {"Stage", "https://stage.cardgame.example/public/"},
			{"Prod", "https://www.cardgame.example/public/"}
    };
    /// <summary>
    /// GetGameID and IsProductServer also read this. Only "Prod" and "Delta" have their own game
    /// id. Every other value, including the other keys in serverDict, falls to the last branch.
    /// </summary>
    public static string serverSelected = "Prod";
    public static string apiServer;

    public static string rootServer;

	public static string appUrl; // appUrl.outputJSON
	public static string cdnUrl; // appUrl.assets

    public static string gangster;

    public static string sessionId;
    // season
    public static string playerId;
    public static string capitalId; // naCastleId
    public static string waterDragonOutpostId;

    public static int serverTimeStamp = 0;
    /// <summary>
    /// Seconds added to local Unix time by currentTimestamp; while it stays 0 the result is plain
    /// local time.
    /// </summary>
    public static int deltaTime = 0; // animationTimerProxy.getServerTime(); + 
    public static ChatInfoVO chatInfo; // userId, chatKey, userName

    // TestFlight
    public static string item_group;

    // windows will be used for assets.php, and url will start http://
    public static bool ForbidServerURLRedirection = false;


    /// <summary>
    /// Example: local Unix time 1000 with deltaTime 25 gives 1025.
    /// </summary>
    public static int currentTimestamp()
    {
        return Utils.ToUnixTime(System.DateTime.Now) + deltaTime;
    }

	// There exists some other cached vo which might be initialized before initialized.
    public static void OnDestroy()
    {
        uid = null;
        world = null;
    }

    public static string GetGameID()
    {
		if (serverSelected == "Prod")//Alpha remove wgm-related service
		{
			return "137";
		}
        else if (serverSelected == "Delta")
        {
            // released version
            return "1309";
        }
        else
        {
            // "Beta"
            return "1057";
        }
    }

    public static bool IsProductServer()
    {
        return serverSelected == "Prod";
    }
}
