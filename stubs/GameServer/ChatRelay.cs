// Stand-in for the game's chat server (not rebuilt): records are UTF-8 text lines ending in "\r\n".
// A client's first line is its login string: it is answered, to that client only, with a login-success
// record {"type":20,"data":Base64("{}")}. Every later line is relayed to every connected client; a chat message
// (type 2) gets its writer stamped in, as the chat server does: "uid" and "ext" {uid, name} from the login "uid|name".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

public class ChatRelay
{
	const string LoginSuccess = "{\"type\":20,\"data\":\"e30=\"}";

	readonly TcpListener listener;
	readonly List<StreamWriter> clients = new List<StreamWriter>();
	int count;

	public ChatRelay(int port)
	{
		listener = new TcpListener(IPAddress.Loopback, port);
	}

	public void Start()
	{
		listener.Start();
		Thread t = new Thread(() => {
			while (true)
			{
				TcpClient c = listener.AcceptTcpClient();
				new Thread(() => Serve(c, Interlocked.Increment(ref count))) { IsBackground = true }.Start();
			}
		});
		t.IsBackground = true;
		t.Start();
	}

	static string Stamp(string line, string login)
	{
		try
		{
			JObject record = JObject.Parse(line);
			if ((int)record["type"] != 2)
				return line;
			string[] who = login.Split('|');
			JObject data = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String((string)record["data"])));
			data["uid"] = who[0];
			data["ext"] = new JObject { { "uid", who[0] }, { "name", who.Length > 1 ? who[1] : "" } };
			record["data"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(data.ToString(Newtonsoft.Json.Formatting.None)));
			return record.ToString(Newtonsoft.Json.Formatting.None);
		}
		catch (Exception)
		{
			return line;
		}
	}

	void Serve(TcpClient client, int n)
	{
		NetworkStream stream = client.GetStream();
		StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
		StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false));
		writer.NewLine = "\r\n";
		writer.AutoFlush = true;
		try
		{
			string login = reader.ReadLine();
			if (login == null)
				return;
			Console.WriteLine("CHAT #" + n + " login " + login);
			lock (clients)
			{
				writer.WriteLine(LoginSuccess);
				clients.Add(writer);
			}
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				if (line.Length == 0)
					continue;
				Console.WriteLine("CHAT #" + n + " " + line);
				line = Stamp(line, login);
				lock (clients)
				{
					foreach (StreamWriter w in clients.ToArray())
					{
						try { w.WriteLine(line); }
						catch (Exception) { clients.Remove(w); }
					}
				}
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("CHAT #" + n + " " + e.Message);
		}
		finally
		{
			lock (clients)
				clients.Remove(writer);
			client.Close();
			Console.WriteLine("CHAT #" + n + " closed");
		}
	}
}
