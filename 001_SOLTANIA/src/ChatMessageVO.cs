/*
 * One chat message as the chat server sends it (inner JSON of a SocketData record): the sender's
 * uid, the text, the channel and the sender's player info in "ext". Time is when it arrived.
 */
using System;

public class ChatMessageVO
{
	public string uid;
	public string body;
	public int ch;
	public PlayerInfo ext;

	public DateTime Time = DateTime.Now;

	public string Text
	{
		get { return body; }
	}

	/// <summary>
	/// A message without player info (e.g. a system message) shows its uid as the sender's name.
	/// </summary>
	public PlayerInfo sender
	{
		get
		{
			if (ext == null)
			{
				ext = new PlayerInfo();
				ext.uid = uid;
				ext.name = uid;
			}
			return ext;
		}
	}

	public bool isGlobalMessage
	{
		get { return ch != KBChatProxy.CHANNEL_ALLIANCE; }
	}
}
