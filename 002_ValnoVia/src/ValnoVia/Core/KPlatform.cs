// Stand-in for the native platform calls of ValnoVia (device, screen, audio session), which ask the phone's OS.
// Here the engine and runtime answer: the device id is made once and kept in PlayerPrefs, no carrier, language
// from the current culture ("en" when none), density 1 (a dip is a pixel), no other audio plays.
using System;
using System.Globalization;
using UnityEngine;

namespace ValnoVia.Core {
	public class KPlatform {
		protected const string MOBILE_ID_KEY = "KPlatform_mobileId";

		public static DeviceInfo getDeviceInfo() {
			DeviceInfo info = new DeviceInfo();
			info.mobileId = mobileId();
			info.model = SystemInfo.deviceModel;
			info.osName = Application.platform.ToString();
			info.osVersion = SystemInfo.operatingSystem;
			info.carrierName = string.Empty;
			string lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			info.systemLanguage = lang == "iv" ? "en" : lang;
			return info;
		}

		public static float dip2px(float dip) {
			return dip;
		}

		public static bool OtherAudioIsPlaying() {
			return false;
		}

		protected static string mobileId() {
			string id = PlayerPrefs.GetString(MOBILE_ID_KEY, string.Empty);
			if (id.Length == 0) {
				id = Guid.NewGuid().ToString("N");
				PlayerPrefs.SetString(MOBILE_ID_KEY, id);
				PlayerPrefs.Save();
			}
			return id;
		}
	}
}
