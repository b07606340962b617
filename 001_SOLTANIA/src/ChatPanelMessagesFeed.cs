/*
 * One channel's messages in the chat panel (global or alliance), oldest at the top, in a
 * draggable clipped panel. Messages arriving while it is hidden wait until it is shown. Tapping a
 * message asks the handler for the sender's info ("action_player_message_click").
 */
using System.Collections.Generic;
using UnityEngine;
using ValnoVia.Core;

public class ChatPanelMessagesFeed : MonoBehaviour
{
	public UIDraggablePanel dragPanel;
	public ChatBarMessageItem itemTemplate;
	public float itemSpacing = 30f;
	public int maxItems = 30;

	public IActionHandler actionHandler;
	public bool scrollCurrentFeedToBottomNow;

	private List<ChatBarMessageItem> mItems = new List<ChatBarMessageItem>();
	private Queue<ChatMessageVO> mCache = new Queue<ChatMessageVO>();

	public List<ChatBarMessageItem> itemsList
	{
		get { return mItems; }
	}

	public UIPanel panel
	{
		get { return dragPanel.panel; }
	}

	void OnEnable()
	{
		while (mCache.Count > 0)
		{
			PushMessage(mCache.Dequeue());
		}
	}

	public void PushMessage(ChatMessageVO message)
	{
		if (!gameObject.activeInHierarchy)
		{
			cacheMessage(message);
			return;
		}
		ChatBarMessageItem item = Instantiate(itemTemplate) as ChatBarMessageItem;
		item.transform.parent = dragPanel.transform;
		item.transform.localScale = Vector3.one;
		item.Message = message;
		UIEventListener listener = UIEventListener.Get(item.gameObject);
		listener.parameter = message;
		listener.onClick = OnItemClick;
		mItems.Add(item);
		while (mItems.Count > maxItems)
		{
			RemoveItem(mItems[0]);
		}
		ItemsAutoLayout();
		scrollCurrentFeedToBottomNow = true;
	}

	public void cacheMessage(ChatMessageVO message)
	{
		mCache.Enqueue(message);
		while (mCache.Count > maxItems)
		{
			mCache.Dequeue();
		}
	}

	public void RemoveAll()
	{
		while (mItems.Count > 0)
		{
			RemoveItem(mItems[0]);
		}
		dragPanel.ResetPosition();
	}

	public void ItemsAutoLayout()
	{
		for (int i = 0; i < mItems.Count; i++)
		{
			mItems[i].transform.localPosition = new Vector3(0f, -i * itemSpacing, -1f);
		}
	}

	/// <summary>
	/// Keeps the contents inside the clip range after it has changed (the keyboard moved it).
	/// </summary>
	public void chatUpdateBounds()
	{
		dragPanel.RestrictWithinBounds(true);
	}

	/// <summary>
	/// Scrolls so the newest message sits at the bottom of the clip range once the contents are
	/// taller than it; shorter contents stay at the top.
	/// </summary>
	void LateUpdate()
	{
		if (!scrollCurrentFeedToBottomNow)
		{
			return;
		}
		scrollCurrentFeedToBottomNow = false;
		Bounds b = dragPanel.bounds;
		Vector4 clip = panel.clipRange;
		if (b.size.y > clip.w)
		{
			dragPanel.MoveRelative(new Vector3(0f, clip.y - clip.w * 0.5f - b.min.y, 0f));
		}
		else
		{
			dragPanel.ResetPosition();
		}
	}

	private void RemoveItem(ChatBarMessageItem item)
	{
		mItems.Remove(item);
		item.transform.parent = null;
		Destroy(item.gameObject);
	}

	private void OnItemClick(GameObject go)
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction("action_player_message_click", UIEventListener.Get(go).parameter, this);
		}
	}
}
