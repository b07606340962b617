/// <summary>
/// String constants shared by the chat code: a first group of short values (type, data and its
/// fields, sig), then event and action names, plus one float delay. Because each is const, its
/// value is copied into calling code at compile time, so changing one means rebuilding the code
/// that uses it.
/// </summary>
public class ChatConstants
{
	/// <summary>
	/// The values here are shorter than their names; for example, DATA_EXTRA is "ext", so match
	/// through the constant rather than the name.
	/// </summary>
	public const string TYPE = "type";

	public const string DATA = "data";

	public const string DATA_UID = "uid";

	public const string DATA_BODY = "body";

	public const string DATA_EXTRA = "ext";

	public const string DATA_CHANNEL = "ch";

	public const string DATA_BAN_ID = "bid";

	public const string SIGNITURE = "sig";

	/// <summary>
	/// Some values do not spell out their names, for example this one and
	/// CHAT_MESSAGE_RECEIVED_TOBAR, so code that compares raw strings must use the literal values.
	/// </summary>
	public const string JOIN_CHAT_ROOM = "jon_chat_room";

	public const string CHAT_SIGN_MSG_UPDATED = "chat_sign_msg_updated";

	public const string CHAT_CHANNEL_UPDATED = "chat_channel_updated";

	public const string CHAT_MESSAGE_RECEIVED = "chat_message_received";

	public const string CHAT_MESSAGE_RECEIVED_TOBAR = "chat_message_receive_tobar";

	public const string OPNE_CHAT_PANEL = "open_chat_panel";

	public const string CHAT_PANEL_CLOSED = "chat_panel_closed";

	public const string CHAT_PANEL_OPENED = "chat_panel_opened";

	public const string CHAT_CONNECTION_STATUS_CHANGED = "chat_connection_status_changed";

	public const string ACTION_SEND_MESSAGE = "action_send_message";

	public const string ACTION_BLOCK_PLAYER = "action_block_player";

	public const string ACTION_PLAYER_MESSAGE_CLICK = "action_player_message_click";

	public const string ACTION_ENABLE_CHAT = "action_enable_chat";

	public const string ACTION_HIDE_CHAT = "action_hide_chat";

	public const string ACTION_KEYBOARD_SHOW = "action_keyboard_show";

	public const string ACTION_KEYBOARD_HEIGHT_CHANGE = "action_keyboard_height_change";

	public const string ACTION_KEYBOARD_HIDE = "action_keyboard_hide";

	public const string ACTION_CHATPANEL_TWEENEND = "action_chatpanel_tweenend";

	public const string ACTION_KEYBOARD_ACTION_DONE = "action_keyboard_done";

	public const string ACTION_CLOSE_CHATPANEL = "action_close_chatpanel";

	public const string ACTION_CHATBAR_TOGGLE = "action_chatbar_toggle";

	public const string ACTION_CHATBAR_EXPAND = "action_chatbar_expand";

	public const string ACTION_CMD_MESSAGE = "action_cmd_message";

	public const string ACTION_READ_MSG = "action_read_msg";

	/// <summary>
	/// Its value "action_close_chat" differs from CLOSE_CHAT's "close_chat", so the two are
	/// separate names.
	/// </summary>
	public const string ACTION_CLOST_CHAT = "action_close_chat";

	public const string ACTION_ALLIANCE_TAB_CLICK = "action_alliance_tab_click";

	public const string ACTION_BLOCK_TAB_CLICK = "action_blocklist_tab_click";

	public const string CHAT_PROXY_REGIDTER = "chat_proxy_register";

	public const string SHOW_CHAT = "show_chat";

	public const string SHOW_PANEL = "show_panel";

	public const string CLOSE_CHAT = "close_chat";

	public const string SHOW_CHAT_POPUP = "show_chat_popup";

	public const string ACTION_DISABLE_GLOBAL_CHAT = "action_disable_global_chat";

	/// <summary>
	/// The only constant here that is not a string.
	/// </summary>
	public const float CHAT_ACTION_DELAY_TIME = 0.3f;
}
