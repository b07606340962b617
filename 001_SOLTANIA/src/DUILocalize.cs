/*
 * Puts the localized string of a key (DataStr) into the UILabel beside it, again when the
 * strings are loaded ("OnLocalize", broadcast from UIRoot).
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class DUILocalize : MonoBehaviour
{
	public string key;

	void Start()
	{
		Localize();
	}

	void OnLocalize(bool loaded)
	{
		Localize();
	}

	public void SetKey(string newKey)
	{
		key = newKey;
		Localize();
	}

	void Localize()
	{
		if (!string.IsNullOrEmpty(key))
		{
			GetComponent<UILabel>().text = DataStr.getString(key);
		}
	}
}
