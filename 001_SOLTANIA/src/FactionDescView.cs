/*
 * Describes one faction: its leader's head, name and text, with confirm and back buttons.
 */
using System;
using UnityEngine;

public class FactionDescView : MonoBehaviour
{
	public EXT_UITexture headIcon;
	public UILabel nameLabel;
	public UILabel descLabel;
	public GameObject confirmButton;
	public GameObject backButton;

	public event Action confirmHandler;
	public event Action backHandler;

	void Awake()
	{
		// Assigning onClick replaces any listener already set on these buttons rather than adding
		// another.
		UIEventListener.Get(confirmButton).onClick = OnConfirm;
		UIEventListener.Get(backButton).onClick = OnBack;
	}

	public void SetContent(int faction)
	{
		// The texture path, the name and the description key all come from the same number. For
		// faction 2 that is "FTE/head_2" and "common.faction2.desc".
		headIcon.setTexturePath("FTE/head_" + faction, false);
		nameLabel.text = StringCommon.GetFactionNameByID(faction);
		descLabel.text = DataStr.getString("common.faction" + faction + ".desc");
	}

	void OnConfirm(GameObject go)
	{
		// With no subscriber the click is ignored. The mediator subscribes in its constructor.
		if (confirmHandler != null)
		{
			confirmHandler();
		}
	}

	void OnBack(GameObject go)
	{
		if (backHandler != null)
		{
			backHandler();
		}
	}
}
