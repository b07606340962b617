/*
 * The chat connection ("kbChatProxy"). It connects to the chat server named in
 * ApplicationVO.chatInfo and logs in with its signMsg, turns the records it receives into
 * ChatMessageVO for the chat panel and the chat bar, sends the player's messages to the global or
 * the alliance channel, and keeps the players the player has blocked (with the mail block list).
 * Socket callbacks run on other threads: they only parse and set flags; notifications are sent
 * from ProcessDataQueue, which SocketBehaviour calls on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JsonFx.Json;

public class KBChatProxy : KBSocketProxy
{
	public new const string NAME = "kbChatProxy";

	public const int CHANNEL_GLOBAL = 1;
	public const int CHANNEL_ALLIANCE = 2;

	private KBSocketConnection socket;
	private bool connected;
	private bool reportedConnected;
	private HashSet<string> blocked = new HashSet<string>();

	public KBChatProxy() : base(NAME)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister();
		// The socket table is static: a socket left by an earlier start still calls its old proxy.
		KBSocketConnection old = removeKBSocket();
		if (old != null)
			old.Close();
		socket = creatAndGetKBSocket();
		socket.displayMessage = delegate(string msg) { HDebug.Log("===Chat=== " + msg); return msg; };
		socket.firstProcessSocketData = ToMessage;
		socket.OnSocketData += onSocketData;
		socket.Connected += delegate { connected = true; };
		socket.Disconnected += delegate { connected = false; };
		ReSendSignMsg();
		SendNotification("chat_proxy_register");
	}

	public bool socketConnected
	{
		get { return connected; }
	}

	public bool allianceAvailable
	{
		get
		{
			PlayerInfo info = PlayerInfoProxy.Instance().data;
			return info != null && info.guildStatus == 1;
		}
	}

	/// <summary>
	/// Connects with the current chat info, or logs in again when the sign message has changed.
	/// </summary>
	public void ReSendSignMsg()
	{
		ChatInfoVO info = ApplicationVO.chatInfo;
		if (socket == null || info == null || info.serverInfo == null)
			return;
		if (!connected)
		{
			socket.Connect(info.serverInfo.host, info.serverInfo.port, info.signMsg);
		}
		else if (info.signMsg != socket.loginString)
		{
			socket.loginString = info.signMsg;
			socket.SendLogin(info.signMsg);
		}
	}

	/// <summary>
	/// The chat server tells who wrote each message (uid, and the player in "ext"); the message
	/// carries its writer itself, so one relayed as it came still shows who wrote it.
	/// </summary>
	public void SendChatMessage(string msg, bool global)
	{
		PlayerInfo me = PlayerInfoProxy.Instance().data;
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add(ChatConstants.DATA_BODY, ValnoVia.Util.KUtil.filterInvalidUTF83Char(msg));
		data.Add(ChatConstants.DATA_CHANNEL, global ? CHANNEL_GLOBAL : CHANNEL_ALLIANCE);
		data.Add(ChatConstants.DATA_UID, me.uid);
		data.Add(ChatConstants.DATA_EXTRA, new { uid = me.uid, name = me.name, hero = me.hero });
		SendSocketMessage(ChatMessageType.TYPE_CHAT_MESSAGE, JsonWriter.Serialize(data));
	}

	public void readDataQueue()
	{
		ProcessDataQueue();
	}

	public override void ProcessDataQueue()
	{
		base.ProcessDataQueue();
		if (connected != reportedConnected)
		{
			reportedConnected = connected;
			SendNotification("chat_connection_status_changed", connected);
		}
	}

	public bool HasBlock(string uid)
	{
		int id;
		InboxProxy inbox = Facade.RetrieveProxy("InboxProxy") as InboxProxy;
		return blocked.Contains(uid) || (inbox != null && int.TryParse(uid, out id) && inbox.ContainBlockUID(id));
	}

	/// <summary>
	/// Blocks the player, or unblocks one already blocked; the server's mail block list follows.
	/// </summary>
	public void mutePlayer(BlockPlayerVO player)
	{
		InboxProxy inbox = Facade.RetrieveProxy("InboxProxy") as InboxProxy;
		List<int> uids = new List<int>();
		int id;
		if (int.TryParse(player.uid, out id))
			uids.Add(id);
		if (HasBlock(player.uid))
		{
			blocked.Remove(player.uid);
			if (uids.Count > 0)
				inbox.UnBlock(uids);
		}
		else
		{
			blocked.Add(player.uid);
			if (uids.Count > 0)
				inbox.Block(uids);
		}
	}

	public void closeConnect()
	{
		if (socket != null)
			socket.Close();
		connected = false;
	}

	public void ClearCache()
	{
		if (socket != null)
			socket.ClearCache();
	}

	/// <summary>
	/// Runs on the socket's read thread. Chat records become ChatMessageVO, a login success is
	/// kept as it is, anything else is dropped.
	/// </summary>
	private object ToMessage(SocketData data)
	{
		switch (data.type)
		{
		case ChatMessageType.SYSTEM:
		case ChatMessageType.TYPE_CHAT_MESSAGE:
		case ChatMessageType.TYPE_CHAT_PRIVATE:
			string json = Encoding.UTF8.GetString(Convert.FromBase64String(data.data));
			return JsonReader.Deserialize<ChatMessageVO>(json);
		case ChatMessageType.TYPE_LOGIN_SUCESS:
			return data;
		}
		return null;
	}

	protected override void onSocketData(object sender, KBSocketEventArgs e)
	{
		ChatMessageVO message = e.Data as ChatMessageVO;
		if (message == null)
		{
			// Logged in: the panel can now tell which channels the player may use.
			SendNotification("chat_channel_updated");
			return;
		}
		if (HasBlock(message.uid))
			return;
		SendNotification("chat_message_received", message);
		SendNotification("chat_message_receive_tobar", message);
	}
}
