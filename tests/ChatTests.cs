/*
 * Drives chat through the running game and, below the UI tests, pokes the socket classes directly.
 * The UI tests type a line, send it, then read the text of each feed row back through Lines. Until
 * polls a condition and steps the game between checks. OpenPanel and ClosePanel toggle the panel
 * with the bar's expand button, and tell whether it is open by whether the bar's message container
 * exists. The relay test opens a second TCP client on the chat port and writes CRLF-ended lines:
 * first a uid|name line, then JSON records whose data is base64 JSON. The buffer tests feed
 * SocketDataBuffer one byte at a time and keep each non-null return as a framed record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using PrideRo;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Chat (the chat bar and panel, KBChatProxy on the chat socket, the server stand-in's relay).
	public class ChatTests
	{
		const string Panel = "MainScene/chatPanel/";

		[Fact]
		public void TypedMessagesComeBackThroughTheRelayInOrderWithTheSendersName()
		{
			Game.Start();
			Game.Home();
			try
			{
				OpenPanel();
				Assert.Equal("Say something (up to 140 characters)", Game.Label(Panel + "msgInput/InputField/label"));
				Say("Hello chat");
				Say("Second line");
				// The global feed may still hold lines from earlier tests, so only the last two
				// rows are compared.
				Assert.Equal(new[] { "Tester : Hello chat", "Tester : Second line" }, Last(Lines(Panel + "msgFeedGlobal/dragPanel"), 2));

				// A second click on go_Expand closes the panel and the bar's container shows
				// again; its rows are compared in full, not only the last two.
				Player.Click(Panel + "chatBar/go_Expand");
				Assert.Equal(new[] { "Tester : Hello chat", "Tester : Second line" }, Lines(Panel + "chatBar/msgContainer/MessageItemsContainer").ToArray());
			}
			finally
			{
				ClosePanel();
				Game.Home();
			}
		}

		[Fact]
		public void EmptyMessagesAreNotSentAndLongOnesAreCutToTheBarsLimit()
		{
			Game.Start();
			Game.Home();
			try
			{
				OpenPanel();
				// The row count before the blank send is the baseline; the check after it expects
				// the same count.
				int count = Lines(Panel + "msgFeedGlobal/dragPanel").Count;
				Player.Click(Panel + "inputButton");
				Player.Type(Panel + "input", "   ");
				Player.Click(Panel + "inputButton");
				// Nothing should arrive, so Until cannot be used; a fixed wait plus a second of
				// game time gives a relay echo the chance to show before the count is compared.
				Thread.Sleep(300);
				Player.Run(1f);
				Assert.Equal(count, Lines(Panel + "msgFeedGlobal/dragPanel").Count);

				// 141 characters is one past the limit; the feed shows "Tester : " and the first
				// 140.
				string text = new string('x', 141);
				Say(text);
				Assert.Equal("Tester : " + text.Substring(0, 140), Last(Lines(Panel + "msgFeedGlobal/dragPanel"), 1)[0]);
			}
			finally
			{
				ClosePanel();
				Game.Home();
			}
		}

		[Fact]
		public void EachRoomShowsItsOwnMessages()
		{
			Game.Start();
			Game.Home();
			// The alliance tab is used with guildStatus set to 1; finally puts it back to 0.
			PlayerInfoProxy.GetPlayerInfo().guildStatus = 1;
			try
			{
				OpenPanel();
				Say("To the realm");
				Player.Click(Panel + "btnTabAlliance");
				// Switching tabs removes the other tab's feed object, so Find returns null for it.
				Assert.Null(Player.Find(Panel + "msgFeedGlobal"));
				Say("To the guild");
				Assert.Equal("Tester : To the guild", Last(Lines(Panel + "msgFeedAlliance/dragPanel"), 1)[0]);
				Assert.DoesNotContain("Tester : To the realm", Lines(Panel + "msgFeedAlliance/dragPanel"));

				Player.Click(Panel + "btnGlobal");
				Assert.Null(Player.Find(Panel + "msgFeedAlliance"));
				Assert.Equal("Tester : To the realm", Last(Lines(Panel + "msgFeedGlobal/dragPanel"), 1)[0]);
			}
			finally
			{
				// Returns to the global tab before closing, so msgFeedGlobal is back for later
				// tests.
				Player.Click(Panel + "btnGlobal");
				PlayerInfoProxy.GetPlayerInfo().guildStatus = 0;
				ClosePanel();
				Game.Home();
			}
		}

		// Another player on the relay: her chat shows under her name, records that are not chat are dropped,
		// and while she is blocked her messages are too.
		[Fact]
		public void ProxyShowsOthersMessagesAndDropsBlockedPlayers()
		{
			Game.Start();
			Game.Home();
			// Canned answers let mutePlayer's block and unblock calls succeed; finally forgets
			// both.
			Game.Answer("MailService.block", "{\"success\":true}");
			Game.Answer("MailService.unblock", "{\"success\":true}");
			KBChatProxy proxy = ConnectedProxy();
			BlockPlayerVO alice = new BlockPlayerVO("10002", "Alice", 1002);
			// The second client connects to the same port the game's chat connection uses.
			using (TcpClient other = new TcpClient("127.0.0.1", ApplicationVO.chatInfo.serverInfo.port))
			try
			{
				OpenPanel();
				Stream relay = other.GetStream();
				// This login line has the uid|name form the connect test passes to Connect. The
				// message records that follow carry no uid, yet the feed names Alice.
				Write(relay, "10002|Alice");
				Write(relay, Record(ChatMessageType.TYPE_CHAT_VOTE, "{\"body\":\"a vote\",\"ch\":1,\"uid\":\"10002\"}"));
				Write(relay, Record(ChatMessageType.TYPE_CHAT_MESSAGE, "{\"body\":\"Hi, I am Alice\",\"ch\":1}"));
				Until(() => Lines(Panel + "msgFeedGlobal/dragPanel").Contains("Alice : Hi, I am Alice"));
				Assert.DoesNotContain("10002 : a vote", Lines(Panel + "msgFeedGlobal/dragPanel"));

				// mutePlayer toggles: this first call blocks Alice and sends MailService.block.
				// The second call below unblocks her and sends MailService.unblock.
				proxy.mutePlayer(alice);
				Player.Settle();
				Assert.True(proxy.HasBlock("10002"));
				Assert.Contains("uids=10002", Game.Sent("MailService.block"));
				Write(relay, Record(ChatMessageType.TYPE_CHAT_MESSAGE, "{\"body\":\"Can you hear me?\",\"ch\":1}"));
				// Alice's record is written before this line is sent. Once the relay's copy of
				// this line shows, hers has had time to arrive, so the DoesNotContain check that
				// follows means something.
				Say("Blocked Alice");
				Assert.DoesNotContain("Alice : Can you hear me?", Lines(Panel + "msgFeedGlobal/dragPanel"));

				proxy.mutePlayer(alice);
				Player.Settle();
				Assert.False(proxy.HasBlock("10002"));
				Assert.Contains("uids=10002", Game.Sent("MailService.unblock"));
				Write(relay, Record(ChatMessageType.TYPE_CHAT_MESSAGE, "{\"body\":\"Back again\",\"ch\":1}"));
				Until(() => Lines(Panel + "msgFeedGlobal/dragPanel").Contains("Alice : Back again"));
			}
			finally
			{
				// Because mutePlayer toggles, it is called only while the block is still on; a
				// second call would block her again.
				if (proxy.HasBlock("10002"))
					proxy.mutePlayer(alice);
				Game.Forget("MailService.block");
				Game.Forget("MailService.unblock");
				ClosePanel();
				Game.Home();
			}
		}

		[Fact]
		public void BufferFramesRecordsSplitAcrossReadsAndSeveralInOneRead()
		{
			SocketDataBuffer buffer = new SocketDataBuffer(null);
			List<string> records = new List<string>();
			// é takes two bytes in UTF-8 and must come out whole. The \r ends the first array and
			// the \n starts the rest, so a record's CRLF spans two reads.
			byte[] first = Encoding.UTF8.GetBytes("{\"type\":2,\"data\":\"é\"}\r");
			byte[] rest = Encoding.UTF8.GetBytes("\n{\"type\":20,\"data\":\"e30=\"}\r\n{\"type\":0,\"data\":\"\"}\r\n{\"type\":3");
			// The first record is split after its twelfth byte. The third read ends partway
			// through the fourth record, which the last read completes.
			foreach (byte[] read in new[] { Slice(first, 0, 12), Slice(first, 12, first.Length - 12), rest, Encoding.UTF8.GetBytes(",\"data\":\"x\"}\r\n") })
			{
				foreach (byte b in read)
				{
					string record = buffer.AppendToBuffer(b);
					if (record != null)
						records.Add(record);
				}
			}
			// Records come back without their CRLF, in arrival order, including the one whose data
			// is empty.
			Assert.Equal(new[] { "{\"type\":2,\"data\":\"é\"}", "{\"type\":20,\"data\":\"e30=\"}", "{\"type\":0,\"data\":\"\"}", "{\"type\":3,\"data\":\"x\"}" }, records.ToArray());
		}

		// Two connections' buffers, one holding part of a record while the other frames a whole one.
		[Fact]
		public void EachBufferFramesOnlyItsOwnBytes()
		{
			SocketDataBuffer old = new SocketDataBuffer(null), current = new SocketDataBuffer(null);
			foreach (byte b in Encoding.UTF8.GetBytes("{\"type\":2,\"da"))
				old.AppendToBuffer(b);
			string record = null;
			foreach (byte b in Encoding.UTF8.GetBytes("{\"type\":0,\"data\":\"\"}\r\n"))
				record = current.AppendToBuffer(b) ?? record;
			Assert.Equal("{\"type\":0,\"data\":\"\"}", record);
		}

		// A second connect while the first connection is up leaves that connection ready.
		[Fact]
		public void ConnectingAgainKeepsTheLiveConnectionReady()
		{
			// Port 0 lets the system pick a free port, read back from LocalEndpoint.
			TcpListener server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			KBSocketConnection socket = new KBSocketConnection();
			socket.displayMessage = message => message;
			try
			{
				int port = ((IPEndPoint)server.LocalEndpoint).Port;
				socket.Connect("127.0.0.1", port, "10001|Tester");
				using (TcpClient accepted = server.AcceptTcpClient())
				{
					// Waits up to 100 × 20 ms, two seconds, for the first connection to become
					// ready.
					for (int i = 0; i < 100 && !socket.ready; i++)
						Thread.Sleep(20);
					socket.Connect("127.0.0.1", port, "10001|Tester");
					Assert.True(socket.ready);
				}
			}
			finally
			{
				socket.Close();
				server.Stop();
			}
		}

		static KBChatProxy ConnectedProxy()
		{
			// The proxy may not be registered yet; the is-check comes before the cast and before
			// socketConnected is read.
			Until(() => ApplicationFacade.Instance.RetrieveProxy(KBChatProxy.NAME) is KBChatProxy && ((KBChatProxy)ApplicationFacade.Instance.RetrieveProxy(KBChatProxy.NAME)).socketConnected);
			return (KBChatProxy)ApplicationFacade.Instance.RetrieveProxy(KBChatProxy.NAME);
		}

		// The chat bar's expand button opens the panel while the bar shows its messages.
		static void OpenPanel()
		{
			ConnectedProxy();
			if (Player.Find(Panel + "chatBar/msgContainer") != null)
				Player.Click(Panel + "chatBar/go_Expand");
		}

		static void ClosePanel()
		{
			if (Player.Find(Panel + "chatBar/msgContainer") == null)
				Player.Click(Panel + "chatBar/go_Expand");
		}

		// Types and sends a line, then runs until the relay's copy shows in the feed.
		static void Say(string text)
		{
			Player.Type(Panel + "input", text);
			Player.Click(Panel + "inputButton");
			// Mirrors the bar's 140-character cut, so a long line is looked for in its shortened
			// form.
			string shown = "Tester : " + text.Substring(0, Math.Min(text.Length, 140));
			// Either feed is searched, since Say is also used while the alliance tab is open.
			Until(() => Lines(Panel + "msgFeedGlobal/dragPanel").Contains(shown) || Lines(Panel + "msgFeedAlliance/dragPanel").Contains(shown));
		}

		static void Until(Func<bool> done)
		{
			// At most 100 tries, each sleeping 20 ms and running half a second of game time. The
			// assert after the loop fails the test if the condition never held.
			for (int i = 0; i < 100 && !done(); i++)
			{
				Thread.Sleep(20);
				Player.Run(0.5f);
			}
			Assert.True(done());
		}

		static List<string> Lines(string path)
		{
			List<string> lines = new List<string>();
			GameObject list = Player.Find(path);
			// A missing feed gives an empty list, not a failure.
			if (list != null)
				foreach (Transform item in list.transform)
					lines.Add(item.GetComponent<ChatBarMessageItem>().Label.text);
			return lines;
		}

		static string[] Last(List<string> lines, int n)
		{
			// GetRange throws if the feed holds fewer than n rows.
			return lines.GetRange(lines.Count - n, n).ToArray();
		}

		static string Record(int type, string json)
		{
			// The data field is base64 of the UTF-8 JSON, wrapped in an object with the numeric
			// type.
			return "{\"type\":" + type + ",\"data\":\"" + Convert.ToBase64String(Encoding.UTF8.GetBytes(json)) + "\"}";
		}

		static void Write(Stream relay, string line)
		{
			// The CRLF ending is what SocketDataBuffer frames records on.
			byte[] bytes = Encoding.UTF8.GetBytes(line + "\r\n");
			relay.Write(bytes, 0, bytes.Length);
		}

		static byte[] Slice(byte[] bytes, int start, int count)
		{
			byte[] part = new byte[count];
			Array.Copy(bytes, start, part, 0, count);
			return part;
		}
	}
}
