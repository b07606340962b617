using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace Tests
{
	// The game as the player starts it (stubs/Player), once per test run, against the server stand-in on free ports.
	// The stand-in looks in a folder of this run's own answers before its sample data (Answer/Forget), and each
	// request it logs is kept (Sent), so a test sees what the client sent.
	public static class Game
	{
		static Process server;
		static string answers;
		static readonly List<string> sent = new List<string>();

		public static string Repo
		{
			get { return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../..")); }
		}

		public static void Start()
		{
			if (server != null)
				return;
			string tmp = Path.Combine(Path.GetTempPath(), "soltania-test-" + Guid.NewGuid().ToString("N"));
			answers = Path.Combine(tmp, "answers");
			Directory.CreateDirectory(answers);
			int port = FreePort(), chatPort = FreePort();
			Environment.SetEnvironmentVariable("SOLTANIA_SERVER", "http://127.0.0.1:" + port + "/public/");
			Environment.SetEnvironmentVariable("PUSH_SERVER_URL", "http://127.0.0.1:" + port + "/push");
			Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(tmp, "prefs.txt"));
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA", Path.Combine(tmp, "data"));
			Environment.SetEnvironmentVariable("UNITY_RESOURCES", Path.Combine(Repo, "001_SOLTANIA/Resources"));
			// The stand-in ends with this test process, however that ends.
			ProcessStartInfo psi = new ProcessStartInfo("bash", "-c \"mono '" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer.exe")
				+ "' & s=$!; trap 'kill $s' EXIT; while kill -0 " + Process.GetCurrentProcess().Id + " 2>/dev/null; do sleep 1; done\"");
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.EnvironmentVariables["GAMESERVER_PORT"] = port.ToString();
			psi.EnvironmentVariables["GAMESERVER_CHAT_PORT"] = chatPort.ToString();
			psi.EnvironmentVariables["GAMESERVER_DATA"] = answers + ":" + Path.Combine(Repo, "stubs/GameServer/data");
			ManualResetEvent up = new ManualResetEvent(false);
			server = new Process { StartInfo = psi };
			server.OutputDataReceived += (s, e) => { if (e.Data != null) lock (sent) sent.Add(e.Data); up.Set(); };
			server.Start();
			server.BeginOutputReadLine();
			up.WaitOne(30000);
			AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { server.Kill(); } catch (Exception) {} };
			Player.Start();
		}

		static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		// Back to the home screen, as the tool bar's home button does (sideBarClick module_home).
		public static void Home()
		{
			ApplicationFacade.Instance.SendNotification(ApplicationFacade.SIDE_BAR_CLICK, ApplicationFacade.MODULE_HOME);
			Player.Settle();
		}

		// The text of the label at that path on the screen.
		public static string Label(string path)
		{
			return Player.Find(path).GetComponent<UILabel>().text;
		}

		// From now on the stand-in answers the action with this JSON instead of its sample.
		public static void Answer(string action, string json)
		{
			File.WriteAllText(Path.Combine(answers, action + ".json"), json);
		}

		public static void Forget(string action)
		{
			File.Delete(Path.Combine(answers, action + ".json"));
		}

		// The stand-in's log line of the last request with that action ("POST /path action=A field=value ..."), or null.
		public static string Sent(string action)
		{
			Thread.Sleep(50);
			lock (sent)
				return sent.FindLast(l => l.Contains(" action=" + action + " ") || l.EndsWith(" action=" + action));
		}

		public static void ClearSent()
		{
			Thread.Sleep(50);
			lock (sent)
				sent.Clear();
		}
	}
}
