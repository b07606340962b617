/*
 * Handles open-ID login through PureMVC notifications. A login request asks the open-ID proxy for
 * account info, at most once per open-ID-and-type pair, and the returned info decides whether to
 * sign up, do nothing or offer to switch accounts. Per-type prompt counts and the last seen open
 * ID live in PlayerPrefs under keys made from the two prefixes plus the type. Accepting the prompt
 * stores the account's naid and access token and sends a restart notification.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;



public class OpenIdMediator : Mediator
{
    public new const string NAME = "OpenIdMediator";

    /// <summary>
    /// Keys are open ID joined with type. Entries are only ever added, so a repeated request for
    /// the same pair is refused for as long as this mediator exists.
    /// </summary>
    private Dictionary<string, bool> mRequests = new Dictionary<string, bool>();
    private bool bRequesting = false;
    private string prefix_times = "promot_times_";
    private string prefix_id = "promot_openid_";

    public OpenIdMediator()
        : base(OpenIdMediator.NAME)
    {
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add("command_login_with_openid");
        list.Add("command_get_openid_info_ok");
        list.Add("command_signup_openid_ok");

        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        object data = notification.Body;
        switch (notification.Name)
        {
            case "command_login_with_openid":
                {
                    OpenIdLoginRequestVO vo = data as OpenIdLoginRequestVO;
                    GetOpenIdInfo(vo);

                }
                break;
            case "command_get_openid_info_ok":
                {
                    OpenIdInfoVO vo = data as OpenIdInfoVO;
                    OnGameCenterInfo(vo);
                }
				break;
			case "command_signup_openid_ok":
				HDebug.Log("signup openid finish\n");
				break;

		}
	}

    private void OnGameCenterInfo(OpenIdInfoVO info)
    {
        string type = info.type;
        string openid = info.openid;

        // Loads the stored prompt count and open ID for this type. Both are compared with the
        // incoming account below.
        int promot_times = getPromotTimes(type);
        string promot_id = getPromotId(type);
        HDebug.Log("promot_id = " + promot_id + "  promot_times =" + promot_times + "\n");
        // A different open ID for this type resets the stored count to 0 and records the new ID,
        // so each new account gets fresh prompts.
        if(promot_id != openid)
        {
            HDebug.Log("clear promot info...\n");
            SetPrefs(openid,type,0);
            promot_times = 0;
        }
        // Info for the account already stored as the current naid needs no action.
        if (prefsProxy.Naid == info.naid)
            return;

        // With no linked player and no naid, the open ID is registered instead. The token comes
        // from the Google or Facebook service by type and stays empty for any other type.
        if (string.IsNullOrEmpty(info.player_openid) && string.IsNullOrEmpty(info.naid))
        {
            HDebug.Log("Sign In With Open Id:" + type);
            string accessToken = string.Empty;
            if (type == "googleplay")
                accessToken = ValnoVia.Social.KGoogleService.getInstance().GetAccessToken();
            else if (type == "facebook")
                accessToken = FacebookSNS.Instance().GetUserAccessToken();
            HDebug.Log("access token = " + (string.IsNullOrEmpty(accessToken) ? "<empty>" : "<hidden>"));
            openIdProxy.SignupOpenId(openid, type, accessToken);
            return;
        }

        //confirmation popup
		string PID = string.IsNullOrEmpty(info.naid) ? "settings.googleplay.tip.create" : "settings.gamecenter.tip.login";
        // Prompt text asks to create an account when naid is empty and to log in otherwise. Yes
        // resets the count, stores naid and token (null becomes empty) and restarts. No raises the
        // count, for example from 2 to 3, which blocks later prompts.
        ConfirmationVO vo = new ConfirmationVO(
			DataStr.getString(PID),"Tip", 3,
            delegate(bool yes)
            {
                if (yes)
                {
                    SetPrefs(openid, type, 0);
                    prefsProxy.Naid = info.naid == null ? string.Empty : info.naid;
                    prefsProxy.AccessToken = info.access_token == null ? string.Empty : info.access_token;
                    Facade.SendNotification("restart_game", DataStr.getString("common.restartGame"));
                }
                else
                {
                    SetPrefs(openid, type, promot_times + 1);
                }
                
            },
            false
			);
        // The popup is built every time but is sent only while fewer than three refusals are
        // recorded for this open ID.
        if(promot_times < 3)
            SendNotification("showConfirmation", vo);

    }

    /// <summary>
    /// For type "facebook" the keys are prefix_id + "facebook" and prefix_times + "facebook".
    /// </summary>
    private void SetPrefs(string openId, string type, int promotTimes)
    {
        HDebug.Log("SetPrefs, openid=" + openId + " type=" + type + " times= "+promotTimes + "\n");
        string s_prefix_times = prefix_times + type;
        string s_prefix_id = prefix_id + type;
        PlayerPrefs.SetString(s_prefix_id, openId);
        PlayerPrefs.SetInt(s_prefix_times, promotTimes);
    }

    private int getPromotTimes(string type)
    {
        string s_prefix_times = prefix_times + type;
        return PlayerPrefs.GetInt(s_prefix_times, 0);
    }

    private string getPromotId(string type)
    {
        string s_prefix_id = prefix_id + type;
        return PlayerPrefs.GetString(s_prefix_id, string.Empty);
    }

    private void GetOpenIdInfo(OpenIdLoginRequestVO vo)
    {
        string openId = vo.openId;
        string type = vo.type;

        if (!mRequests.ContainsKey(openId + type))
        {
            mRequests[openId + type] = true;
            openIdProxy.GetInfo(openId, type, vo.token);
        }
        else
        {
            HDebug.Log("refuse duplicated requests\n");   
        }
    }

    /// <summary>
    /// Both proxies are fetched from the facade on every access rather than cached.
    /// </summary>
    OpenIdProxy openIdProxy
    {
        get
        {
            return Facade.RetrieveProxy("OpenIdProxy") as OpenIdProxy;

        }
    }

    PlayerPrefsProxy prefsProxy
    {
        get
        {
            return Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;

        }

    }

}
