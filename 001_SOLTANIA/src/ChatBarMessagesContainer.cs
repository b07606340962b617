/*
 * Keeps at most two chat bar items, copied from a template and stacked downward in 30-unit steps
 * with the newest on top. PushMessage creates an item and drops the oldest from the list, and the
 * layout pass then destroys any child no longer in the list. cacheMessage instead shifts messages
 * through the existing items. Start fits the panel to a height of 44 dip.
 */
using System;
using System.Collections.Generic;
using Fabric;
using ValnoVia.Core;
using UnityEngine;

public class ChatBarMessagesContainer : UIPanel
{
	public const float MESSAGE_ITEM_SPACING = 30f;

	public GameObject MessageItemsContainer;

	public ChatBarMessageItem MessageItemTemplate;

	public GameObject background;

	private const int MAX_NUM_MESSAGES = 2;

	private List<ChatBarMessageItem> messageItems = new List<ChatBarMessageItem>(2);

	private void Start()
	{
		float num = KPlatform.dip2px(44);
		float num2 = num * ((float)UIRoot.screenWidth / (float)Screen.width);
		// The scale factor is 44 dip converted to game units, divided by 72. For example, 36 game
		// units shrinks the panel to 0.5, and the background's x grows by 2 so its width stays the
		// same.
		float num3 = num2 / 72f;
		Debug.Log(" heightPx: " + num + " gameHeight: " + num2);
		Vector3 localScale = base.gameObject.transform.localScale;
		localScale *= num3;
		base.gameObject.transform.localScale = localScale;
		Vector3 localScale2 = background.transform.localScale;
		localScale2.x /= num3;
		background.transform.localScale = localScale2;
	}

	public void PushMessage(ChatMessageVO message)
	{
		ChatBarMessageItem chatBarMessageItem = UnityEngine.Object.Instantiate(MessageItemTemplate) as ChatBarMessageItem;
		messageItems.Add(chatBarMessageItem);
		if (messageItems.Count > 2)
		{
			messageItems.RemoveAt(0);
		}
		Transform component = chatBarMessageItem.GetComponent<Transform>();
		component.parent = MessageItemsContainer.transform;
		component.localScale = Vector3.one;
		chatBarMessageItem.Message = message;
		UpdateMessageItemsLayout();
	}

	public void becameActive()
	{
		int count = messageItems.Count;
		for (int i = 0; i < count; i++)
		{
			ChatBarMessageItem chatBarMessageItem = messageItems[i];
			chatBarMessageItem.updateMessage();
		}
	}

	public void cacheMessage(ChatMessageVO message)
	{
		int count = messageItems.Count;
		for (int i = 0; i < count; i++)
		{
			ChatBarMessageItem chatBarMessageItem = messageItems[i];
			// Each item takes the next item's message and the last takes the new one, so the
			// oldest text drops off; with no items, the message is dropped.
			if (i < count - 1)
			{
				chatBarMessageItem.Message = messageItems[i + 1].Message;
				continue;
			}
			chatBarMessageItem.Message = message;
		}
	}

	private void UpdateMessageItemsLayout()
	{
		foreach (Transform item in MessageItemsContainer.transform)
		{
			if (!messageItems.Contains(item.GetComponent<ChatBarMessageItem>()))
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
		}
		for (int i = 0; i < messageItems.Count; i++)
		{
			messageItems[messageItems.Count - 1 - i].transform.localPosition = new Vector3(0f, i * -MESSAGE_ITEM_SPACING);
		}
	}
}
