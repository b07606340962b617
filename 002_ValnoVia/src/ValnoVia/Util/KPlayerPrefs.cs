/*
 * backUp replaces the dictionary's contents with the values of the given keys; reStore writes each
 * back, empties the dictionary and saves, so a second reStore writes nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValnoVia.Util {
	/// <summary>
	/// Keeps some PlayerPrefs strings across PlayerPrefs.DeleteAll: backUp(keys), DeleteAll, reStore().
	/// </summary>
	public class KPlayerPrefs {
		protected static Dictionary<string, string> saved = new Dictionary<string, string>();

		public static void backUp(string[] keys) {
			saved.Clear();
			foreach (string key in keys) {
				string value = PlayerPrefs.GetString(key, string.Empty);
				// A missing or empty value is not kept, so reStore leaves that key unset.
				if (value.Length > 0) {
					saved[key] = value;
				}
			}
		}

		public static void reStore() {
			foreach (KeyValuePair<string, string> kv in saved) {
				PlayerPrefs.SetString(kv.Key, kv.Value);
			}
			saved.Clear();
			PlayerPrefs.Save();
		}
	}
}
