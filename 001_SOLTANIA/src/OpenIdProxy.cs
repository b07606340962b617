/*
 * Links third-party login accounts to the player: GetInfo asks the server what is tied to an open
 * id, and SignupOpenId registers one. Both requests send the Naid held by PlayerPrefsProxy at call
 * time, so that proxy must already be registered with the facade. Each reply comes back as a
 * notification, "command_get_openid_info_ok" or "command_signup_openid_ok", for commands to act
 * on.
 */
using System;
using System.Collections.Generic;
using ValnoVia.KPay;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
public class OpenIdProxy : Proxy
{
    public new const string NAME = "OpenIdProxy";
    /// <summary>
    /// This property looks the proxy up in the facade on every access instead of caching it.
    /// </summary>
    private PlayerPrefsProxy prefsProxy { get { return Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy; } }
    public OpenIdProxy() : base(NAME) { }
    public void GetInfo(string openId, string type, string token)
    {
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("action", "UserService.getOpenIdInfo");
        postData.Add("naid", prefsProxy.Naid);
        postData.Add("openid", openId);
        postData.Add("token", token);
        postData.Add("type", type);
        Debug.Log("getOpenIdInfo: " + openId);
        DServerConnection.instance.Post<OpenIdInfoVO>("gateway.php", postData, GetGameCenterInfoComplteHandler);
    }

    void GetGameCenterInfoComplteHandler(OpenIdInfoVO vo)
    {
        // Any exception thrown here is logged and not rethrown, including one raised by a listener
        // of the notification, so the reply is simply not acted on.
        try
        {
            HDebug.Log("OpenIdInfoVO: " + vo.success + vo);
            Facade.SendNotification("command_get_openid_info_ok", vo);
        }
        catch (Exception e)
        {
            // if success switch vo convert failed don't process
            Debug.LogException(e);
        }
    }

    public void SignupOpenId(string openId, string type, string token)
    {
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("action", "UserService.signupOpenId");
        postData.Add("openid", openId);
        postData.Add("type", type);
        postData.Add("token", token);
        postData.Add("naid", prefsProxy.Naid);
        DServerConnection.instance.Post<BaseVO>("gateway.php", postData, SignupGameCenterComplteHandler);
    }
    void SignupGameCenterComplteHandler(BaseVO vo)
    {
        Facade.SendNotification("command_signup_openid_ok", vo);
    }
}
