/*
 * The chat panel's message area. While the panel is open it asks its handler at a steady pace to
 * read the messages the chat socket has received ("action_read_msg").
 */
using UnityEngine;
using ValnoVia.Core;

public class ChatPanelMessagesFeeds : MonoBehaviour
{
	public IActionHandler actionHandler;

	public void startReadLoop(bool start, float interval)
	{
		CancelInvoke("ReadMessage");
		if (start)
		{
			InvokeRepeating("ReadMessage", interval, interval);
		}
	}

	private void ReadMessage()
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction("action_read_msg", null, this);
		}
	}
}
