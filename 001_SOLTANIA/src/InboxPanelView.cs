/*
 * The inbox: tabs for received mail, sent mail, notices, blocked players and attachments, a list
 * of rows, and compose, receive-all and close buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the inbox list and turns clicks into events, each raised only when a listener is attached.
/// Tab buttons raise tabHandler with their Tab, rows raise itemHandler with their position, and
/// compose, receive-all and close raise their own events. The list is rebuilt from scratch by
/// ClearItems and then AddItem, and emptyLabel is shown exactly while it has no rows.
/// </summary>
public class InboxPanelView : MonoBehaviour
{
	/// <summary>
	/// The mediator casts integer notification bodies to Tab, so these values are the numbers other
	/// code uses to open a tab.
	/// </summary>
	public enum Tab
	{
		Mail = 0,
		Sent = 1,
		Notice = 2,
		BlockList = 3,
		Attachment = 5,
	}

	public MailListItem itemPrefab;
	public UIGrid itemGrid;
	public UILabel emptyLabel;
	public GameObject mailTab;
	public GameObject sentTab;
	public GameObject noticeTab;
	public GameObject blockListTab;
	public GameObject attachmentTab;
	public GameObject composeButton;
	public GameObject receiveAllButton;
	public GameObject closeButton;

	public event Action<Tab> tabHandler;
	public event Action<int> itemHandler;
	public event Action composeHandler;
	public event Action receiveAllHandler;
	public event Action closeHandler;

	private List<MailListItem> items = new List<MailListItem>();

	void Awake()
	{
		UIEventListener.Get(mailTab).onClick = go => OnTab(Tab.Mail);
		UIEventListener.Get(sentTab).onClick = go => OnTab(Tab.Sent);
		UIEventListener.Get(noticeTab).onClick = go => OnTab(Tab.Notice);
		UIEventListener.Get(blockListTab).onClick = go => OnTab(Tab.BlockList);
		UIEventListener.Get(attachmentTab).onClick = go => OnTab(Tab.Attachment);
		UIEventListener.Get(composeButton).onClick = go => Fire(composeHandler);
		UIEventListener.Get(receiveAllButton).onClick = go => Fire(receiveAllHandler);
		UIEventListener.Get(closeButton).onClick = go => Fire(closeHandler);
	}

	public void SetTab(Tab tab)
	{
		// Compose appears only on the two mail tabs and receive-all only on the attachment tab;
		// switching tab also empties the list.
		composeButton.SetActive(tab == Tab.Mail || tab == Tab.Sent);
		receiveAllButton.SetActive(tab == Tab.Attachment);
		ClearItems();
	}

	public void ClearItems()
	{
		foreach (MailListItem item in items)
		{
			// DestroyImmediate takes old rows out of the grid at once. With Destroy they would
			// stay its children until the frame ends, while AddItem repositions the grid in the
			// same frame.
			DestroyImmediate(item.gameObject);
		}
		items.Clear();
		emptyLabel.gameObject.SetActive(true);
	}

	public void AddItem(string title, string info, bool unread)
	{
		MailListItem item = Instantiate(itemPrefab) as MailListItem;
		item.transform.parent = itemGrid.transform;
		item.transform.localPosition = Vector3.zero;
		item.transform.localScale = Vector3.one;
		item.gameObject.name = "item" + items.Count;
		// The index is the count before adding, so the first row is 0, matching the mediator's
		// rows list.
		item.SetContent(items.Count, title, info, unread);
		item.clickHandler = OnItem;
		items.Add(item);
		emptyLabel.gameObject.SetActive(false);
		itemGrid.Reposition();
	}

	void OnTab(Tab tab)
	{
		if (tabHandler != null)
		{
			tabHandler(tab);
		}
	}

	void OnItem(int index)
	{
		if (itemHandler != null)
		{
			itemHandler(index);
		}
	}

	void Fire(Action handler)
	{
		if (handler != null)
		{
			handler();
		}
	}
}
