/*
 * Shared helpers: label and texture setters, button binding, child handling, Unix-time and
 * countdown formatting, request logging, gzip decoding and small string checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace PrideRo
{
	public static class Utils
	{
		private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		#region UI

		public static void SetLabel(this UILabel label, object value)
		{
			if (label == null)
			{
				return;
			}
			label.text = value == null ? string.Empty : value.ToString();
		}

		/// <summary>
		/// Paints the texture at a Resources path, or clears it when path is empty. unloadOld
		/// unloads the texture shown before; newMaterial gives the widget its own material so
		/// widgets sharing one do not change together.
		/// </summary>
		public static void SetTexture(this UITexture ut, string path, bool unloadOld, bool newMaterial)
		{
			if (ut == null)
			{
				return;
			}
			if (unloadOld)
			{
				TextureHelper.UnloadTexture(ut);
			}
			if (newMaterial || ut.material == null)
			{
				ut.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			}
			ut.mainTexture = string.IsNullOrEmpty(path) ? null : TextureManager.Instance.GetTexture(path);
		}

		public static void BindButtonClickEvent(GameObject button, string functionName, GameObject target)
		{
			if (button == null)
			{
				return;
			}
			UIButtonMessage msg = button.GetComponent<UIButtonMessage>();
			if (msg == null)
			{
				msg = button.AddComponent<UIButtonMessage>();
			}
			msg.target = target;
			msg.functionName = functionName;
			msg.trigger = UIButtonMessage.Trigger.OnClick;
		}

		public static T AddChild<T>(Transform parent, T prefab) where T : Component
		{
			T child = UnityEngine.Object.Instantiate(prefab) as T;
			Transform t = child.transform;
			t.parent = parent;
			t.localPosition = Vector3.zero;
			t.localScale = Vector3.one;
			return child;
		}

		public static void clearAllChild(Transform parent)
		{
			if (parent == null)
			{
				return;
			}
			for (int i = parent.childCount - 1; i >= 0; i--)
			{
				Transform child = parent.GetChild(i);
				child.parent = null;
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}

		#endregion

		#region Time

		public static int ToUnixTime(this DateTime time)
		{
			return (int)(time.ToUniversalTime() - UnixEpoch).TotalSeconds;
		}

		public static long getUnixTime_UTC_NOW()
		{
			return (long)(DateTime.UtcNow - UnixEpoch).TotalSeconds;
		}

		public static DateTime fromUnixTime_UTC(long seconds)
		{
			return UnixEpoch.AddSeconds(seconds);
		}

		public static DateTime FromUnixTime(long seconds)
		{
			return UnixEpoch.AddSeconds(seconds);
		}

		/// <summary>
		/// Sign of (now - old) compared with the given seconds: 1 or 0 once that many seconds
		/// have passed, -1 before.
		/// </summary>
		public static int CompareToTime(DateTime oldTime, DateTime nowTime, int seconds)
		{
			return (nowTime - oldTime).TotalSeconds.CompareTo((double)seconds);
		}

		/// <summary>
		/// Parses a UTC time written in inFormat and writes it in local time with outFormat; text
		/// that does not parse is returned unchanged.
		/// </summary>
		public static string UTCTimeToLocalTime(string utcTime, string inFormat, string outFormat)
		{
			DateTime time;
			if (!DateTime.TryParseExact(utcTime, inFormat, System.Globalization.CultureInfo.InvariantCulture,
				System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal, out time))
			{
				return utcTime;
			}
			return time.ToLocalTime().ToString(outFormat);
		}

		/// <summary>
		/// "HH:MM:SS" with the hours counted in full; with withDay, whole days come first as
		/// "2d 03:04:05" using the localised day word.
		/// </summary>
		public static string FormatDowncount(long seconds, bool withDay = false)
		{
			if (seconds < 0)
			{
				seconds = 0;
			}
			if (withDay && seconds >= 86400)
			{
				return (seconds / 86400) + DataStr.getString("arena.listitem.downcount.day") + " " + ts2HMS(seconds % 86400);
			}
			return ts2HMS(seconds);
		}

		public static string ts2HMS(long seconds)
		{
			if (seconds < 0)
			{
				seconds = 0;
			}
			return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
		}

		public static string ts2HM(long seconds)
		{
			if (seconds < 0)
			{
				seconds = 0;
			}
			return string.Format("{0:00}:{1:00}", seconds / 3600, seconds / 60 % 60);
		}

		public static string ts2DHM(long seconds)
		{
			if (seconds < 0)
			{
				seconds = 0;
			}
			string hm = string.Format("{0:00}:{1:00}", seconds / 3600 % 24, seconds / 60 % 60);
			if (seconds < 86400)
			{
				return hm;
			}
			return (seconds / 86400) + DataStr.getString("arena.listitem.downcount.day") + " " + hm;
		}

		/// <summary>
		/// Hours, minutes and seconds joined by separator, e.g. "01h,02m,03s" or, without units,
		/// "01,02,03" (CountDownLabel splits it on ',').
		/// </summary>
		public static string ts2HSMWithUnit(long seconds, string separator = ",", bool withUnit = true)
		{
			if (seconds < 0)
			{
				seconds = 0;
			}
			string h = (seconds / 3600).ToString("00");
			string m = (seconds / 60 % 60).ToString("00");
			string s = (seconds % 60).ToString("00");
			if (withUnit)
			{
				h += "h";
				m += "m";
				s += "s";
			}
			return h + separator + m + separator + s;
		}

		#endregion

		#region Data

		public static string IntArrayToStr(this List<int> list)
		{
			if (list == null)
			{
				return string.Empty;
			}
			string[] parts = new string[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				parts[i] = list[i].ToString();
			}
			return string.Join(",", parts);
		}

		public static string GetMd5Hash(MD5 md5, string input)
		{
			byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < hash.Length; i++)
			{
				sb.Append(hash[i].ToString("x2"));
			}
			return sb.ToString();
		}

		public static string DecompressToStr(byte[] data, int length)
		{
			using (GZipStream zip = new GZipStream(new MemoryStream(data, 0, length), CompressionMode.Decompress))
			using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
			{
				return reader.ReadToEnd();
			}
		}

		public static void LogRequest(IDictionary<string, string> dic)
		{
			StringBuilder sb = new StringBuilder("request params:");
			foreach (KeyValuePair<string, string> pair in dic)
			{
				sb.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
			}
			HDebug.Log(sb.ToString());
		}

		public static string GetMobileDeviceDocumentsPath()
		{
			return Application.persistentDataPath;
		}

		/// <summary>
		/// Guild names: not empty, only letters, digits and spaces.
		/// </summary>
		public static bool IsValidGuildString(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				return false;
			}
			foreach (char c in str)
			{
				if (!char.IsLetterOrDigit(c) && c != ' ')
				{
					return false;
				}
			}
			return true;
		}

		public static bool IsValidGuildTitleName(string str)
		{
			return IsValidGuildString(str) && str.Length <= 16;
		}

		#endregion
	}
}
