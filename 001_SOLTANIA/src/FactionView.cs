/*
 * The faction choice: one button and name per faction.
 */
using System;
using UnityEngine;

public class FactionView : MonoBehaviour
{
	public GameObject faction1Button;
	public GameObject faction2Button;
	public UILabel faction1Name;
	public UILabel faction2Name;

	/// <summary>
	/// This is raised with 1 or 2, the faction of the button pressed.
	/// </summary>
	public event Action<int> pickHandler;

	void Awake()
	{
		UIEventListener.Get(faction1Button).onClick = OnFaction1;
		UIEventListener.Get(faction2Button).onClick = OnFaction2;
	}

	public void SetContent()
	{
		// The names use the same ID lookup as the description screen, so both screens show
		// matching names.
		faction1Name.text = StringCommon.GetFactionNameByID(1);
		faction2Name.text = StringCommon.GetFactionNameByID(2);
	}

	void OnFaction1(GameObject go)
	{
		Pick(1);
	}

	void OnFaction2(GameObject go)
	{
		Pick(2);
	}

	void Pick(int faction)
	{
		// Without a subscriber a click does nothing.
		if (pickHandler != null)
		{
			pickHandler(faction);
		}
	}
}
