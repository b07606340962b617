using System;
using System.Collections;
using UnityEngine;
using ValnoVia.Core;

namespace ValnoVia.KPush
{
	/// <summary>
	/// The game's entry to KPush. init() points KPush at the push server named by the setting PUSH_SERVER_URL
	/// (default: the stand-in game server, http://127.0.0.1:8642/push) and enables it. Where there is no GCM
	/// (not Android) it registers a token made from the device id, as GCM's REGISTERED callback would.
	/// </summary>
	public class PushMgr
	{
		public const string ENDPOINT_SETTING = "PUSH_SERVER_URL";
		public const string DEF_ENDPOINT = "http://127.0.0.1:8642/push";

		public static void init(){
			KPush push = KPush.getInstance();
			string endPoint = Environment.GetEnvironmentVariable(ENDPOINT_SETTING);
			push.ReleaseEndPoint = string.IsNullOrEmpty(endPoint) ? DEF_ENDPOINT : endPoint;
			push.enabled = true;
			if( Application.platform != RuntimePlatform.Android ){
				push.nativeCallBack(KPushType.REGISTERED, "local-" + KPlatform.getDeviceInfo().mobileId);
			}
		}

		/// <summary>
		/// Schedules a local push of kind id (its track id "tid") at dt.
		/// </summary>
		public static void localPush( string body, DateTime dt, IDictionary userInfo, int id ){
			if( userInfo == null ){
				userInfo = new Hashtable();
			}
			userInfo["tid"] = id.ToString();
			KPush.getInstance().localPush(body, dt, userInfo);
		}

		/// <summary>
		/// Local pushes are scheduled by the OS through KPush.localPush; none is kept here to clear.
		/// </summary>
		public static void clearAllLocalPush(){
		}
	}
}
