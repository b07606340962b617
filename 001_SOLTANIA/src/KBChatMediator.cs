/*
 * Drives the chat panel: building it registers a ChatBarMediator for the panel's bar, whose
 * "open_chat_panel" and "show_chat" notifications come back here. Notifications open or close the
 * panel, push received messages, and set input enabling from the socket state. UI and native
 * keyboard actions send messages, open player info, confirm block or unblock, and shift the bar
 * with the keyboard. The chat proxy is fetched lazily by name, and several paths check for it
 * first. Keyboard handling keeps the bar's original position and running move totals, so the bar
 * and the feed clip ranges can be raised and later restored.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Observer;
using PureMVC.Patterns;
using ValnoVia.Core;
using ValnoVia.Util;
using UnityEngine;

public class KBChatMediator : Mediator,IActionHandler
{
	public new const string NAME = "KBChatMediator";
	protected GameObject go_msgFeeds;
	private KBChatProxy _proxy;
	private bool isDialogOpened;
	const int MAX_NUM_CACHED_MESSAGES = 30;
	
	protected bool chat_hidded;
	
	protected float panelBaseY;
	
	/// <summary>
	/// Flushed by pushCacheMessage only when the feed is active, no panel tween is playing, the
	/// dialog is open and the chat is shown.
	/// </summary>
	private Queue<ChatMessageVO> cacheQueue = new Queue<ChatMessageVO>();
	
	protected bool scorllToEnd = false;
	
	protected bool mPanelTweenIsPlaying;
	
	
	protected bool bwaitProxy;
	
	private ChatMessageVO currentMessage;
	
	private Queue<ChatMessageVO> messageQueue;
	
	/// <summary>
	/// Captured on keyboard show and used as the base for every move and for the restore on hide.
	/// </summary>
	private Vector3 OriginPosition;
	private Vector3 OriginLocalPosition;
	/// <summary>
	/// Running total of keyboard height in screen pixels since the last show; hide resets it to
	/// zero.
	/// </summary>
	protected float InputMoveup;
	
	/// <summary>
	/// Total local y offset applied to the bar so far; hide subtracts it back from the clip ranges.
	/// </summary>
	protected float WorldInputMoveup;
		
	protected Vector4 clipV4;
	
	public KBChatMediator(KBChatPanel panel) : base(NAME, panel) {
		// The panel starts inactive until "show_chat" or "chat_proxy_register" shows it.
		panel.gameObject.SetActive(false);
		panel.handler = this;
		go_msgFeeds = panel.msgFeeds.gameObject;
		panelBaseY = panel.transform.localPosition.y;
		Facade.RegisterMediator( new ChatBarMediator(panel.chatBar) );
		clipV4 = panel.msgFeed.panel.clipRange;
		CreateRoomMessagesQueue(ChatRoomType.REALM);
	}
	
	// Called when register this mediator to mediator manager
	override public void OnRegister() 
	{
		base.OnRegister();
		this.chatPanel.gameObject.SetActive(false);
		KChatBarMgr.setAcitionHandler(this);
		KChatBarMgr.setChatType("chatbar_toggle");
		KChatBarMgr.setToggleParams(true,0.2f,0.87f);
		KChatBarMgr.setHideKeyBoardWhileTouchOut(true);
		KChatBarMgr.SetMaxChars(140);
		
		Vector2 bestSize = new Vector2(770,0);
		bestSize *= (float)Screen.width / (float)UIRoot.screenWidth;
		float inputWidthPercent = KPlatform.dip2px(60) / bestSize.x;
		// Overrides the 0.87 set above with a width-based value: the 770 design width is scaled by
		// Screen.width / UIRoot.screenWidth, for example 770 * 1540 / 770 = 1540, and if
		// dip2px(60) gives 120, the value is 1 - 120/1540 ≈ 0.922.
		KChatBarMgr.setToggleParams(true,0.2f,1 - inputWidthPercent);
	}
	
	// Get notifications out of this mediator
	override public IList<string> ListNotificationInterests() 
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("chat_sign_msg_updated");
		list.Add("chat_channel_updated");
		list.Add ("chat_message_received");
		list.Add ("jon_chat_room");
		list.Add ("open_chat_panel");
		list.Add("show_chat");
		list.Add("chat_connection_status_changed");
		list.Add("chat_proxy_register");
		list.Add("touch_disabled");
		list.Add("update_seed");
		list.Add("userInfoUpdate");
		
		
		list.Add("action_keyboard_height_change");
		list.Add("action_keyboard_show");
		
		list.Add("action_disable_global_chat");
		
		return list;
	}
	
	// Activate cooperation rules while received notifications
	override public void HandleNotification( INotification notification ) 
	{
		try {
			real_HandleNotification(notification);
		}catch (System.Exception ex){
			ServerProxy.ReportClientException(ex, "10101",false);
		}
	}
	
	protected void real_HandleNotification( INotification notification ) 
	{
		base.HandleNotification( notification );
		object noteBody = notification.Body;
		switch ( notification.Name ) {
		// Tests the cached field rather than the getter, so these two cases never trigger a proxy
		// lookup.
		case "userInfoUpdate":
		case "chat_sign_msg_updated":
			if (_proxy != null)
				chatProxy.ReSendSignMsg();
			break;
		case "chat_channel_updated": {
				chatPanel.SetAllianceAvailable(chatProxy.allianceAvailable);
			}
			break;
		case "chat_proxy_register":
			// Shows the panel according to the last "show_chat" state once the proxy exists.
			chatPanel.show(!chat_hidded);
			if (bwaitProxy) {
				bwaitProxy = false;
				real_HandleNotification(new Notification("open_chat_panel", true, null));
			}
			break;
		case "jon_chat_room":
			break;

		case "chat_message_received":
			PushMessage(noteBody as ChatMessageVO);
			break;

		case "open_chat_panel":
			// Without a proxy, the requested open state is stored in bwaitProxy until the proxy registers.
			if (chatProxy != null) {
				UpdateRoomsEnabledStatus(chatProxy.socketConnected);
				isDialogOpened = (bool)noteBody;
				chatPanel.showContent(isDialogOpened);
				if (MainContainer._instance != null && MainContainer._instance.rootCamera != null 
				    && MainContainer._instance.rootCamera.enabled) {
					MainContainer.DisableTouch(false, 0.3f);
				}
				// Cleared by "ac_all_tweener_end"; while true, cached messages are not flushed.
				mPanelTweenIsPlaying = true;
				adjustButton();
				HDebug.Log("+++++++++++++++++ OPNE_CHAT_PANEL  " + isDialogOpened);
				KChatBarMgr.tweenToToggle(isDialogOpened);

			} else {
				bwaitProxy = (bool)noteBody;
			}
			break;

		case "show_chat":
			chat_hidded = !(bool)noteBody;
			// The toggle button is re-enabled only when show reports the button as visible.
			bool buttonVisible = chatPanel.show(!chat_hidded);
			if (buttonVisible) {
				KChatBarMgr.setButtonEanble("kTagToggleButton", true);
			}
			if (!chat_hidded) {
				chatPanel.EnableGlobalChat(true);
			}
			break;
		case "chat_connection_status_changed":
			bool connect = (bool)noteBody;
			UpdateRoomsEnabledStatus(connect);
			if (connect && chatProxy != null) {
			}
			break;
		case "update_seed":
			// Uses the getter, so unlike the cases above this may look the proxy up.
			chatProxy.ReSendSignMsg();
			break;
		case "action_disable_global_chat":
			chatPanel.EnableGlobalChat(false);
			break;
		}
	}

	private void clearAllMessage() {
		Queue<ChatMessageVO> queue = this.messageQueue;
		queue.Clear();
		chatPanel.clearMessages();
	}
	
	private void pushCacheMessage() {
		if (go_msgFeeds == null || !go_msgFeeds.activeInHierarchy || mPanelTweenIsPlaying) {
			return;
		}
		// Messages are delivered only while the dialog is open and the chat is not hidden, and are
		// otherwise kept for a later tween end.
		if (isDialogOpened && !chat_hidded) {
			while (cacheQueue.Count > 0) {
				PushMessage(cacheQueue.Dequeue());
			}
		}
		
	}
	
	
	
	private void PushMessage(ChatMessageVO message) {
		chatPanel.PushMessage(message);
	}
	
	private void CreateRoomMessagesQueue(ChatRoomType room) {
		// Gives clearAllMessage a fresh queue to empty.
		messageQueue = new Queue<ChatMessageVO>();
	}
	
	private void UpdateRoomsEnabledStatus(bool connected) {
		if (chatProxy == null) {
			return;
		}
		// Input is enabled exactly when the socket is connected.
		chatPanel.SetInputEnable(connected);
	}
	
	#region IActionHandler implementation
	public void handleAction (string action, object data, object sender)
	{
		try {
			real_handleAction(action,data,sender);
		}catch (System.Exception ex){
			ServerProxy.ReportClientException(ex, "10101",false);
		}
	}
	
	protected void real_handleAction (string action, object data, object sender)
	{
		
		switch( action )
		{
		case "action_read_msg":
			if (chatProxy != null)
				chatProxy.readDataQueue();
			break;
		case "ac_keyboard_end":
			keyboardTweenEnd();
			break;
		case "ac_all_tweener_end":
			mPanelTweenIsPlaying = false;
			// Cached messages are flushed only when the tween end reports true.
			if (data is bool && (bool)data) {
				pushCacheMessage();
			}
			break;
		case "action_keyboard_done":
		case "action_send_message":
			String input = data as String;
			// Whitespace-only or empty input is not sent, and the feed is just scrolled to the
			// bottom.
			if (input!=null && input.Length>0 && input.Trim().Length>0) {
				chatProxy.SendChatMessage(data as string,chatPanel.isGlobalTab);
				scorllToEnd = true;
			}else {
				chatPanel.msgFeed.scrollCurrentFeedToBottomNow = true;
			}
			
			break;
		case "action_player_message_click":
			UnityEngine.Debug.Log("Play Message Click " + data);
			ChatMessageVO message = data as ChatMessageVO;
			PlayerInfoProxy myInfo = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
			// A click on one's own message opens the own player module; any other uid requests
			// that player's info.
			if(message.uid!=myInfo.data.uid)
			{
				myInfo.GetOtherPlayerInfo(message.uid);
			}else
			{
				this.SendNotification ("module_player_info");
			}
			
			break;
		case "action_block_player":
			UnityEngine.Debug.Log("Player Block  Or UnBlock Click " + data);
			// Stored so the confirmation callback can read the message after the dialog closes;
			// the text key depends on whether the sender is already blocked.
			currentMessage = data as ChatMessageVO;
			//default to block
			String confirmStr = "chat.block.confirm";
			if (chatProxy.HasBlock(currentMessage.uid)) {
				confirmStr = "chat.unblock.confirm";
			}
			
			String des = DataStr.getString(confirmStr,currentMessage.sender.name);
			ConfirmationVO confirm = new ConfirmationVO(des,string.Empty,3,blockOrUnblockPlayer,false);
			ApplicationFacade.Instance.SendNotification("showConfirmation",confirm);
			break;
		case "action_chatpanel_tweenend":
			bool show = (bool)data;
			UnityEngine.Debug.Log("ACTION_CHATPANEL_TWEENED" + show);
			if (show) {
				SendNotification("chat_panel_opened");
				chatPanel.SetAllianceAvailable(chatProxy.allianceAvailable);
			}else {
				SendNotification("chat_panel_closed");
			}
			break;
		case "action_keyboard_show":
			onKeyBoardShow((float)data);
			break;
		case "action_keyboard_height_change":
			onKeyBoardHeightChange((float)data);
			break;
		case "action_keyboard_hide":
			onKeyBoardHide();
			break;
		case "action_cmd_message":
			onDebug(data as string);
			break;
		case "action_alliance_tab_click":
			if (!chatProxy.allianceAvailable) {
				SendNotification("sideBarClick","module_guild");
			}
			break;
		}
		// Every action also passes through the native keyboard handler; the action names differ,
		// so at most one switch acts on each.
		handleAndroidAction(action,data,sender);
	}
	
	/// <summary>
	/// Runs only on accept, and sends the same notification for block and unblock, carrying the
	/// uid, name and hero from currentMessage.
	/// </summary>
	private void blockOrUnblockPlayer(bool isAccpet) {
		if (isAccpet) {
			BlockPlayerVO playerInfo = new BlockPlayerVO(currentMessage.uid,currentMessage.sender.name,currentMessage.sender.hero);
			SendNotification("menu_option_playerinfo_mute",playerInfo);
		}
	}
	#endregion
	
	public void handleAndroidAction(string action,object data,object sender)
	{
		switch( action )
		{
		case "kchat_ac_ime_send":
		case "kchat_ac_send":
			String input = data as String;
			if (input!=null && input.Length>0 && input.Trim().Length>0) {
				chatProxy.SendChatMessage(data as string,chatPanel.isGlobalTab);
				scorllToEnd = true;
			}else {
				chatPanel.msgFeed.scrollCurrentFeedToBottomNow = true;
			}
			
			break;
		case "kchat_ac_ime_backpress":
			break;
		case "kcaht_ac_chatbar_backpress":
			EscapeResponseManager.frameEscape = true;
			break;
		case "kchat_ac_plus_btn_click":
			break;
		case "kchat_ac_pos_changed":
			break;
		case "kchat_ac_keyboard_showed":
			break;
		case "kchat_ac_keyboard_hidden":
			break;
		case "AC_ON_RESUME":
			break;
		case "kchat_ac_toggle_tween_end":
			// Compared as lowercase text, so a bool true and the string "True" both count as
			// expanded.
			bool isExpand = data.ToString().ToLower() == "true";
			if (isExpand) {
				chatPanel.showContent(true);
				chatPanel.inputTweenEnd();
			}else {
				chatPanel.showContent(false);
				chatPanel.inputTweenEnd();
			}
			break;
		}
	}
	
	public KBChatProxy chatProxy
	{
		get {
			// The first successful lookup is cached; a failed lookup is retried on the next
			// access.
			if(_proxy == null)
			{
				_proxy = Facade.RetrieveProxy("kbChatProxy") as KBChatProxy;
			}
			return _proxy;
		}
	}
	
	public KBChatPanel chatPanel
	{
		get { return ViewComponent as KBChatPanel;}
	}
	
	
	private void onKeyBoardHeightChange(float InputMoveup)
	{
		// Ignores changes before a show has moved the bar (the total is 0 after show or hide) and
		// changes that truncate to zero pixels.
		if (this.InputMoveup <= 0.1 || (int)InputMoveup == 0) {
			return;
		}
		KDebug.Log(" ................................. OnKeyBoardHeight Changed BY:{0}", InputMoveup);
		handleKeyBoardHeight(InputMoveup);
	}
	
	private void onKeyBoardShow(float InputMoveup)
	{
		Debug.Log("....................................... onKeyBoardShow :" + InputMoveup);
		// Records the bar's resting position and resets both totals, so the first move starts from
		// the origin.
		OriginPosition = chatPanel.chatBar.gameObject.transform.position;
		OriginLocalPosition = chatPanel.chatBar.gameObject.transform.localPosition;
		this.InputMoveup = 0;
		WorldInputMoveup = 0;
		handleKeyBoardHeight(InputMoveup,true);

	}
	/// <summary>
	/// Adds the pixel change to the total, turns the total into a world offset by taking the
	/// difference of two ScreenToWorldPoint results, adds it to the origin and converts that into
	/// chatPanel local space. The parameter is then reused as the local y change since the last
	/// call, and the clip ranges shrink by that change. For example, a first show of 300 px that
	/// raises the bar 150 units gives a change of 150 and a total of 150; another 100 px raises it
	/// to 200, giving a change of 50.
	/// </summary>
	protected void handleKeyBoardHeight(float InputMoveup,bool firtkeyshow = false)
	{
		this.InputMoveup += InputMoveup;
		
		Vector3 newPos = chatPanel.chatBar.transform.localPosition;
		KDebug.Log("....................... current ChatBar  {0}", newPos);
		Vector3 WorldMoveDis = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(0,this.InputMoveup,0)) - 
				UICamera.currentCamera.ScreenToWorldPoint(Vector3.zero);;
		
		Vector3 targetPos = OriginPosition;
		targetPos += WorldMoveDis;
		newPos = chatPanel.transform.worldToLocalMatrix.MultiplyPoint(targetPos);
		
		TweenPosition tp = TweenPosition.Begin(chatPanel.chatBar.gameObject,0.1f,newPos);
		float curInputMoveup = (newPos - OriginLocalPosition).y;
		
		InputMoveup = curInputMoveup - WorldInputMoveup;
		WorldInputMoveup = curInputMoveup;
		KDebug.Log("....................... reset chatbar = {0} mov {1}", newPos,this.InputMoveup);
		
		// On finish, the tween sends "keyboardTweenEnd" to the panel's game object.
		tp.callWhenFinished = "keyboardTweenEnd";
		tp.eventReceiver = chatPanel.gameObject;
		if (firtkeyshow) {
			keyboardTweenStart();
		}
		UpdateClipRangeOnKeyBoardShow(chatPanel.msgFeedAlliance,InputMoveup);
		UpdateClipRangeOnKeyBoardShow(chatPanel.msgFeedGlobal,InputMoveup);
	}
	
	/// <summary>
	/// In an NGUI clip range, y is the center and w is the height. Reducing the height by d and
	/// raising the center by d/2 keeps the top edge fixed and lifts the bottom edge by d: center 0
	/// and height 600 with d = 150 become center 75 and height 450, so the bottom moves from -300
	/// to -150.
	/// </summary>
	protected void UpdateClipRangeOnKeyBoardShow(ChatPanelMessagesFeed feed,float inputMoveUp)
	{
		UIPanel panel = feed.panel;
		Vector4 curClipV4 = panel.clipRange;
		curClipV4.w -= inputMoveUp;
		curClipV4.y += inputMoveUp / 2;
		panel.clipRange = curClipV4;
		feed.chatUpdateBounds();
		feed.scrollCurrentFeedToBottomNow = true;
	}
	
	private void onKeyBoardHide()
	{
		keyboardTweenStart();
		TweenPosition tp = TweenPosition.Begin(chatPanel.chatBar.gameObject,0.1f,OriginLocalPosition);
		tp.callWhenFinished = "keyboardTweenEnd";
		tp.eventReceiver = chatPanel.gameObject;
		// Restores the clip ranges by the full applied offset in one step.
		UpdateClipRangeOnKeyBoardShow(chatPanel.msgFeedAlliance,-WorldInputMoveup);
		UpdateClipRangeOnKeyBoardShow(chatPanel.msgFeedGlobal,-WorldInputMoveup);
		// Zeroing the total makes later height changes be ignored until the next show.
		InputMoveup = 0;
	}
	
	protected void keyboardTweenStart()
	{
		MainContainer.DisableTouch(false, 0.3f);
	}
	
	/// <summary>
	/// Also reached through the "ac_keyboard_end" action.
	/// </summary>
	protected void keyboardTweenEnd()
	{
		adjustButton();
	}
	
	protected void adjustButton()
	{
		adjustGameObject(chatPanel.goSend);
		adjustGameObject(chatPanel.chatBar.go_Expand);
		adjustGameObject(chatPanel.goClose);
	}
	
	protected void adjustGameObject(GameObject go)
	{
		// Resets the button's target to its normal sprite and skips objects without a button or
		// target.
		UIImageButton btn = go.GetComponent<UIImageButton>();
		if(btn != null && 	btn.target != null)
		{
			btn.target.spriteName = btn.normalSprite;
		}
	}
	
	protected void onDebug(string cmd)
	{
		// Only "CLEAR" is recognised; it empties messageQueue and the panel's shown messages.
		switch (cmd) {
		case "CLEAR":
			clearAllMessage();
			break;
		}
	}
}
