/*
 * Connects the game's player data to a platform game-center view: it starts sign-in once the first
 * tutorial stage is done, uploads achievement and leaderboard values on player info updates while
 * signed in, and opens the achievement and leaderboard screens on request. Uploads send only
 * values that differ from the last ones stored in PlayerPrefs, except after a different account
 * comes online, when every value is sent again. When the view reports coming online, the account
 * id is forwarded as an open-id login.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PureMVC.Core;

public class GameCenterConstants
{
	public const string AC_ON_AUTH_OK = "AC_ON_AUTH_OK";
	public const string AC_ON_ACHIEVEMENT_UPDATE_OK = "AC_ON_ACHIEVEMENT_UPDATE_OK";
	public const string AC_ON_LEADERBOARD_UPDATE_OK = "AC_ON_LEADERBOARD_UPDATE_OK";
}

public class KBGameCenterMediator : GameModuleMediator
{
	public new const string NAME = "KBGameCenterMediator";

	protected GameCenterBase innerView;

	private string achievment_prefix = "achievment_";
	private string leaderboard_prefix = "leaderboard_";

	private string mGcid;
	/// <summary>
	/// Starts true so the first upload sends every value; cleared after an upload and set again
	/// when the online account id changes.
	/// </summary>
	private bool bNewAccount = true;
	private int loadInfoCounter;
	public KBGameCenterMediator (GameCenterBase view) : base (NAME, view)
	{
		innerView = (GameCenterBase)view;
		loadInfoCounter = 0;
	}
	
	public override void OnRegister ()
	{
		base.OnRegister ();
		innerView.onlineStatusHandler += OnConnectionChange;
	}
	
	public override string GetModuleName ()
	{
		return NotiConst.MODULE_PRIVETOR_GAMECENTER;
	}
	
	public override IList<string> ListNotificationInterests ()
	{
		IList<string> notifications = base.ListNotificationInterests ();
		notifications.Add ("loadInfoOk");
		notifications.Add ("userInfoUpdate");
		notifications.Add ("command_login_google");
		notifications.Add ("command_open_achievement");
		notifications.Add ("command_open_leaderboard");
		return notifications;
	}

	public override void HandleNotification (INotification notification)
	{
		base.HandleNotification (notification);
		object data = notification.Body;
		switch (notification.Name) {
		case "loadInfoOk":
			{			
				LoadInfoVO loadInfoVo = data as LoadInfoVO;
				// Sign-in is tried only after tutorial stage 0, and a Google view whose
				// UserSignout flag is set is left alone so sign-in is not retried here.
				if (FTEProxy.IsStageComplete (0) && !innerView.IsAuthenticated ()) {
					GoogleGameCenter googleInnerView= innerView as GoogleGameCenter;
					if (googleInnerView != null && googleInnerView.UserSignout)
					{
						HDebug.Log ("give up to login to google as previous connection failure or user cancel or has been started authenticate.");
						return;
					}

					innerView.Authenticate ();
				}	
			}
			break;
		case "userInfoUpdate":
			{
				PlayerInfo pInfo = data as PlayerInfo;
				if (FTEProxy.IsStageComplete (0)) {
					if (innerView.IsAuthenticated ()) {
						// Player info with neither table uploads nothing and keeps bNewAccount as
						// it is.
						if (pInfo.achievments != null || pInfo.leaderboard != null) {
							UploadGameCenter (pInfo);
							bNewAccount = false;
						}
					}
				}
			}
			break;
		case "command_open_achievement":
			if (innerView.IsAuthenticated ()) {
				innerView.ShowAchievement ();
			} else {
				OnDisabledGamecenter ();
			}
			break;
		case "command_open_leaderboard":
			if (innerView.IsAuthenticated ()) {
				innerView.ShowLeaderboard ();
			} else {
				OnDisabledGamecenter ();
			}
			break;
		}
	}

	protected void OnDisabledGamecenter ()
	{
		string msg = DataStr.getString ("setting.gamecenter.fail");
		// The confirmation retries sign-in whatever answer the callback receives.
		ConfirmationVO cvo = new ConfirmationVO (msg, null, 1, (bool yes) => {
			innerView.Authenticate ();
		}, false);
		SendNotification ("showConfirmation", cvo);
	}

	protected void UploadGameCenter(PlayerInfo pInfo)
	{
		HDebug.Log ("to upload game center, bNewAccount = "+bNewAccount+"\n");
		if (pInfo.achievments != null) {			
			foreach (KeyValuePair<string, int> item in pInfo.achievments) {
				_uploadAchievment(item.Key, item.Value);
			}
		}

		if (pInfo.leaderboard != null) {
			foreach (KeyValuePair<string, int> item in pInfo.leaderboard) {
				_uploadLeaderboard(item.Key, item.Value);
			}
		}
	}
	
	private void _uploadAchievment (string achievmentId, int percent)
	{
		string prefx = achievment_prefix + achievmentId;		
		int value = PlayerPrefs.GetInt (prefx, 0);
		HDebug.Log ("_uploadAchievment:  get prefx: "+prefx+"   value: "+value+"\n");
		// Example: stored 40, new 40, not a new account: nothing is sent; new 55: sent and 55
		// stored. An id never stored reads 0, so a value of 0 is skipped unless the account is
		// new.
		if (bNewAccount || value != percent) {
			innerView.UpdateAchievment (achievmentId, percent);
			PlayerPrefs.SetInt (prefx, percent);
		}
	}

	private void _uploadLeaderboard (string categoryID, int score)
	{
		string prefx = leaderboard_prefix + categoryID;
		int value = PlayerPrefs.GetInt (prefx, 0);
		HDebug.Log ("_uploadLeaderboard:  get prefx: "+prefx+"   value: "+value+"\n");
		if (bNewAccount || value != score) {
			innerView.UpdateScore (score, categoryID);
			PlayerPrefs.SetInt (prefx, score);
		}
	}

	public void OnConnectionChange (string gcid, bool online)
	{
		HDebug.Log ("######## gcid: " + gcid + " online: " + online+" ########################\n");

		if (online) {			
			// mGcid starts null, so the first online id counts as a new account.
			if (! string.Equals (mGcid, gcid)) {
				bNewAccount = true;
				mGcid = gcid;
			}
			HDebug.Log ("OnConnectionChange, login gcid:"+gcid+", type:googleplay!");
			SendNotification (NotiConst.COMMAND_LOGIN_WITH_OPENID, 
			                  new OpenIdLoginRequestVO (gcid, "googleplay", ValnoVia.Social.KGoogleService.getInstance ().GetAccessToken ()));					
		}
	}
}
