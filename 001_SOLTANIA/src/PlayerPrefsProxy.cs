/*
 * Keeps player settings and account login state in a PlayerPrefsVO cache that mirrors Unity
 * PlayerPrefs under the string keys declared below. LoadPlayerPrefs fills the cache from storage
 * when the proxy is registered. From then on, each property setter writes both the cache and
 * PlayerPrefs, while getters read only the cache. Sign-up and login post credentials to the
 * server. On success, saveLoginInfo stores the returned ids and token, and a notification then
 * carries the reply to listeners. A few values, such as the daily offer count, read system
 * messages and terms agreement, skip the cache and go straight to PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using ValnoVia.Core;
using PureMVC.Patterns;
using UnityEngine;

public class PlayerPrefsProxy : Proxy
{
	public const string MUSIC = "music";

	public const string SFX = "sfx";

	public const string PRIVETOR_ID = "privetorId";

	public const string ACCESS_TOKEN = "accessToken";

	public const string NAID = "naid";

	public const string BIND = "privetorBind";

	public const string EMAIL = "email_username";

	public const string BEGINNER_OFFER_INFO = "beginner_offer_info";

	public const string SYSTEM_MSG_READ = "system_msg_read";

	public const string APP_LANG = "app_language";

	public const string SWITCH_APP_LANG = "switch_app_language";

	public const string FTE_STATUS = "fteComplete";

	public const string READ_CASTLE_STORY = "castleStoryRead";

	public const string NAME = "PlayerPrefsProxy";

	public const string GAID = "GAID";

	public const string SHOW_NEW_INVENTORY_v35 = "showNewInventoryV35";

	public const string READ_EVENTS = "readEvents";

	public const string SHOW_NEW_ACHIEVE_v35 = "showNewAchieveV35";

	public const string SHOW_NEW_DAILY_QUEST_v35 = "showNewDailyQuestV35";

	public const string IS_FOIL_ENTERED = "isFoilNew";

	public const string IS_COLLECTION_ENTERED = "isCollectionEntered";

	private const string AGREETOS = "AGREETOS";

	private PlayerPrefsVO playerPrefsVO;

	private LoginVO loginVO;

	/// <summary>
	/// Maps device language codes to the app's language codes, and several device codes can share
	/// one app code: "zh" and "zh-Hans" both give "zs", "tw" and "zh-Hant" both give "zt", and
	/// "pt-PT" gives "pt". The static constructor fills it once.
	/// </summary>
	public static Dictionary<string, string> languageMapping;

	public PlayerPrefsProxy()
		: base("PlayerPrefsProxy")
	{
		// The VO holds its default values until OnRegister loads the stored ones.
		playerPrefsVO = new PlayerPrefsVO();
	}

	static PlayerPrefsProxy()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("en", "en");
		dictionary.Add("fr", "fr");
		dictionary.Add("it", "it");
		dictionary.Add("de", "de");
		dictionary.Add("es", "es");
		dictionary.Add("ja", "ja");
		dictionary.Add("tr", "tr");
		dictionary.Add("ru", "ru");
		dictionary.Add("pt", "pt");
		dictionary.Add("pt-PT", "pt");
		dictionary.Add("zh", "zs");
		dictionary.Add("zh-Hans", "zs");
		dictionary.Add("tw", "zt");
		dictionary.Add("zh-Hant", "zt");
		dictionary.Add("ko", "ko");
		languageMapping = dictionary;
	}

	/// <summary>
	/// Clears the bind flag and the three login strings in both the cache and storage, but leaves
	/// Email as it is.
	/// </summary>
	public void unbindPrivetorId()
	{
		playerPrefsVO.isBindPrivetorId = false;
		PlayerPrefs.SetInt("privetorBind", 0);
		AccessToken = string.Empty;
		Naid = string.Empty;
		PrivetorId = string.Empty;
	}

	/// <summary>
	/// Called when the proxy is registered with the facade. After this point, getters return stored
	/// values instead of VO defaults.
	/// </summary>
	public override void OnRegister()
	{
		LoadPlayerPrefs();
	}

	/// <summary>
	/// PlayerPrefs has no bool type, so boolean settings are stored as the int 1 or 0, and
	/// LoadPlayerPrefs treats only 1 as true.
	/// </summary>
	public bool Music
	{
		get
		{
			return playerPrefsVO.music;
		}
		set
		{
			playerPrefsVO.music = value;
			PlayerPrefs.SetInt("music", (!value) ? 0 : 1);
		}
	}

	public bool ShowNewInventory
	{
		get
		{
			return playerPrefsVO.isShowNewInventory;
		}
		set
		{
			playerPrefsVO.isShowNewInventory = value;
			PlayerPrefs.SetInt("showNewInventoryV35", (!value) ? 0 : 1);
		}
	}

	public bool ShowNewAchieve
	{
		get
		{
			return playerPrefsVO.isShowNewAchieve;
		}
		set
		{
			playerPrefsVO.isShowNewAchieve = value;
			PlayerPrefs.SetInt("showNewAchieveV35", (!value) ? 0 : 1);
		}
	}

	public bool ShowDailyQuest
	{
		get
		{
			return playerPrefsVO.isShowNewDailyQuest;
		}
		set
		{
			playerPrefsVO.isShowNewDailyQuest = value;
			PlayerPrefs.SetInt("showNewDailyQuestV35", (!value) ? 0 : 1);
		}
	}

	public bool IsFoilEntered
	{
		get
		{
			return playerPrefsVO.isFoilEntered;
		}
		set
		{
			playerPrefsVO.isFoilEntered = value;
			PlayerPrefs.SetInt("isFoilNew", (!value) ? 0 : 1);
		}
	}

	public bool IsCollectionEntered
	{
		get
		{
			return playerPrefsVO.isCollectionEntered;
		}
		set
		{
			playerPrefsVO.isCollectionEntered = value;
			PlayerPrefs.SetInt("isCollectionEntered", (!value) ? 0 : 1);
		}
	}

	public bool Sfx
	{
		get
		{
			return playerPrefsVO.sfx;
		}
		set
		{
			playerPrefsVO.sfx = value;
			PlayerPrefs.SetInt("sfx", (!value) ? 0 : 1);
		}
	}

	public string PrivetorId
	{
		get
		{
			return playerPrefsVO.privetor_id;
		}
		set
		{
			playerPrefsVO.privetor_id = value;
			PlayerPrefs.SetString("privetorId", value);
		}
	}

	public string Email
	{
		get
		{
			return playerPrefsVO.email;
		}
		set
		{
			playerPrefsVO.email = value;
			PlayerPrefs.SetString("email_username", value);
		}
	}

	public string Naid
	{
		get
		{
			return playerPrefsVO.naid;
		}
		set
		{
			playerPrefsVO.naid = value;
			PlayerPrefs.SetString("naid", playerPrefsVO.naid);
		}
	}

	public string AccessToken
	{
		get
		{
			return playerPrefsVO.access_token;
		}
		set
		{
			playerPrefsVO.access_token = value;
			PlayerPrefs.SetString("accessToken", playerPrefsVO.access_token);
		}
	}

	public string Lang
	{
		get
		{
			return playerPrefsVO.lang;
		}
		set
		{
			playerPrefsVO.lang = value;
			PlayerPrefs.SetString("app_language", playerPrefsVO.lang);
		}
	}

	public bool switchAppLang
	{
		get
		{
			return playerPrefsVO.switchAppLang;
		}
		set
		{
			playerPrefsVO.switchAppLang = value;
			PlayerPrefs.SetInt("switch_app_language", (!playerPrefsVO.switchAppLang) ? 0 : 1);
		}
	}

	/// <summary>
	/// While the cached gaid is null, each read goes to storage. LoadPlayerPrefs never fills gaid,
	/// so that stays the case until the setter assigns it.
	/// </summary>
	public string GAId
	{
		get
		{
			if (playerPrefsVO.gaid != null)
			{
				return playerPrefsVO.gaid;
			}
			return PlayerPrefs.GetString("GAID");
		}
		set
		{
			playerPrefsVO.gaid = value;
			PlayerPrefs.SetString("GAID", value);
		}
	}

	/// <summary>
	/// Read-only here: saveLoginInfo sets it to true, unbindPrivetorId sets it to false, and
	/// clearNaids resets it to false by reloading from storage.
	/// </summary>
	public bool isBindPrivetorId
	{
		get
		{
			return playerPrefsVO.isBindPrivetorId;
		}
	}

	public bool useNaidLogin()
	{
		return playerPrefsVO.useNaidLogin();
	}

	/// <summary>
	/// Stored as "dayOfYear|count", e.g. "42|3" written on day 42. The getter returns 3 on day 42
	/// and 0 on any other day, so the count starts again each day without a write. With nothing
	/// stored, the default "today|0" also gives 0.
	/// </summary>
	public int beginnerOfferTodayCount
	{
		get
		{
			string text = DateTime.Now.DayOfYear.ToString();
			string defaultValue = text + "|0";
			string @string = PlayerPrefs.GetString("beginner_offer_info", defaultValue);
			string[] array = @string.Split('|');
			if (array[0] != text)
			{
				return 0;
			}
			// int.Parse needs the part after "|" to be an integer, which the setter always writes.
			return int.Parse(array[1]);
		}
		set
		{
			string text = DateTime.Now.DayOfYear.ToString();
			string value2 = text + "|" + value.ToString();
			PlayerPrefs.SetString("beginner_offer_info", value2);
		}
	}

	/// <summary>
	/// Read ids are kept as one "|"-joined string such as "4|9|12". The match is an exact string
	/// compare, so id "1" does not match the stored "12".
	/// </summary>
	public bool SystemMsgReadStatus(string id)
	{
		string @string = PlayerPrefs.GetString("system_msg_read", string.Empty);
		if (string.IsNullOrEmpty(@string))
		{
			return false;
		}
		string[] array = @string.Split('|');
		foreach (string text in array)
		{
			if (text == id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Records id as read. When update is given, stored ids that no longer appear in update.msg are
	/// dropped first, and then id is appended if it is missing. Example: stored "4|9", update lists
	/// 9 and 12, id "12" gives "9|12". If storage is empty, id is stored alone and no pruning
	/// happens.
	/// </summary>
	public void SystemMsgAddReaded(string id, SystemMessageListVO update = null)
	{
		string @string = PlayerPrefs.GetString("system_msg_read", string.Empty);
		if (string.IsNullOrEmpty(@string))
		{
			@string = id;
		}
		else
		{
			string[] array = @string.Split('|');
			List<string> list = new List<string>();
			if (update != null)
			{
				string[] array2 = array;
				foreach (string text in array2)
				{
					foreach (SystemMessageVO item in update.msg)
					{
						// Message ids are compared as text, the same form in which they are
						// stored.
						if (item.id.ToString() == text)
						{
							list.Add(text);
							break;
						}
					}
				}
			}
			else
			{
				list.AddRange(array);
			}
			if (!list.Exists((string x) => x == id))
			{
				list.Add(id);
			}
			@string = string.Join("|", list.ToArray());
		}
		PlayerPrefs.SetString("system_msg_read", @string);
	}

	/// <summary>
	/// Copies every stored setting into the cache. Music and sfx default to on (1), the other flags
	/// default to off, and the strings default to empty. The language comes from GetAppLanguage,
	/// which may also write a value the first time it runs.
	/// </summary>
	public void LoadPlayerPrefs()
	{
		playerPrefsVO.music = ((PlayerPrefs.GetInt("music", 1) != 1) ? false : true);
		playerPrefsVO.sfx = ((PlayerPrefs.GetInt("sfx", 1) != 1) ? false : true);
		playerPrefsVO.access_token = PlayerPrefs.GetString("accessToken", string.Empty);
		playerPrefsVO.privetor_id = PlayerPrefs.GetString("privetorId", string.Empty);
		playerPrefsVO.naid = PlayerPrefs.GetString("naid", string.Empty);
		playerPrefsVO.email = PlayerPrefs.GetString("email_username", string.Empty);
		playerPrefsVO.switchAppLang = ((PlayerPrefs.GetInt("switch_app_language", 0) != 1) ? false : true);
		playerPrefsVO.lang = GetAppLanguage();
		playerPrefsVO.FTEStatus = PlayerPrefs.GetInt("fteComplete", 0);
		playerPrefsVO.isBindPrivetorId = PlayerPrefs.GetInt("privetorBind", 0) == 1;
		playerPrefsVO.isReadCastleStory = PlayerPrefs.GetInt("castleStoryRead", 0) == 1;
		playerPrefsVO.isShowNewInventory = ((PlayerPrefs.GetInt("showNewInventoryV35", 0) != 1) ? false : true);
		playerPrefsVO.isShowNewAchieve = ((PlayerPrefs.GetInt("showNewAchieveV35", 0) != 1) ? false : true);
		playerPrefsVO.isShowNewDailyQuest = ((PlayerPrefs.GetInt("showNewDailyQuestV35", 0) != 1) ? false : true);
		playerPrefsVO.isFoilEntered = ((PlayerPrefs.GetInt("isFoilNew", 0) != 1) ? false : true);
		playerPrefsVO.isCollectionEntered = ((PlayerPrefs.GetInt("isCollectionEntered", 0) != 1) ? false : true);
		playerPrefsVO.isShowNewDailyQuest = ((PlayerPrefs.GetInt("showNewDailyQuestV35", 0) == 1) ? true : false);
		// Read without a default, so Unity returns an empty string when the key is absent, and
		// IsNewEvent then finds no read events.
		playerPrefsVO.readEventIDs = PlayerPrefs.GetString("readEvents");
	}

	/// <summary>
	/// Looks up the device language in languageMapping and falls back to the value for "en" for
	/// unknown codes. Examples: "nl" gives "en", and "zh-Hant" gives "zt".
	/// </summary>
	public static string GetSystemLanuage()
	{
		string systemLanguage = KPlatform.getDeviceInfo().systemLanguage;
		if (languageMapping.ContainsKey(systemLanguage))
		{
			return languageMapping[systemLanguage];
		}
		return languageMapping["en"];
	}

	/// <summary>
	/// A stored choice always wins. On the first call, the system language is saved, so a later
	/// change of device language does not change the app language unless Lang is set.
	/// </summary>
	public static string GetAppLanguage()
	{
		string text = PlayerPrefs.GetString("app_language", string.Empty);
		if (string.IsNullOrEmpty(text))
		{
			text = GetSystemLanuage();
			PlayerPrefs.SetString("app_language", text);
		}
		HDebug.Log("####### GetAppLanguage: " + text + "\n");
		return text;
	}

	/// <summary>
	/// Static and uncached. The setter calls Save so the value is flushed at once, whereas the
	/// other setters leave writing to disk to Unity.
	/// </summary>
	public static int AgreeTOS
	{
		get
		{
			return PlayerPrefs.GetInt("AGREETOS");
		}
		set
		{
			PlayerPrefs.SetInt("AGREETOS", value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Writes the cleared login values straight to storage and then reloads the whole cache so both
	/// match. Email is kept.
	/// </summary>
	public void clearNaids()
	{
		PlayerPrefs.SetString("naid", string.Empty);
		PlayerPrefs.SetString("accessToken", string.Empty);
		PlayerPrefs.SetString("privetorId", string.Empty);
		PlayerPrefs.SetInt("privetorBind", 0);
		LoadPlayerPrefs();
	}

	/// <summary>
	/// The callback captures userName so that the email can be stored if sign-up succeeds.
	/// </summary>
	public void SignUp_Privetor(string userName, string passWord)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>
		{
			{ "action", "UserService.signupPrivetor" },
			{ "email", userName },
			{ "password", passWord }
		};
		DServerConnection.instance.Post("api/user/signupkabam.php", dic, delegate(LoginVO vo)
		{
			SignUpCallback(vo, userName);
		});
	}

	/// <summary>
	/// Sends naid only when useNaidLogin allows it, and attaches the device info, with the game
	/// version stamped in and serialized by JsonFx, as mobileInfo. notification lets the caller
	/// choose which notification carries the reply; when it is null, LoginCallback uses the
	/// default.
	/// </summary>
	public void Login_Privetor(string userName, string passWord, string notification = null)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>
		{
			{ "action", "UserService.loginPrivetor" },
			{ "email", userName },
			{ "password", passWord }
		};
		PlayerPrefsProxy playerPrefsProxy = Facade.RetrieveProxy(NAME) as PlayerPrefsProxy;
		if (playerPrefsProxy.useNaidLogin())
		{
			dictionary.Add("naid", playerPrefsProxy.Naid);
		}
		DeviceInfo deviceInfo = KPlatform.getDeviceInfo();
		deviceInfo.gameVersion = ApplicationVO.gameVersion;
		string value = JsonWriter.Serialize(deviceInfo);
		dictionary.Add("mobileInfo", value);
		HDebug.Log("loginPrivetor json:" + value);
		DServerConnection.instance.Post("gateway.php", dictionary, delegate(LoginVO vo)
		{
			LoginCallback(vo, userName, notification);
		});
	}

	/// <summary>
	/// Success and failure send the same notification, so listeners must read vo.success to tell
	/// them apart. Only a successful reply is persisted.
	/// </summary>
	private void SignUpCallback(LoginVO vo, string email)
	{
		if (vo.success)
		{
			saveLoginInfo(vo, email);
			SendNotification("Setting_PrivetorID_SignUp_Complete", vo);
		}
		else
		{
			SendNotification("Setting_PrivetorID_SignUp_Complete", vo);
		}
	}

	private void LoginCallback(LoginVO vo, string email, string notification = null)
	{
		if (notification == null)
		{
			notification = "Setting_PrivetorID_Login_Complete";
		}
		if (vo.success)
		{
			saveLoginInfo(vo, email);
			SendNotification(notification, vo);
		}
		else
		{
			SendNotification(notification, vo);
		}
	}

	/// <summary>
	/// Each property setter persists its own value. The bind flag is written directly because
	/// isBindPrivetorId has no setter.
	/// </summary>
	private void saveLoginInfo(LoginVO vo, string email)
	{
		PrivetorId = vo.privetor_id;
		Email = email;
		Naid = vo.naid;
		AccessToken = vo.access_token;
		playerPrefsVO.isBindPrivetorId = true;
		PlayerPrefs.SetInt("privetorBind", 1);
	}

	public int FTEStatus
	{
		get
		{
			return playerPrefsVO.FTEStatus;
		}
		set
		{
			playerPrefsVO.FTEStatus = value;
			PlayerPrefs.SetInt("fteComplete", playerPrefsVO.FTEStatus);
		}
	}

	public bool CastleStoryRead
	{
		get
		{
			return playerPrefsVO.isReadCastleStory;
		}
		set
		{
			playerPrefsVO.isReadCastleStory = value;
			PlayerPrefs.SetInt("castleStoryRead", (!playerPrefsVO.isReadCastleStory) ? 0 : 1);
		}
	}

	/// <summary>
	/// readEventIDs is comma-joined with a leading comma, e.g. ",7,9", and empty entries are
	/// skipped. Returns true when eventID is not found.
	/// </summary>
	public bool IsNewEvent(string eventID)
	{
		string[] array = playerPrefsVO.readEventIDs.Split(',');
		for (int i = 0; i < array.Length; i++)
		{
			if (string.IsNullOrEmpty(array[i]))
			{
				continue;
			}
			if (array[i] == eventID)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Appends only new ids, so there are no duplicates. Example: starting from "", ReadEvent("7")
	/// stores ",7" and then ReadEvent("9") stores ",7,9".
	/// </summary>
	public void ReadEvent(string eventID)
	{
		if (IsNewEvent(eventID))
		{
			PlayerPrefsVO playerPrefsVO = this.playerPrefsVO;
			playerPrefsVO.readEventIDs = playerPrefsVO.readEventIDs + "," + eventID;
			PlayerPrefs.SetString("readEvents", this.playerPrefsVO.readEventIDs);
		}
	}
}
