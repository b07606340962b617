using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in's scene and frame loop are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// J1: the start as the player opens it (LoadingScene, then MainScene through ApplicationFacade and
	// StartupCommand), against the server stand-in.
	public class StartTests : IDisposable
	{
		readonly Process server;

		public StartTests()
		{
			string bin = AppDomain.CurrentDomain.BaseDirectory;
			string repo = Path.GetFullPath(Path.Combine(bin, "../../../.."));
			string tmp = Path.Combine(Path.GetTempPath(), "soltania-start-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("SOLTANIA_SERVER", "http://127.0.0.1:18742/public/");
			Environment.SetEnvironmentVariable("PUSH_SERVER_URL", "http://127.0.0.1:18742/push");
			Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(tmp, "prefs.txt"));
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA", tmp);
			Environment.SetEnvironmentVariable("UNITY_RESOURCES", Path.Combine(repo, "001_SOLTANIA/Resources"));
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, "GameServer.exe") + "\"");
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.EnvironmentVariables["GAMESERVER_PORT"] = "18742";
			psi.EnvironmentVariables["GAMESERVER_CHAT_PORT"] = "18743";
			psi.EnvironmentVariables["GAMESERVER_DATA"] = Path.Combine(repo, "stubs/GameServer/data");
			server = Process.Start(psi);
			server.StandardOutput.ReadLine();
		}

		public void Dispose()
		{
			server.Kill();
		}

		[Fact]
		public void StartReachesTheHomeScreenWithThePlayersInfo()
		{
			Application.RegisterScene("LoadingScene", typeof(LoadingScene));
			Application.RegisterScene("MainScene", typeof(MainContainer));
			Application.LoadLevel("LoadingScene");
			HomeProxy home = null;
			DateTime limit = DateTime.Now.AddSeconds(60);
			while ((home == null || home.loadInfoVO == null) && DateTime.Now < limit)
			{
				PlayerLoop.RunFrame(1f / 30f);
				Thread.Sleep(2);
				home = ApplicationFacade.Instance.RetrieveProxy(HomeProxy.NAME) as HomeProxy;
			}

			Assert.NotNull(ApplicationFacade.Instance.RetrieveMediator(HomePanelMediator.NAME));
			Assert.NotNull(home.loadInfoVO);
			Assert.Equal("Tester", PlayerInfoProxy.GetPlayerInfo().name);
			Assert.Equal(5, PlayerInfoProxy.GetPlayerInfo().level);
		}
	}
}
