/*
 * Keeps a bounded queue of messages meant for the chat bar and hands them to the bar one at a time
 * when the bar asks to read. It also turns bar actions and "show_chat" or "close_chat"
 * notifications into "open_chat_panel" and "show_chat" notifications. isPopUp records whether the
 * panel was opened through the popup route, so that closing it also hides the chat; expanding from
 * the bar clears it.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using ValnoVia.Core;
using ValnoVia.Util;
using UnityEngine;

public class ChatBarMediator : Mediator, IActionHandler
{
	public const string NAME = "chatBar";
	/// <summary>
	/// Holds at most MAX_CACHE messages, and the oldest is dropped first.
	/// </summary>
	protected Queue<ChatMessageVO> cacheList = new Queue<ChatMessageVO>();
	protected const int MAX_CACHE = 20;
	protected bool chatPanelOpend;

	protected ChatBar chatBar
	{
		get { return m_viewComponent as ChatBar;}
	}
	
	protected bool chat_hidded;
	protected GameObject go_chat;
	
	
	public ChatBarMediator(ChatBar chatBar):base(NAME,chatBar)
	{
		chatBar.handler = this;
		this.go_chat = chatBar.gameObject;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("chat_message_receive_tobar");
		list.Add("chat_panel_closed");
		list.Add("chat_panel_opened");
		list.Add("show_chat");
		list.Add("close_chat");
		list.Add("show_chat_popup");
		return list;
	}
	bool isPopUp = false;

	public override void HandleNotification(INotification notification)
	{
		try{
			base.HandleNotification(notification);
			switch( notification.Name )
			{
			case "chat_message_receive_tobar":
				var message = notification.Body as ChatMessageVO;
				if (message == null)
					return;
				// Drops the oldest messages until there is room, so with 20 cached, one is
				// dequeued and the new one enqueued, and the count stays at 20.
				while( cacheList.Count >= MAX_CACHE ) 
				{
					cacheList.Dequeue();
				}
				cacheList.Enqueue( message );
				break;

			case "show_chat":
				// The body is a "show" flag, so the hidden state stores its inverse.
				chat_hidded = !(bool)notification.Body;
				chatBar.EnableExpand(true);
				break;

			case "show_chat_popup":
				// Set before the panel opens, so a later close also sends "show_chat" false.
				isPopUp = true;
				KChatBarMgr.DefaultToggle = false;
				SendNotification("show_chat", true);
				chatBar.resetCount();
				SendNotification("open_chat_panel", true);
				chatBar.EnableExpand(false);
				KChatBarMgr.setButtonEanble("kTagToggleButton", false);
				break;
			case "close_chat":
				_closeChat();
				break;
			}
		}
		catch(System.Exception ex)
		{
			ServerProxy.ReportClientException(ex, "10101",false);
		}
	}

	#region IActionHandler implementation
	public void handleAction (string action, object data, object sender)
	{
		try {
			switch( action )
			{
			case "action_chatbar_expand":{
					isPopUp = false;
					
					// The requested open state is read from whether the message container is
					// active in the hierarchy when the action arrives.
					chatPanelOpend = chatBar.goMsgCon.activeInHierarchy;
					SendNotification("open_chat_panel",chatPanelOpend);
				}
				break;

			case "action_close_chat":
				_closeChat();
				break;
				
			case "action_read_msg":
				updateMsg();
				break;
			}
		} catch (Exception exception) {
			ServerProxy.ReportClientException(exception, "10101",true);
		}
	}
	#endregion

	private void _closeChat()
	{
		SendNotification("open_chat_panel",false);
		// Only a panel opened through the popup hides the whole chat on close.
		if (isPopUp) {
			SendNotification("show_chat",false);
		}
	}
	
	protected void updateMsg()
	{
		// Each call moves at most one cached message, and an empty queue does nothing.
		if (cacheList.Count == 0)
			return;
		ChatMessageVO temp = cacheList.Dequeue();
		if (temp == null || chatBar == null || go_chat == null) {
			return;
		}
		
		// If the bar is not active in the hierarchy, the message goes to the bar's own cache
		// instead of being shown.
		if (chatBar.gameObject.activeInHierarchy) {
			chatBar.PushMessage(temp);
		} else {
			chatBar.cacheMessage(temp);
		}
	}
}
