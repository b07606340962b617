/*
 * Bridges the Google game services plugin to GameCenterBase. The constructor registers this object
 * as KGoogleService's action handler. handleAction turns the plugin's string events into log
 * lines, authentication callbacks, quest-reward token requests, facade notifications and toasts.
 * The remaining methods forward sign-in, sign-out, leaderboard, achievement and score calls to
 * KGoogleService. UserSignout is set by a failed login or by Signout and cleared by Authenticate.
 */
using System;
using UnityEngine;
using ValnoVia.Social;
using ValnoVia.Core;


public class GoogleGameCenter : GameCenterBase, IActionHandler
{
    private static GoogleGameCenter instance;
	public Boolean UserSignout = false;
    /// <summary>
    /// Registration runs when AddComponent constructs the component, and the cast requires
    /// getInstance to return a KGoogleService.
    /// </summary>
    public GoogleGameCenter()
    {
		((KGoogleService)KGoogleService.getInstance()).setAcitionHandler((IActionHandler)this);
    }
    public static GoogleGameCenter Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("GoogleGameCenter").AddComponent<GoogleGameCenter>();
                // DontDestroyOnLoad keeps the object across scene loads, so Instance keeps
                // returning the same component.
                DontDestroyOnLoad(instance);
            }
            
            return instance;
        }
    }
    public void handleAction(string type, object data, object sender)
    {
        // Each case unboxes data to a fixed type (int, Boolean or string); data of any other type
        // makes the cast throw InvalidCastException.
        switch (type)
        {
            case "ac_state_changed":
			{
				int state = (int)data;
				// Only states 3 and 1 produce a log line; other values pass silently.
				if (state == 3)
				{
					HDebug.Log("GoogleService.AC_STATE_CHANGED connect success!");
				}
				else if (state == 1)
				{
					HDebug.Log("Google service disconnected!");
				}
				break;
			}
			case "ac_login_result":
			{
				Boolean ret = (Boolean)data;
				if (ret)
				{
					UnityEngine.Debug.Log("GoogleService.AC_LOGIN_RESULT connect success!");
					ProcessAuthentication(true);
				}
				else
				{
					// A failed login sets UserSignout just as an explicit Signout does, before the
					// failure is reported.
					UserSignout = true;
					UnityEngine.Debug.Log("GoogleService.AC_LOGIN_RESULT  connect failed!");
					ProcessAuthentication(false);
				}
				break;
			}
		    case "ac_quest_request_reward":
                {
                    string questId = (string)data;
                    // Null or empty quest ids are dropped without requesting a token.
                    if (!string.IsNullOrEmpty(questId))
                    {
                        RequestQuestReward(questId);
                    }
                    break;
                }
			case "ac_quary_available_quest":
                {
                    int timeLeft = (int)data;
                    // The unboxed time value is passed on as the body of
                    // "quary_available_google_quest".
                    ApplicationFacade.Instance.SendNotification("quary_available_google_quest", timeLeft);
                    HDebug.Log("ApplicationFacade.QUARY_AVAILABLE_GOOGLE_QUEST: " + timeLeft);
                    break;
                }
			case "ac_toast":
                {
                    string msg = (string)data;
                    HDebug.Log("ApplicationFacade.AC_TOAST: " + msg);
					ShowToast(msg);
                    break;
                }
			default:
				break;
        }
    }
    public void ShowToast(string msg)
    {
    	// load from loading module
        GameObject loadingScene = GameObject.Find("LoadingScene");
        // load from main container
        if(loadingScene != null)
        {
            HDebug.Log("LoadingScene._instance.ShowGoogleQuestToast");
            LoadingScene._instance.ShowGoogleQuestToast(msg);
        }
        else
        {
            HDebug.Log("MainContainer._instance.ShowGoogleQuestToast");
            MainContainer._instance.ShowGoogleQuestToast(msg);
        }

    }
    public void RequestQuestReward(string questId)
    {
        GoogleQuestProxy sq = ApplicationFacade.Instance.RetrieveProxy("GoogleQuestProxy") as GoogleQuestProxy;
        if (sq != null)
        {
            HDebug.Log("GetQuestToken for quest: " + questId);
            sq.GetQuestToken(questId);
        }
    }
    public void ManualAuthenticate()
    {
        Authenticate();
        HDebug.Log("ManualAuthenticate!");
    }
    /// <summary>
    /// StartGPGS this instance.
    /// </summary>
    public void StartGPGS()
    {
		KGoogleService.getInstance().LookUpQuest();
    }
    /// <summary>
    /// QuaryAvailableQuests this instance.
    /// </summary>
    public void QuaryAvailableQuests()
    {
		KGoogleService.getInstance().QuaryAvailableQuests();
    }
    /// <summary>
    /// Signout this instance.
    /// </summary>
    public void Signout()
    {
		KGoogleService.getInstance().LogoutGameServices();
		UserSignout = true;
    }
    void Start()
    {
    }
    void Update()
    {
    }
	public override bool IsAuthenticated()
    {
		Boolean isSignIn = KGoogleService.getInstance().IsSignInGameServices();
		String token     = KGoogleService.getInstance().GetAccessToken();
        // Being signed in only counts if an access token is also present; if either is missing the
        // result is false.
        if (isSignIn && !string.IsNullOrEmpty(token))
        {
            return true;
        }
        return false;
    }

	public override void Authenticate()
    {
		// The flag is cleared before the plugin call, so a failed ac_login_result that follows can
		// set it again.
		UserSignout = false;
		KGoogleService.getInstance().AuthehticatLocalUser();
    }
 
	public override void ShowGamecenter()
    {
		// The game center view maps to the leaderboard.
		this.ShowLeaderboard();
    }

	public override void ShowAchievement()
    {
		KGoogleService.getInstance().ShowAchievements();
		HDebug.Log("ShowAchievement()...");
    }

	public override void ShowLeaderboard()
    {
		KGoogleService.getInstance().ShowLeaderboard();	
		HDebug.Log("ShowLeaderboard()...");
    }

	public override void UpdateScore(long score, string categoryID)
    {
        HDebug.Log("score=" + score + " categoryID=" + categoryID + "\n");
		KGoogleService.getInstance().SubmitScore(categoryID, score);
    }

	public override void UpdateAchievment(string achievmentId, int percent)
    {
        HDebug.Log("achievmentId=" + achievmentId + " percent=" + percent + "\n");
		try 
		{
			// A percent of 0 skips the call; any other value, such as 50, unlocks the achievement
			// outright. Exceptions from the plugin are logged and not rethrown.
			if (percent != 0) 
			{
				KGoogleService.getInstance().UnlockAchievement(achievmentId);
			}
		}
		catch (Exception e)
		{
			HDebug.Log("type:"+e.ToString() + e.Message);
		}
    }

	public string GetAccountName()
    {
		return KGoogleService.getInstance().GetGoogleAccountName();
    }

	/// <summary>
	/// Success reports the Google account name and failure an empty name, both through
	/// CallbackOnlineStatus.
	/// </summary>
	private void ProcessAuthentication (bool success)
	{
		if (success) 
		{
			HDebug.Log("Authenticated");
			CallbackOnlineStatus(KGoogleService.getInstance().GetGoogleAccountName(), true);
		} 
		else 
		{
			HDebug.Log("Failed to authenticate");
			CallbackOnlineStatus(string.Empty, false);
		}
	}
	
	private void ProcessReportScore(bool success) 
	{

	}
	
	private void ProcessReportAchievment(bool success)
	{

	}
}
