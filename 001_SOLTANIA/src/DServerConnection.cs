/*
 * Builds the game's HTTP requests, sends them through Unity's WWW, and delivers JSON replies to
 * callbacks. The Get, Put, Post and Delete overloads flatten nested parameters and pass everything
 * to SendRequest. SendRequest copies the parameters and adds session, version and counter fields
 * plus an MD5 signature. It then either answers from the locally held FTE data, keyed by faction
 * and action, or starts the WaitForRequest coroutine on the static container. WaitForRequest sends
 * a GET query or a form body with a timeSeq field, may show a connecting/retry UI, and passes
 * non-empty replies to SuccessReceiveData. SuccessReceiveData deserializes the reply, calls
 * connectSuccessCallBack, then runs DelayCompleteCallBack. That coroutine submits events, tracks
 * gem spending and waits for missing image bundles before calling the caller back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using System;
using System.Text;
using PureMVC.Patterns;
using System.ComponentModel;
using PrideRo;

public class DServerConnection
{
	/// <summary>
	/// Called for every decoded reply, with no null check on the network path. Its result decides
	/// whether the caller's completion callback runs.
	/// </summary>
	public ConnectSuccessCallback connectSuccessCallBack;
	public ConnectErrorCallback connectErrorCallBack;
	public ApiErrorCallback apiErrorCallBack;
	
	public ClientException clientException;
	#region server fte key valie pair. 
	public static bool bIsConnecting = false;
	/// <summary>
	/// When true, any request carrying an action is answered from the tables below. It reaches the
	/// network only if the request sets ignoreFakeServer to "true".
	/// </summary>
	public static bool enableFTEServer = false;
	/// <summary>
	/// The outer key is the faction id as a string and the inner key is the action. The stored
	/// value's ToString() is parsed as JSON into the reply type. The _step table is checked before
	/// this one.
	/// </summary>
	public static Dictionary<string, Dictionary<string, object>> fteServerData = null;
	public static Dictionary<string, Dictionary<string, object>> fteServerData_step = null;
	
	#endregion

	public DServerConnection()
	{
		TypeConverter converter = new System.ComponentModel.Int32Converter();
		converter = new System.ComponentModel.Int64Converter();
		converter = new System.ComponentModel.StringConverter();
		converter = new System.ComponentModel.DecimalConverter();
		converter = new System.ComponentModel.Int16Converter();
	}

	public delegate bool ConnectSuccessCallback(System.Object vo);

	public delegate void ConnectErrorCallback();

	public delegate void ApiErrorCallback(ErrorVO vo);
	
	public delegate void ClientException(Exception e, string type);
	
	/// <summary>
	/// Static, and used to start every request coroutine, so it must be assigned before the first
	/// real request.
	/// </summary>
	public static MonoBehaviour container;

	private static DServerConnection _instance;

	/// <summary>
	/// When false, SendRequest returns at once: nothing is sent and no callback runs.
	/// </summary>
	public static bool connectionEnabled = true;
	
	/// <summary>
	/// Incremented for each request that has no reqNo of its own, and replaced by a reply's nonzero
	/// requsettime. For example, if a reply carries 40, the next request is numbered 41.
	/// </summary>
	public double requestNo = 0;
	
	public static DServerConnection instance
	{
		get
		{
			if (_instance == null)
				_instance = new DServerConnection();
			return _instance;
		}
	}
	
	public void Get<T>(string url, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
	{
		SendRequest<T>(url, null, DRequestMethodType.GET, completeCallBack, errorCallBack);
	}

	/// <summary>
	/// Nested parameters are flattened by AggregateDic into "outer[inner]" keys before sending.
	/// </summary>
	public void Get<T>(string url, IDictionary<string, IDictionary<string, string>> dic, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
	{
		SendRequest<T>(url, AggregateDic(dic), DRequestMethodType.GET, completeCallBack, errorCallBack);
	}

	public void Get<T>(string url, IDictionary<string, string> dic, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
	{
		SendRequest<T>(url, dic, DRequestMethodType.GET, completeCallBack, errorCallBack);
	}

	public void Put<T>(string url, IDictionary<string, IDictionary<string, string>> dic, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
	{
		SendRequest<T>(url, AggregateDic(dic), DRequestMethodType.PUT, completeCallBack, errorCallBack);
	}

	public void Put<T>(string url, IDictionary<string, string> dic, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
	{
		SendRequest<T>(url, dic, DRequestMethodType.PUT, completeCallBack, errorCallBack);
	}

	public void Put<T>(string url, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
	{
		SendRequest<T>(url, null, DRequestMethodType.PUT, completeCallBack, errorCallBack);
	}

	public void Post<T>(string url, IDictionary<string, IDictionary<string, string>> dic, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
	{
		SendRequest<T>(url, AggregateDic(dic), DRequestMethodType.POST, completeCallBack, errorCallBack);
	}

	public void Post<T>(string url, IDictionary<string, string> dic, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
	{
		SendRequest<T>(url, dic, DRequestMethodType.POST, completeCallBack, errorCallBack);
	}

	public void Delete<T>(string url, IDictionary<string, IDictionary<string, string>> dic, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
	{
		SendRequest<T>(url, AggregateDic(dic), DRequestMethodType.DELETE, completeCallBack, errorCallBack);
	}

	public void Delete<T>(string url, IDictionary<string, string> dic, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
	{
		SendRequest<T>(url, dic, DRequestMethodType.DELETE, completeCallBack, errorCallBack);
	}

	public void Delete<T>(string url, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
	{
		SendRequest<T>(url, null, DRequestMethodType.DELETE, completeCallBack, errorCallBack);
	}

	#region ASInterface
	public void SendRequestSringToDic<T>(string url, IDictionary<string, IDictionary<string, string>> dic = null, DRequestMethodType method = DRequestMethodType.GET, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
	{
		SendRequest<T>(url, AggregateDic(dic), method, completeCallBack, errorCallBack);
	}
	#endregion

	/// <summary>
	/// Works on a copy, so the caller's dictionary is never changed. fteComplete, uid, world and
	/// loginToken overwrite any caller values. mobileId, the version fields, platform, lang, reqNo
	/// and scriptkey are added only when absent.
	/// </summary>
	public void SendRequest<T>(string url, IDictionary<string, string> dic = null, DRequestMethodType method = DRequestMethodType.GET, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
	{
		if (!connectionEnabled) return;

		if (dic == null)
			dic = new Dictionary<string, string>();
		else
			dic = new Dictionary<string, string>(dic);

        int fteComplete = PlayerPrefs.GetInt("fteComplete", 0);
        dic["fteComplete"] = fteComplete.ToString();

		if (!string.IsNullOrEmpty(ApplicationVO.uid))
			dic["uid"] = ApplicationVO.uid;
		if (!string.IsNullOrEmpty(ApplicationVO.mobileId) && !dic.ContainsKey("mobileId"))
			dic.Add("mobileId", ApplicationVO.mobileId);
		if (!string.IsNullOrEmpty(ApplicationVO.world))
			dic["world"] = ApplicationVO.world;
		if(!string.IsNullOrEmpty(ApplicationVO.loginToken))
			dic["loginToken"] = ApplicationVO.loginToken;
		if (!dic.ContainsKey("gameVersion"))
			dic.Add("gameVersion", ApplicationVO.gameVersion);
		if (!dic.ContainsKey("stringVersion"))
			dic.Add("stringVersion", ApplicationVO.stringVersion);
		if (!dic.ContainsKey("gdsVersion"))
			dic.Add("gdsVersion", ApplicationVO.gdsVersion);
		// The platform is sent as the integer value of Unity's RuntimePlatform enum.
		if (!dic.ContainsKey("platform"))
			dic.Add("platform", ((int)Application.platform).ToString());
		if (!dic.ContainsKey("lang"))
		{
			string lang = PlayerPrefsProxy.GetAppLanguage();
			dic.Add("lang", lang);
		}
		if (!dic.ContainsKey("reqNo"))
		{
			requestNo++;
			string strRequestNo = requestNo.ToString();
			dic.Add("reqNo", strRequestNo);
		}
		// Joins every entry except action as unescaped key=value pairs with "&", in the
		// dictionary's enumeration order. For example, {uid:"7", reqNo:"6"} becomes
		// "uid=7&reqNo=6". Control flags such as ignoreRetry are included and sent as well.
		string origString = "";
		foreach (var item in dic)
		{
			if (item.Key != "action")
			{
				if (!string.IsNullOrEmpty(origString))
				{
					origString += "&";
				}
				origString += item.Key;
				origString += "=";
				origString += item.Value;
			}
		}
		
		
		HDebug.Log("request......."+origString);
		// The signature is the MD5 hash of a fixed prefix followed by the joined string. A
		// scriptkey supplied by the caller is kept instead and is also part of the hashed text.
		string strMD5 = ValnoVia.Util.KUtil.getMD5Hash("SCRIPT_KEY_SALT" + origString);
		if (!dic.ContainsKey("scriptkey"))
		{
			dic.Add("scriptkey", strMD5);
		}

		PrideRo.Utils.LogRequest(dic);
		// Remembered so that the connecting UI in WaitForRequest can be given the last parameters
		// sent.
		mLastDic = dic;
		
		bool bIgnoreFake = false;
		// In this path the callbacks run at once, without the bundle-download step. Any exception
		// from deserializing or from either callback is only logged.
		if (enableFTEServer && dic.ContainsKey("action"))
		{
			string action = dic["action"];
			
			string factionId = FTEProxy.factionID.ToString();
			if (fteServerData_step != null &&
			    fteServerData_step.ContainsKey(factionId) && fteServerData_step[factionId] != null && 
			    fteServerData_step[factionId].ContainsKey(action))
			{
				try
				{
                    var tmpObj = JsonFx.Json.JsonReader.Deserialize<T>(fteServerData_step[factionId][action].ToString());
                    connectSuccessCallBack(tmpObj);
					completeCallBack(tmpObj);
				}
				catch(System.Exception ex)
				{
					HDebug.Log(ex+"******");
				}
			}
			else if (fteServerData != null &&
			    fteServerData.ContainsKey(factionId) && fteServerData[factionId] != null && 
			    fteServerData[factionId].ContainsKey(action))
			{	
				try
				{
					var tmpObj = JsonFx.Json.JsonReader.Deserialize<T>(fteServerData[factionId][action].ToString());
					connectSuccessCallBack(tmpObj);
					completeCallBack(tmpObj);
				}
				catch(System.Exception ex)
				{
					HDebug.Log(ex+"******");
				}
			}
			else if (dic.ContainsKey("ignoreFakeServer") && dic["ignoreFakeServer"].ToLower() == "true")
			{
				bIgnoreFake = true;
			}
			else
			{
				HDebug.Log("++++++++++++++Fte config miss action data....." + action);
			}
		}
		
		if (!enableFTEServer || bIgnoreFake)
		{
			bool bRetry = true;
			// Both flags are parsed case-insensitively from the parameters themselves; retry
			// defaults to on and reporting to off.
			if (dic.ContainsKey("ignoreRetry") && dic["ignoreRetry"].ToLower() == "true")
			{
				bRetry = false;
			}
			bool bReportErrorToServer = false;
			if (dic.ContainsKey("reportErrorToServer") && dic["reportErrorToServer"].ToLower() == "true")
			{
				bReportErrorToServer = true;
			}
			switch (method)
			{
				case DRequestMethodType.GET:
				{
					// Keys and values are URL-escaped, and a null value becomes empty. The
					// dictionary always holds at least fteComplete here, so removing the trailing
					// "&" never runs on an empty string.
					string queryString = "";
					foreach (KeyValuePair<string, string> pair in dic)
					{
                        queryString += WWW.EscapeURL(pair.Key) + "=" + WWW.EscapeURL(pair.Value ?? "") + "&";
					}
					
					request<T>(url, null, queryString.Substring(0, queryString.Length - 1), completeCallBack, errorCallBack, bRetry, bReportErrorToServer);
					break;
				}
				case DRequestMethodType.POST:
					// POST, PUT and DELETE are all sent as form posts. PUT and DELETE add a
					// _method field naming the intended verb.
					request<T>(url, ConvertDicToForm(dic),null, completeCallBack, errorCallBack,bRetry,bReportErrorToServer);
					break;
				case DRequestMethodType.PUT:
					request<T>(url, ConvertDicToForm(dic, "PUT"), null, completeCallBack, errorCallBack,bRetry,bReportErrorToServer);
					break;
				case DRequestMethodType.DELETE:
					request<T>(url, ConvertDicToForm(dic, "DELETE"), null, completeCallBack, errorCallBack,bRetry,bReportErrorToServer);
					break;
			}
		}
	}

	/// <summary>
	/// Example: {"user":{"name":"a"}} becomes {"user[name]":"a"}. A null input gives an empty
	/// dictionary. Two pairs that flatten to the same key make Add throw.
	/// </summary>
	private IDictionary<string, string> AggregateDic(IDictionary<string, IDictionary<string, string>> dic)
	{
		IDictionary<string, string> copyDic = new Dictionary<string, string>();
		if (dic == null)
			return copyDic;
		foreach (KeyValuePair<string, IDictionary<string, string>> pair in dic)
		{
			foreach (KeyValuePair<string, string> item in pair.Value)
			{
				copyDic.Add(string.Format("{0}[{1}]", pair.Key, item.Key), item.Value);
			}
		}
		return copyDic;
	}

	private WWWForm ConvertDicToForm(IDictionary<string, string> dic, string method = null)
	{
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> pair in dic)
		{
			form.AddField(pair.Key, pair.Value);
		}
		if (method != null)
		{
			form.AddField("_method", method);
		}
		return form;
	}
	
	private void request<T>(string url, WWWForm form, string query_string, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null,bool bRetry = false,bool bReportErrorToServer = false)
	{
		container.StartCoroutine(WaitForRequest<T>(url, form, query_string, completeCallBack, errorCallBack,bRetry,bReportErrorToServer));
	}
	
	IDictionary<string, string> mLastDic = null;
	
	private IEnumerator WaitForRequest<T>(string url, WWWForm form, string query_string, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null, bool bRetry = false, bool bReportErrorToServer = false)
	{
		string url_with_query_string = url;
		if (query_string != null)
		{
			url_with_query_string = url + "?" + query_string;
		}

		// The retry resends the same request with error reporting turned off, whatever value the
		// confirmation passes.
		ConfirmationVO.ConfirmCallback callback = delegate(bool ok)
		{
			container.StartCoroutine(WaitForRequest<T>(url, form, query_string, completeCallBack, errorCallBack, bRetry, false));
		};
		if (bRetry)
		{
			// If the connecting UI refuses to start a new request, the coroutine ends with no
			// request sent and no callback.
			if (!MainContainer.ShowConnecting(true, callback, mLastDic))
			{
				HDebug.Log("#####################Can not create new connection before last connection return");
				yield break;
			}
		}

		WWW www;
		if (null == form)
		{
			www = new WWW(ApplicationVO.apiServer + url_with_query_string);
		}
		else
		{
			// The encoder fills a 32-byte buffer. The bytes before the first zero, at most 32,
			// become the timeSeq text, which is escaped and appended to the form body.
			byte[] encypt_Key_Ret = new byte[32];
			KEncode.Encode(1, Encoding.UTF8.GetString(form.data), "REQUEST_ENCODE_KEY", encypt_Key_Ret);

			int ret_String_Length = 0;
			for (int i = 0; i < 32; ++i)
			{
				if (0 == encypt_Key_Ret[i])
				{
					break;
				}
				
				ret_String_Length = ret_String_Length + 1;
			}

			string timeSeq = Encoding.UTF8.GetString(encypt_Key_Ret, 0, ret_String_Length);

			string postBody = Encoding.UTF8.GetString(form.data) + "&timeSeq=" + WWW.EscapeURL(timeSeq);

			www = new WWW(ApplicationVO.apiServer + url_with_query_string, Encoding.UTF8.GetBytes(postBody));
		}

		yield return www;
		// If the connecting UI declines the response, it is discarded with no callbacks.
		if (bRetry)
		{
			if (!MainContainer.ShowConnecting(false, callback, mLastDic))
			{
				HDebug.Log("#####################Over Time response");
				www.Dispose();
				yield break;
			}
		}

		// Success needs both an empty error and a non-empty body. A body-less reply with no error
		// goes to the error path, with a null message.
		if ((www.error == null || www.error.Length == 0) && false == string.IsNullOrEmpty(www.text))
		{
			SuccessReceiveData<T>(www, completeCallBack, errorCallBack);
			www.Dispose();
			yield break;
		}
		
		if (www.error != null)
		{
			ErrorReceiveData(www, bReportErrorToServer);
		}
		else 
		{
			HDebug.Log("======== something fxxking happened ===== \n");
			ServerProxy.ReportClientError("get reply with empty body\n", "105", false);
		}
		if (errorCallBack != null)
		{
			ErrorVO error = new ErrorVO();
			error.message = www.error;
			errorCallBack(error);
		}
		www.Dispose();
		// When retry is on, a failed request also shows a localized confirmation whose callback
		// resends the request.
		if (bRetry)
		{
			ConfirmationVO vo = new ConfirmationVO(DataStr.getLocalString("common.network.retry"), "Error", 1, callback, false);
			ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
		}
	}
	
	/// <summary>
	/// Holds the raw text of the most recent non-empty reply.
	/// </summary>
	public static string lastWWWData;
	
	/// <summary>
	/// A deserialization failure is reported and returns with no callback. After that, the reply is
	/// cast to BaseVO outside any try, so T is expected to derive from BaseVO.
	/// </summary>
	private void SuccessReceiveData<T>(WWW www, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
	{
		string text = www.text;
		int err_code = 0;

		lastWWWData = text;
		HDebug.Log("######## reply body, len= " + text.Length + "  ##################\n");
		HDebug.Log(text);
		T vo;
		try
		{
			vo = JsonReader.Deserialize<T>(text);
		}
		catch (Exception e)
		{
			ServerProxy.ReportClientException(e, "101", true);
			return;
		}
		if ((vo as BaseVO).requsettime != 0)
		{
			requestNo = (vo as BaseVO).requsettime;
		}
		HDebug.Log("######## reply requestNo" + (vo as BaseVO).requsettime.ToString() + "  ##################\n");
		try
		{
			// Completion is deferred to a coroutine so that missing image bundles can finish
			// downloading first. A false result only logs.
			if (connectSuccessCallBack(vo))
			{
				container.StartCoroutine(DelayCompleteCallBack(vo, completeCallBack));

			}
			else
			{
				HDebug.Log("connectSuccessCallBack(vo) is null!");
			}
		}
		catch (Exception e)
		{
			Debug.LogError("fatal error, message:" + e.Message);
			ServerProxy.ReportClientException(e, "102", true);
		}
	}


	/// <summary>
	/// Each non-null entry's eventId and count are forwarded to the event service; null entries are
	/// skipped.
	/// </summary>
	void SubmitGoogleEvent(GoogleEventVO[] events)
	{
		foreach (var item in events)
		{
			if (item != null)
			{
				ValnoVia.Social.KGoogleService.getInstance().SubmitEvent(item.eventId, item.count);
				HDebug.Log("submit event:" + item.eventId);
			}
		}
	}


	IEnumerator DelayCompleteCallBack<T>( T data , CompleteCallBack<T> completeCallBack)
	{
		HDebug.Log("DelayCompleteCallBack : " + data);

		var missBundles = new List<OTABundleVO>();
		BaseVO vo = data as BaseVO;
		#region send google events
		if(vo.googleEvents != null)
		{
			SubmitGoogleEvent(vo.googleEvents);
		}
		#endregion
		TrackGemSpentEvent(vo);
		// Each image group's ids are turned into a URL and a version. A bundle is queued only when
		// Unity's cache lacks that URL at that version. Both card sizes use the same resource type
		// argument.
		if(null != vo.images)
		{
			//收取card图片
			if(null != vo.images.card)
			{
				if(null != vo.images.card.size0 )
				{
					foreach(var id in vo.images.card.size0)
					{
						string url = OTA_UITexture.GetCardResURL(id.ToString(),Card.CardSizeT.SIZE_126_126);
						int version = GDSProxy.Instance.GetOTAResVersion(id.ToString(), "0");
						if(Caching.IsVersionCached(url, version) == false)
						{
							var ota = new OTABundleVO();
							ota.url = url;
							ota.version = version;
							missBundles.Add(ota);
						}
					}
				}
				if(null != vo.images.card.size1 )
				{
					foreach(var id in vo.images.card.size1)
					{
						string url = OTA_UITexture.GetCardResURL(id.ToString(),Card.CardSizeT.SIZE_195_293);
						int version = GDSProxy.Instance.GetOTAResVersion(id.ToString(), "0");
						if(Caching.IsVersionCached(url, version) == false)
						{
							var ota = new OTABundleVO();
							ota.url = url;
							ota.version = version;
							missBundles.Add(ota);
						}
					}
				}
			}
			//收取boss图片
			if(null != vo.images.boss && null != vo.images.boss.size3)
			{
				foreach(var id in vo.images.boss.size3)
				{
					string url = OTA_UITexture.GetBossResURL(id.ToString());
					int version = GDSProxy.Instance.GetOTAResVersion(id.ToString(), "1");
					if(Caching.IsVersionCached(url, version) == false)
					{
						var ota = new OTABundleVO();
						ota.url = url;
						ota.version = version;
						missBundles.Add(ota);
					}
				}
			}
			//收取misc图片
			if(null != vo.images.misc)
			{
				foreach(var id in vo.images.misc)
				{
					string url = OTA_UITexture.GetMiscResURL(id);
					int version = GDSProxy.Instance.GetOTAResVersion(id, "4");
					if(Caching.IsVersionCached(url, version) == false)
					{
						var ota = new OTABundleVO();
						ota.url = url;
						ota.version = version;
						missBundles.Add(ota);
					}
				}
			}
			if(null != vo.images.scene)
			{
				foreach(var id in vo.images.scene)
				{
					string url = OTA_UITexture.GetSceneResURL(id);
					int version = GDSProxy.Instance.GetOTAResVersion(id, "5");
					if(Caching.IsVersionCached(url, version) == false)
					{
						var ota = new OTABundleVO();
						ota.url = url;
						ota.version = version;
						missBundles.Add(ota);
					}
				}
			}
		}

		// missBundles is never null. When it is empty, the callback runs in the same frame.
		// Otherwise the coroutine waits out any current download, asks for the missing bundles,
		// and waits again before calling back.
		if(missBundles!=null && missBundles.Count == 0)
		{
			doCallBack(completeCallBack,data);
		}
		else
		{
			while(OTADownloadingMediator.IsDownloading) yield return null;
			ApplicationFacade.Instance.SendNotification("game_download_ingame_ota_resource",missBundles);
			while(OTADownloadingMediator.IsDownloading) yield return null;
			doCallBack(completeCallBack,data);
		}
	}

	/// <summary>
	/// Exceptions from the caller's callback are logged and reported instead of ending the
	/// coroutine.
	/// </summary>
	void doCallBack<T>(CompleteCallBack<T> completeCallBack, T data)
	{
		try
		{
			if (completeCallBack != null)
				completeCallBack(data);
		}
		catch (Exception e)
		{
			Debug.LogError("fatal error, message:" + e.Message);
			ServerProxy.ReportClientException(e, "102", true);
		}
	}
	
	/// <summary>
	/// Always logs; the error is sent to the server only when the request asked for reporting.
	/// </summary>
	private void ErrorReceiveData(WWW www, bool report)
	{
		HDebug.Log("ErrorReceiveData: " + www.error + " , www.text:" + www.text);
		if (report)
		{
			ServerProxy.ReportClientError(www.error, "500", false);
		}
	}
	
	
	/// <summary>
	/// Logs an app event only for a positive gem cost. The uid comes from the player info proxy,
	/// not from the reply.
	/// </summary>
	private void TrackGemSpentEvent(BaseVO vo)
	{
		if (vo.costGems > 0)
		{
			Dictionary<string, object> eventValues = new Dictionary<string, object>();
			eventValues["uid"] = PlayerInfoProxy.Instance().data.uid;
			eventValues["acceptedAmount"] = vo.costGems;
			
			FacebookSNS.Instance().CallAppEventLogEvent("Gem_Spend", vo.costGems, eventValues);
		}
	}
}
