using System.Reflection;
using Xunit;

// The engine stand-in's scene and frame loop are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// The start as the player opens it (LoadingScene, then MainScene through ApplicationFacade and
	// StartupCommand), against the server stand-in.
	public class StartTests
	{
		[Fact]
		public void StartReachesTheHomeScreenWithThePlayersInfo()
		{
			Game.Start();
			HomeProxy home = ApplicationFacade.Instance.RetrieveProxy(HomeProxy.NAME) as HomeProxy;

			Assert.NotNull(ApplicationFacade.Instance.RetrieveMediator(HomePanelMediator.NAME));
			Assert.NotNull(home.loadInfoVO);
			Assert.Equal("Tester", PlayerInfoProxy.GetPlayerInfo().name);
			Assert.Equal(5, PlayerInfoProxy.GetPlayerInfo().level);
			Assert.NotNull(Game.Sent("UserService.loadInfo"));
		}

		[Fact]
		public void AnUpgradeOfferedBeforeTheServersStringsReadsTheClientsOwn()
		{
			Game.Start();
			// As on a fresh install, before any string table: the running game's is put back after.
			FieldInfo table = typeof(DataStr).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
			object kept = table.GetValue(null);
			table.SetValue(null, null);
			try
			{
				GameTrackCommand.optionalUpgraded = false;
				ApplicationFacade.Instance.SendNotification("game_track", new BaseVO { action = "UserService.loadInfo", track = new TrackVO { upgrade = TrackVO.UP_OPTIONAL } });
				Player.Run(2);
				Assert.Equal("A new version of the game is available. Update now?", Game.Label("MainScene/confirmDialogPanel/descLabel"));
				Player.Click("MainScene/confirmDialogPanel/cancelButton");
			}
			finally
			{
				table.SetValue(null, kept);
			}
		}
	}
}
