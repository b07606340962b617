/*
 * Runs the chat panel by routing each incoming ChatMessageVO to the global or alliance feed,
 * showing only the selected feed, and passing user actions to an injected IActionHandler as
 * action-name strings. Opening and closing run as a chain: showContent plays inputTween,
 * inputTweenEnd plays listTween or finishes, listTweenEnd reverses inputTween or finishes, and
 * allTweenEnd ends the chain. Most handler calls dereference handler without a null check, so it
 * must be assigned first. The input-enabled state is kept in step between msgInput and the native
 * KChatBarMgr bar.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class KBChatPanel : MonoBehaviour{
	public UIButtonMessage inputButton;
	public UIInput input;

	public ChatBar chatBar;

	public GameObject con2;
	public GameObject goFeed;
	public GameObject goClose;
	public ChatPanelMessagesFeed msgFeed;
	public ChatPanelMessagesFeed msgFeedGlobal;
	public ChatPanelMessagesFeed msgFeedAlliance;
	public ChatPanelMessagesFeeds msgFeeds;
	public KBMessageInput msgInput; 
    ValnoVia.Core.IActionHandler _handler;
	public TweenPosition inputTween;
	public GameObject goSend;
	public TweenPosition listTween;

	/// <summary>
	/// True after Start and whenever the global tab is selected; PushMessage reads it to decide
	/// which tab's new-message animation to play.
	/// </summary>
	public bool isGlobalTab { get; protected set;}
	/// <summary>
	/// The value show() last applied after its FTE and loading overrides; allTweenEnd deactivates
	/// the panel when it is false.
	/// </summary>
	protected bool showStatus = false;
	
	/// <summary>
	/// Action names sent to the handler when the whole open/close tween chain finishes and when the
	/// keyboard tween finishes.
	/// </summary>
	public const string AC_ALLTWEENER_END = "ac_all_tweener_end"; 
	public const string AC_KEYBOARD_TWEENER_END = "ac_keyboard_end"; 
	
	public GameObject btnTabAlliance;
	public GameObject btnGlobal;
	public GameObject btnBlock;
	public Animation aniMsgGlobal;
	public Animation aniMsgGuild;
	
	/// <summary>
	/// If alliance chat becomes unavailable while the alliance tab is current, checks the global
	/// tab's UICheckbox to move selection off alliance.
	/// </summary>
	public void SetAllianceAvailable(bool b){
		_allianceAvailable = b;
		if(!b && !isGlobalTab && btnGlobal!= null){
		    btnGlobal.GetComponent<UICheckbox>().isChecked = true;
		}
	}

	protected void UpdateAllianceTab(){
	    // Runs only while the tab object is active in the hierarchy. Exactly one component ends up
	    // enabled: UIButtonMessage while alliance is unavailable, and ToggleButton while it is
	    // available.
	    if(btnTabAlliance.activeInHierarchy){
			MonoBehaviour btn = btnTabAlliance.GetComponent<UIButtonMessage>();
			if(btn != null){
				btn.enabled = !_allianceAvailable;
			}
		    btn = btnTabAlliance.GetComponent<ToggleButton>();
			if(btn != null){
				btn.enabled = _allianceAvailable;
			}	    
	    }
	}

	/// <summary>
	/// Setting the handler passes it on to msgInput and all three feed objects, so those four
	/// references must already be assigned or the setter throws NullReferenceException.
	/// </summary>
	public ValnoVia.Core.IActionHandler handler { 
		get {
            return _handler;
		}
		set {
            _handler = value;
            msgInput.handler = _handler;
            msgFeedAlliance.actionHandler = _handler;
            msgFeedGlobal.actionHandler = _handler;
            msgFeeds.actionHandler = _handler;
		}
	}
	
	void onAllianceButtonClick(){
		if(handler != null){
			handler.handleAction("action_alliance_tab_click", null, null);
		}
	}

	/// <summary>
	/// Routes the input button's message to onButtonClick on this object, starts with input
	/// disabled (which shows the connecting hint), and selects the global tab.
	/// </summary>
	void Start()
	{		
		inputButton.target = this.gameObject;
		inputButton.functionName = "onButtonClick";		
		SetInputEnable(false);
        this.isGlobalTab = true;
	}
	
	protected bool _allianceAvailable = false;
	/// <summary>
	/// Whether the content is meant to be open; the tween-end steps read it to decide whether to
	/// continue opening or closing.
	/// </summary>
	private bool showed;
	
	void OnEnable()
	{
	}
	 
	/// <summary>
	/// Enables or disables the global tab's ButtonMask, then checks the global ToggleButton when
	/// enabling and the alliance ToggleButton when disabling.
	/// </summary>
	public void EnableGlobalChat(bool bEnabled){
		ButtonMask btn = btnGlobal.GetComponent<ButtonMask>();
		if(btn != null){
			btn.EnableButton(bEnabled);
		}
		ToggleButton btn2 = btnTabAlliance.GetComponent<ToggleButton>();
		if(bEnabled)
			btn2 = btnGlobal.GetComponent<ToggleButton>();
		if(btn2 != null)
			btn2.isChecked = true;
	}
	private void OnDisplayBlockList()
	{
		ApplicationFacade.Instance.SendNotification("module_inbox");
		ApplicationFacade.Instance.SendNotification("inbox_display_index", 5);
	}
	/// <summary>
	/// Activates only the selected feed and points msgFeed at it, so clearMessages and the layout
	/// step in allTweenEnd work on the visible feed. Selecting alliance also raises the
	/// alliance-tab action.
	/// </summary>
	private void OnChatTabChange(bool globalSelected)
	{
		isGlobalTab = globalSelected;
        msgFeedGlobal.gameObject.SetActive(globalSelected);
        msgFeedAlliance.gameObject.SetActive(!globalSelected);
        msgFeed = globalSelected? msgFeedGlobal : msgFeedAlliance;
        
        if(!globalSelected) {
            onAllianceButtonClick();
        }
       HDebug.Log(" xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx GlobalSelected :"+globalSelected);
	}
    protected ChatPanelMessagesFeed GetMsgFeed(ChatMessageVO vo){
        if(vo.isGlobalMessage){
            return msgFeedGlobal;
        }else{
            return msgFeedAlliance;
        }
    }
	
	public void clearMessages(){
		if(this.msgFeed != null && this.msgFeed.itemsList != null && this.msgFeed.itemsList.Count > 0){
			msgFeed.RemoveAll();
		}
	}
	
	/// <summary>
	/// Appends the message to its own feed. When the message belongs to the tab that is not shown,
	/// plays that tab's tip animation: the guild tip for an alliance message while on global, and
	/// the global tip for a global message while on alliance. Any exception here is caught and
	/// ignored.
	/// </summary>
	public void PushMessage(ChatMessageVO message) 
	{
        try{
            HDebug.Log(".................... globalMessage: " + message.isGlobalMessage);
            GetMsgFeed(message).PushMessage(message);
            if(this.isGlobalTab && !message.isGlobalMessage)
                ShowGiuldMsgTip();
            if(!this.isGlobalTab && message.isGlobalMessage)
                ShowGlobalMsgTip();
        }catch(System.Exception){}
	}

    /// <summary>
    /// Routed the same way as PushMessage, but plays no tip animation.
    /// </summary>
    public void cacheMessage(ChatMessageVO message){
        GetMsgFeed(message).cacheMessage(message);
    }
	
	public void SetInputEnable(bool enabled)
	{	
		UpdateInputEnabledStatus(enabled);

	}

	public bool GetInputEnabledForRoom(ChatRoomType room)
	{		
        bool roomEnabled;
        // Returns the stored per-room value when one exists; otherwise it returns msgInput's
        // current state.
        return roomInputEnabledStatus.TryGetValue(room, out roomEnabled) ? roomEnabled : this.msgInput.InputEnabled;
	}

	Dictionary<ChatRoomType, bool> roomInputEnabledStatus = new Dictionary<ChatRoomType, bool>();
	/// <summary>
	/// Sets msgInput, which toggles its colliders and placeholder, and mirrors the state on the
	/// native bar: the limit hint when enabled, the connecting hint when disabled, then empty text
	/// and the default send label.
	/// </summary>
	private void UpdateInputEnabledStatus(bool enabled)
	{
		this.msgInput.InputEnabled = enabled;

		KChatBarMgr.setInputEnable(enabled);
		if (enabled)
		{
			KChatBarMgr.SetHint(DataStr.getString("chat.Input.Limit_Tip"));
		}
		else
		{
			KChatBarMgr.SetHint(DataStr.getString("chat.Input.Connect_Tip"));
		}
		KChatBarMgr.SetText(string.Empty);
		KChatBarMgr.setSendButtonText(DataStr.getString("common.send"));
	}

	/// <summary>
	/// The text must be read before the fields are cleared below. On iPhone, an active native
	/// TextField takes precedence over the NGUI input.
	/// </summary>
	protected void onButtonClick()
	{			
		//获取input的值		
		string text = this.input.text;
		if (Application.platform == RuntimePlatform.IPhonePlayer && TextField.active())
		{
			text = TextField.text();
		}

		handler.handleAction("action_send_message", text, null);
        
        TextField.setText(string.Empty);
        this.input.text = string.Empty;

		this.msgInput.closeKeyBoard();
	}
	
	public void SendTest()
	{
        string text =  "chat test msg, time: " + Time.realtimeSinceStartup;
		handler.handleAction("action_send_message", text, null);
	}
	
	/// <summary>
	/// Only clears showed; no tween or visibility change happens here.
	/// </summary>
	protected void onCloseClick()
	{
		showed = false;
	}
	
	protected void onTweenEnd()
	{		
		handler.handleAction("action_chatpanel_tweenend", showed, null);
	}
	
	/// <summary>
	/// Next step after the input tween. When opening, it plays listTween forward, shows the feeds
	/// and send button, and hides the chat bar's message container. When closing, it hides the send
	/// button and finishes through allTweenEnd.
	/// </summary>
	public void inputTweenEnd()
	{
		if(showed)
		{
			listTween.Play(true);
			msgFeeds.gameObject.SetActive(true);
			goSend.SetActive(true);
			chatBar.showMessageContainer(false);
		}
		else
		{			
			goSend.SetActive(false);			
			allTweenEnd();
		}
	}
	
	/// <summary>
	/// Next step after the list tween. When closing, it hides the send button and feeds and plays
	/// inputTween backward, so the chain returns to inputTweenEnd with showed false. When opening,
	/// it finishes through allTweenEnd.
	/// </summary>
	public void listTweenEnd()
	{
		if(!showed)
		{
			goSend.SetActive(false);			
			inputTween.Play(false);
			msgFeeds.gameObject.SetActive(false);
		}
		else
		{			
			allTweenEnd();
		}
	}
	
	/// <summary>
	/// Returns true only when the panel ends up shown. The request is forced to false during the
	/// FTE screen, when the FTE server is enabled, or during loading. Both paths reset the content
	/// to its closed state through closeContent.
	/// </summary>
	public bool show(bool show)
	{
		bool sepreateCameraChanged = false;
        if(FTEMediator.bIsInFTEScreen || DServerConnection.enableFTEServer){
            show = false;
        }
        if(LoadingScene.IsInLoadingScreen){
            show =false;
        }
        
		showStatus = show;
		if(show)
		{
			KChatBarMgr.showChatBar(false);
		    sepreateCameraChanged = true;
            Vector2 size = new Vector2(770, 0);
	
	        // Scales the 770 design width by Screen.width / UIRoot.screenWidth. For example, with
	        // a 1280-pixel screen and a screenWidth of 960, the factor is about 1.333, size.x
	        // becomes about 1026.7, and setSize receives 1026. The height stays 0.
	        size *= Screen.width/(float) UIRoot.screenWidth;
	
	        HDebug.Log("KChatBarMgr.setSize:  " +
	                   size.x + "    " + size.y);
	
	        KChatBarMgr.setSize((int)size.x, (int)size.y);

				this.gameObject.SetActive(show);
			this.chatBar.becameActive();			
			closeContent();
		}else{
			KChatBarMgr.closeChatBar();
			// The hide path stops the feeds' read loop, resets the content, runs allTweenEnd so
			// the handler still hears the end, and deactivates the panel.
			msgFeeds.startReadLoop(false, 0.1f);
	
			closeContent();
			allTweenEnd();
			this.gameObject.SetActive(false);
		}
		
		return sepreateCameraChanged;
	}
	
	/// <summary>
	/// Rewinds both tweens to their start and hides the send button and the second container,
	/// leaving the chat bar's message container visible.
	/// </summary>
	void closeContent()
	{
		this.listTween.ResetToBegin();
		this.inputTween.ResetToBegin();
		this.goSend.SetActive(false);
		this.con2.SetActive(false);		
		this.chatBar.showMessageContainer(true);
	}
	
	/// <summary>
	/// Records the target state and disables the input collider during the animation; allTweenEnd
	/// restores it. Opening shows the second container and plays inputTween forward. Closing plays
	/// listTween backward.
	/// </summary>
	public void showContent(bool show)
	{
		showed = show;
		showRest();
		if(show)
		{
			this.con2.SetActive(true);
			this.inputTween.Play(true);
		}
		else
		{
			this.chatBar.showMessageContainer(true);
			this.listTween.Play(false);
		}
	}
	
	protected void showRest()
	{
		this.msgInput.bcInputField.enabled = false;
	}
	
	/// <summary>
	/// When open, re-enables the input collider only if input is enabled, starts the feeds' read
	/// loop and lays out the current feed. When closed, hides the second container. The handler is
	/// always told, and the panel deactivates if show() last applied false.
	/// </summary>
	protected void  allTweenEnd()
	{
		if(showed)
		{
			this.msgInput.bcInputField.enabled = this.msgInput.InputEnabled;
			msgFeeds.startReadLoop(true, 0.1f);
			msgFeed.ItemsAutoLayout();
		}else{
			this.con2.SetActive(false);
		}
		handler.handleAction(AC_ALLTWEENER_END, showed, null);
		if(!showStatus){
			this.gameObject.SetActive(false);
		}
	}
	
	void keyboardTweenEnd()
	{
		handler.handleAction(AC_KEYBOARD_TWEENER_END, null, null);
	}

	public void ShowGlobalMsgTip() {
		// Rewinding before Play restarts the tip animation from the beginning even if it is
		// already playing.
		aniMsgGlobal.Rewind();
		aniMsgGlobal.Play();
	}
	
	public void ShowGiuldMsgTip() {
		aniMsgGuild.Rewind();
		aniMsgGuild.Play();
	}
}
