/*
 * Writing a mail: recipient, title and text inputs, with send and close buttons.
 */
using System;
using UnityEngine;

public class ComposeMailView : MonoBehaviour
{
	public UIInput toInput;
	public UIInput titleInput;
	public UIInput bodyInput;
	public GameObject sendButton;
	public GameObject closeButton;

	public event Action sendHandler;
	public event Action closeHandler;

	void Awake()
	{
		// Assigning onClick replaces any earlier click handler on these buttons.
		UIEventListener.Get(sendButton).onClick = OnSend;
		UIEventListener.Get(closeButton).onClick = OnClose;
	}

	/// <summary>
	/// Clears the body every time, so reopening the editor starts with empty text even when a
	/// recipient and title are given.
	/// </summary>
	public void SetContent(string to, string title)
	{
		toInput.text = to;
		titleInput.text = title;
		bodyInput.text = string.Empty;
	}

	void OnSend(GameObject go)
	{
		// A click with no subscriber does nothing.
		if (sendHandler != null)
		{
			sendHandler();
		}
	}

	void OnClose(GameObject go)
	{
		if (closeHandler != null)
		{
			closeHandler();
		}
	}
}
