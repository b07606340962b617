/*
 * One mail: title, sender, time and text, with reply, delete, block and close buttons.
 */
using System;
using UnityEngine;

public class ReadMailView : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel senderLabel;
	public UILabel timeLabel;
	public UILabel bodyLabel;
	public GameObject replyButton;
	public GameObject deleteButton;
	public GameObject blockButton;
	public GameObject closeButton;

	public event Action replyHandler;
	public event Action deleteHandler;
	public event Action blockHandler;
	public event Action closeHandler;

	void Awake()
	{
		// Every button goes through Fire, so a click with no subscriber is ignored.
		UIEventListener.Get(replyButton).onClick = go => Fire(replyHandler);
		UIEventListener.Get(deleteButton).onClick = go => Fire(deleteHandler);
		UIEventListener.Get(blockButton).onClick = go => Fire(blockHandler);
		UIEventListener.Get(closeButton).onClick = go => Fire(closeHandler);
	}

	public void SetContent(MailItemVO mail, bool fromPlayer)
	{
		titleLabel.text = mail.title;
		// A received mail shows its sender; a sent mail shows its recipient.
		senderLabel.text = mail.isInbox ? mail.senderName : mail.sendToName;
		timeLabel.text = mail.sendTime;
		SetBody(mail.body);
		// Reply and block are shown only when the caller says the mail came from a player.
		replyButton.SetActive(fromPlayer);
		blockButton.SetActive(fromPlayer);
	}

	public void SetBody(string body)
	{
		// Null becomes an empty label. The mediator also calls this when the fetched text arrives
		// after SetContent.
		bodyLabel.text = body ?? string.Empty;
	}

	void Fire(Action handler)
	{
		if (handler != null)
		{
			handler();
		}
	}
}
