// Stand-in for the game's server (not rebuilt): answers each action with the JSON file <data>/<action>.json
// (placeholders {{SERVER}}, {{CHAT_PORT}}, {{NOW}}, {{field}} = the request's field and "{{@name}}" = <data>/include/name.json filled in, also inside one;
// a name may hold a field, "{{@areas/{{id}}}}"; inside an include, its own name is the one of the folders behind; an object's "..." takes the included object's other properties), or, once an action A has been asked, with <data>/after/A/<action>.json filled from
// A's last request (the latest A that has one), so an answer can stand on what the player did before; so does an include,
// <data>/after/A/include/name.json standing before include/name.json, each A's over the one before it;
// serves CDN files from <data>/cdn/, answers JSON-RPC push pings on /push and relays chat lines (ChatRelay).
// Settings: GAMESERVER_PORT (8642), GAMESERVER_CHAT_PORT (8643), GAMESERVER_DATA (stubs/GameServer/data; several
// folders joined by ':' are looked through in order, so a folder of other answers can stand before the sample).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class Program
{
	static readonly Regex ActionPath = new Regex(@"(^|/)(gateway\.php|api/[^/]+/[^/]+\.php)$");
	static readonly Regex ActionName = new Regex(@"^[A-Za-z0-9_.]+$");
	static readonly Regex Include = new Regex("\"\\{\\{@([^\"{}]+)\\}\\}\"");
	static readonly Regex IncludeByAbsentField = new Regex("\"\\{\\{@[^\"]*\\{\\{[^\"]*\\}\\}\\}\\}\"");

	static string[] dataDirs;
	static Dictionary<string, string> vars = new Dictionary<string, string>();
	// This run's last request of each action, the latest first.
	static readonly List<KeyValuePair<string, Dictionary<string, string>>> asked = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void Main()
	{
		int port = EnvInt("GAMESERVER_PORT", 8642);
		int chatPort = EnvInt("GAMESERVER_CHAT_PORT", 8643);
		dataDirs = FindDataDirs();
		vars["SERVER"] = "http://127.0.0.1:" + port + "/";
		vars["CHAT_PORT"] = chatPort.ToString();

		new ChatRelay(chatPort).Start();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Console.WriteLine("GameServer: http://127.0.0.1:" + port + "/ chat 127.0.0.1:" + chatPort + " data " + string.Join(":", dataDirs));
		while (true)
		{
			HttpListenerContext ctx = listener.GetContext();
			ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
		}
	}

	static int EnvInt(string name, int def)
	{
		int v;
		return int.TryParse(Environment.GetEnvironmentVariable(name), out v) ? v : def;
	}

	static string[] FindDataDirs()
	{
		string env = Environment.GetEnvironmentVariable("GAMESERVER_DATA");
		if (!string.IsNullOrEmpty(env))
			return Array.ConvertAll(env.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries), Path.GetFullPath);
		string exeDir = AppDomain.CurrentDomain.BaseDirectory;
		string[] tries = {
			Path.Combine(exeDir, "../../../data"),
			Path.Combine(exeDir, "data"),
			"stubs/GameServer/data",
			"data"
		};
		foreach (string t in tries)
		{
			if (Directory.Exists(t))
				return new[] { Path.GetFullPath(t) };
		}
		return new[] { Path.GetFullPath(tries[0]) };
	}

	// The first data folder's file at that relative path, or null.
	static string Locate(string relative)
	{
		foreach (string dir in dataDirs)
		{
			string file = Locate(dir, relative);
			if (file != null)
				return file;
		}
		return null;
	}

	static string Locate(string dir, string relative)
	{
		string file = Path.GetFullPath(Path.Combine(dir, relative));
		return file.StartsWith(dir) && File.Exists(file) ? file : null;
	}

	static void Handle(HttpListenerContext ctx)
	{
		HttpListenerRequest req = ctx.Request;
		string path = req.Url.AbsolutePath;
		try
		{
			string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
			if (req.HttpMethod == "POST" && path.TrimEnd('/').EndsWith("/push") && body.Contains("\"jsonrpc\""))
			{
				Console.WriteLine("PUSH " + OneLine(body));
				JToken id = JObject.Parse(body)["id"];
				Reply(ctx, 200, "application/json", "{\"jsonrpc\":\"2.0\",\"id\":" + (id == null ? "null" : id.ToString(Formatting.None)) + ",\"result\":{}}");
			}
			else if (ActionPath.IsMatch(path))
			{
				Dictionary<string, string> fields = ParseForm(req.Url.Query.TrimStart('?'));
				foreach (KeyValuePair<string, string> kv in ParseForm(body))
					fields[kv.Key] = kv.Value;
				string action;
				fields.TryGetValue("action", out action);
				action = action ?? "";
				Console.WriteLine((req.HttpMethod + " " + path + " action=" + action + " " + LogFields(fields)).TrimEnd());
				Reply(ctx, 200, "application/json", Answer(action, fields));
			}
			else
			{
				string file = req.HttpMethod == "GET" ? Locate(Path.Combine("cdn", Uri.UnescapeDataString(path).TrimStart('/'))) : null;
				bool found = file != null;
				Console.WriteLine(req.HttpMethod + " " + path + (found ? " cdn" : " 404"));
				if (found)
					Reply(ctx, 200, "application/octet-stream", File.ReadAllBytes(file));
				else
					Reply(ctx, 404, "text/plain", "not found: " + path);
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("ERROR " + path + ": " + OneLine(e.Message));
			try { Reply(ctx, 500, "text/plain", e.Message); } catch (Exception) {}
		}
	}

	// The file's JSON with the placeholders filled in and "action" added if the file leaves it out;
	// the error shape the client parses (code 15, no such action) if there is no file.
	static string Answer(string action, Dictionary<string, string> fields)
	{
		string file = null;
		Dictionary<string, string> with = fields;
		lock (asked)
		{
			foreach (string dir in ActionName.IsMatch(action) ? dataDirs : new string[0])
			{
				foreach (KeyValuePair<string, Dictionary<string, string>> before in asked)
				{
					file = Locate(dir, Path.Combine("after", before.Key, action + ".json"));
					if (file != null)
					{
						with = new Dictionary<string, string>(fields);
						foreach (KeyValuePair<string, string> kv in before.Value)
							with[kv.Key] = kv.Value;
						break;
					}
				}
				file = file ?? Locate(dir, action + ".json");
				if (file != null)
					break;
			}
			asked.RemoveAll(kv => kv.Key == action);
			asked.Insert(0, new KeyValuePair<string, Dictionary<string, string>>(action, fields));
		}
		if (file == null)
		{
			JObject err = new JObject();
			err["action"] = action;
			err["success"] = false;
			err["code"] = 15;
			err["message"] = "No such action: " + action;
			return err.ToString(Formatting.None);
		}
		string text = Fill(File.ReadAllText(file, Encoding.UTF8), with);
		JsonTextReader reader = new JsonTextReader(new StringReader(text));
		reader.DateParseHandling = DateParseHandling.None;
		reader.FloatParseHandling = FloatParseHandling.Decimal;
		JToken json = JToken.ReadFrom(reader);
		Spread(json);
		JObject obj = json as JObject;
		if (obj != null && obj["action"] == null)
			obj.AddFirst(new JProperty("action", action));
		return json.ToString(Formatting.None);
	}

	// An object's "..." property, an included object, lends it the properties it doesn't set itself
	// ({"...": "{{@cards/{{gid}}}}", "level": 8}: the card picked, at the level the server gives); lending null, the
	// object is null (an include named by a field the request doesn't carry).
	static void Spread(JToken token)
	{
		foreach (JToken child in new List<JToken>(token.Children()))
			Spread(child);
		JObject obj = token as JObject;
		if (obj == null || obj["..."] == null)
			return;
		JObject lent = obj["..."] as JObject;
		if (lent == null)
		{
			if (obj.Parent != null)
				obj.Replace(JValue.CreateNull());
			return;
		}
		obj.Remove("...");
		foreach (JProperty p in lent.Properties())
		{
			if (obj[p.Name] == null)
				obj.Add(p.Name, p.Value);
		}
	}

	// "{{@name}}" as a whole JSON string becomes the JSON in <data>/include/name.json (which may include others), and null
	// when its name holds a field the request doesn't carry; "{{NAME}}" as a whole JSON string becomes a bare number when
	// the value is a number; {{NAME}} inside a string becomes the value's text. A NAME that is not the stand-in's is the
	// request's field. Fields are filled before the includes they name are read.
	static string Fill(string text, Dictionary<string, string> fields)
	{
		Dictionary<string, string> now = new Dictionary<string, string>(fields);
		foreach (KeyValuePair<string, string> kv in vars)
			now[kv.Key] = kv.Value;
		now["NOW"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
		text = FillValues(text, now);
		while (Include.IsMatch(text) || IncludeByAbsentField.IsMatch(text))
		{
			text = IncludeByAbsentField.Replace(text, "null");
			text = Include.Replace(text, m => FillValues(ReadInclude(m.Groups[1].Value), now));
		}
		return text;
	}

	// include/name.json: once an action A has been asked, after/A/include/name.json (filled from A's last request, the
	// latest A first) stands before the data folders' own, so what A saved stays in every answer that includes it.
	static string ReadInclude(string name)
	{
		List<KeyValuePair<string, Dictionary<string, string>>> layers = new List<KeyValuePair<string, Dictionary<string, string>>>();
		lock (asked)
		{
			foreach (KeyValuePair<string, Dictionary<string, string>> before in asked)
				foreach (string dir in dataDirs)
					AddLayer(layers, Locate(dir, Path.Combine("after", before.Key, "include", name + ".json")), before.Value);
		}
		foreach (string dir in dataDirs)
			AddLayer(layers, Locate(dir, Path.Combine("include", name + ".json")), null);
		return ReadInclude(name, layers, 0);
	}

	static void AddLayer(List<KeyValuePair<string, Dictionary<string, string>>> layers, string file, Dictionary<string, string> fields)
	{
		if (file != null)
			layers.Add(new KeyValuePair<string, Dictionary<string, string>>(file, fields));
	}

	// The layer given; inside it, "{{@name}}" (its own name) is the next one, so a variant's file can lend the sample's and
	// an after/A/ one what stood before A, each holding only its differences.
	static string ReadInclude(string name, List<KeyValuePair<string, Dictionary<string, string>>> layers, int i)
	{
		if (i == layers.Count)
			throw new FileNotFoundException("No include: " + name);
		string text = File.ReadAllText(layers[i].Key, Encoding.UTF8), self = "\"{{@" + name + "}}\"";
		if (layers[i].Value != null)
			text = FillValues(text, layers[i].Value);
		return text.Contains(self) ? text.Replace(self, ReadInclude(name, layers, i + 1)) : text;
	}

	static string FillValues(string text, Dictionary<string, string> now)
	{
		foreach (KeyValuePair<string, string> kv in now)
		{
			long n;
			if (long.TryParse(kv.Value, out n))
				text = text.Replace("\"{{" + kv.Key + "}}\"", kv.Value);
			text = text.Replace("{{" + kv.Key + "}}", kv.Value);
		}
		return text;
	}

	static Dictionary<string, string> ParseForm(string s)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		foreach (string pair in s.Split('&'))
		{
			if (pair.Length == 0)
				continue;
			int eq = pair.IndexOf('=');
			string k = eq < 0 ? pair : pair.Substring(0, eq);
			string v = eq < 0 ? "" : pair.Substring(eq + 1);
			d[Unescape(k)] = Unescape(v);
		}
		return d;
	}

	static string Unescape(string s)
	{
		return Uri.UnescapeDataString(s.Replace('+', ' '));
	}

	static string LogFields(Dictionary<string, string> fields)
	{
		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<string, string> kv in fields)
		{
			if (kv.Key != "action")
				sb.Append(kv.Key).Append('=').Append(OneLine(kv.Value)).Append(' ');
		}
		return sb.ToString();
	}

	static string OneLine(string s)
	{
		return s.Replace("\r", "\\r").Replace("\n", "\\n");
	}

	static void Reply(HttpListenerContext ctx, int status, string type, string text)
	{
		Reply(ctx, status, type + "; charset=utf-8", Encoding.UTF8.GetBytes(text));
	}

	static void Reply(HttpListenerContext ctx, int status, string type, byte[] bytes)
	{
		HttpListenerResponse res = ctx.Response;
		res.StatusCode = status;
		res.ContentType = type;
		res.ContentLength64 = bytes.Length;
		res.OutputStream.Write(bytes, 0, bytes.Length);
		res.OutputStream.Close();
	}
}
