/*
 * Opens a help page when the attached widget is released, passing player and device details.
 * OnPress builds one ampersand-joined key=value string from the player proxy, ApplicationVO and
 * device info. It then UTF-8 encodes that string, Base64-encodes the bytes and escapes the result
 * so it can be appended as a single URL query value.
 */
using UnityEngine;
using PureMVC.Patterns;
using ValnoVia.Core;
using JsonFx.Json;

public class ForgotPwdScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnPress(bool isDown)
	{
		// Acts only on release; the press-down call returns early.
		if(isDown)
			return;
		PlayerInfo info=((Facade.Instance.RetrieveProxy("PlayerInfoProxy")) as PlayerInfoProxy).data;
		string url="http://help.example/?data=";
		string player_name=string.Empty;
		int time=-1;
		// With no player data the player name is sent empty.
		if(info!=null)
		{
			player_name=info.name;
			time=(int)info.lifeTimeSpent;
		}
		string data="game_id=" + ApplicationVO.game_id
			+ "&" + string.Format("naid={0}&", ApplicationVO.naid)
			+ string.Format("user_id={0}&", ApplicationVO.playerId)
				+ string.Format("player_id={0}&", ApplicationVO.sessionId) 
				+ string.Format("os_version={0}&", SystemInfo.operatingSystem)
				+ string.Format("device_model={0}&", SystemInfo.deviceModel)
				+ string.Format("device_id={0}&", ApplicationVO.mobileId)
				+ string.Format("carrier={0}&", KPlatform.getDeviceInfo().carrierName)
				+ string.Format("language={0}&", Application.systemLanguage.ToString())
				+ string.Format("player_name={0}&", player_name)
				+ string.Format("game_short={0}&", ApplicationVO.salesforce_shortName)
				+ string.Format("game_network_name={0}&", "iphone")
				+ string.Format("game_network_id={0}&", 2)
				+ string.Format("release={0}", ApplicationVO.gameVersion)
				;
		byte[] buffer=System.Text.Encoding.UTF8.GetBytes(data);
		string base64=System.Convert.ToBase64String(buffer);
		// The escape is needed because Base64 output can contain '+', '/' and '=', which have
		// their own meaning in a query string.
		Application.OpenURL(url+System.Uri.EscapeDataString(base64));
	}
}
