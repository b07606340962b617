/*
 * The chat bar along the bottom of the screen: the latest messages, a count of those arrived since
 * the panel was last opened, and the button that opens or closes the chat panel. While active it
 * asks its handler for the next message twice a second ("action_read_msg").
 */
using UnityEngine;
using ValnoVia.Core;

public class ChatBar : MonoBehaviour
{
	public ChatBarMessagesContainer msgContainer;
	public GameObject go_Expand;
	public UILabel lb_count;
	public float readInterval = 0.5f;

	public IActionHandler handler;

	private int mCount;
	private bool mExpandEnabled = true;

	public GameObject goMsgCon
	{
		get { return msgContainer.gameObject; }
	}

	void Awake()
	{
		UIEventListener.Get(go_Expand).onClick = OnExpandClick;
	}

	void OnEnable()
	{
		InvokeRepeating("ReadMessage", readInterval, readInterval);
	}

	void OnDisable()
	{
		CancelInvoke("ReadMessage");
	}

	public void PushMessage(ChatMessageVO message)
	{
		msgContainer.PushMessage(message);
		SetCount(mCount + 1);
	}

	public void cacheMessage(ChatMessageVO message)
	{
		msgContainer.cacheMessage(message);
		SetCount(mCount + 1);
	}

	public void becameActive()
	{
		msgContainer.becameActive();
	}

	public void resetCount()
	{
		SetCount(0);
	}

	public void EnableExpand(bool enable)
	{
		mExpandEnabled = enable;
		UIImageButton btn = go_Expand.GetComponent<UIImageButton>();
		if (btn != null)
		{
			btn.isEnabled = enable;
		}
	}

	public void showMessageContainer(bool show)
	{
		goMsgCon.SetActive(show);
	}

	private void SetCount(int count)
	{
		mCount = count;
		lb_count.text = count > 0 ? count.ToString() : string.Empty;
	}

	private void ReadMessage()
	{
		if (handler != null)
		{
			handler.handleAction("action_read_msg", null, this);
		}
	}

	private void OnExpandClick(GameObject go)
	{
		if (mExpandEnabled && handler != null)
		{
			resetCount();
			handler.handleAction("action_chatbar_expand", null, this);
		}
	}
}
