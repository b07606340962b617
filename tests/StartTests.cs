using Xunit;

// The engine stand-in's scene and frame loop are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// J1: the start as the player opens it (LoadingScene, then MainScene through ApplicationFacade and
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
	}
}
