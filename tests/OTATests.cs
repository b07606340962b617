using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Resources downloaded at the start (OTA): the GDS answer's resource versions list the initial bundles that
	// Unity's cache does not hold at that version, the download screen fetches them from the stand-in's CDN, and
	// the next start lists nothing.
	public class OTATests
	{
		// The GDS answer (GameService.upgrade) of the sample with this resource version list.
		static string Upgrade(params string[] ota)
		{
			string data = Path.Combine(Game.Repo, "stubs/GameServer/data/");
			string gds = File.ReadAllText(data + "include/gds.json").Replace("\"{{@ota}}\"", "[" + string.Join(",", ota) + "]");
			return File.ReadAllText(data + "GameService.upgrade.json").Replace("\"{{@gds}}\"", gds);
		}

		static string Res(string id, string type, int version, int isInitial)
		{
			return "{\"id\": \"" + id + "\", \"type\": \"" + type + "\", \"version\": " + version + ", \"isInitial\": " + isInitial + "}";
		}

		// The game restarts (LoadingScene again), signs in and checks its resources with the answer given.
		static void Restart(string upgrade)
		{
			Game.Answer("GameService.upgrade", upgrade);
			Game.ClearSent();
			ApplicationFacade.Instance.SendNotification("restart_game");
			Player.Settle();
			Assert.Equal("module_home", (ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy).PeekModule());
		}

		static OTADownloadingView Screen()
		{
			return ApplicationFacade.Instance.RetrieveMediator(OTADownloadingMediator.NAME).ViewComponent as OTADownloadingView;
		}

		static bool Stored(string url, int version)
		{
			return Caching.IsVersionCached(url, version);
		}

		[Fact]
		public void ANewerVersionIsDownloadedAtTheStartAndTheNextStartDownloadsNothing()
		{
			Game.Start();
			Game.Home();
			try
			{
				Restart(Upgrade(Res("1002", "0", 7, 1)));
				Assert.Contains(" otaStart=1 ", Game.Sent("BIService.loadingComplete"));
				Assert.Equal(DataStr.getString("common.ota.downloading") + " 2 / 2", Screen().msgShow.text);
				Assert.Equal(1f, Screen().progress.sliderValue);
				Assert.True(Stored(OTA_UITexture.GetCardResURL("1002", Card.CardSizeT.SIZE_126_126), 7));
				Assert.True(Stored(OTA_UITexture.GetCardResURL("1002", Card.CardSizeT.SIZE_195_293), 7));
				Assert.NotNull(Game.Sent("BIService.otaComplete"));

				Restart(Upgrade(Res("1002", "0", 7, 1)));
				Assert.Contains(" otaStart=0 ", Game.Sent("BIService.loadingComplete"));
				Assert.Null(Game.Sent("BIService.otaComplete"));
			}
			finally
			{
				Game.Forget("GameService.upgrade");
			}
		}

		[Fact]
		public void TheListHoldsEachInitialResourceOnceAndOnlyVersionsNotStored()
		{
			Game.Start();
			Game.Home();
			try
			{
				// Card 1001's picture serves card 1008 too; card 1003 and misc event_2 are not initial, quest 2 has no version.
				Restart(Upgrade(Res("1001", "0", 11, 1), Res("1003", "0", 11, 0), Res("1", "1", 11, 1), Res("1", "2", 11, 1),
					Res("event_1", "4", 11, 1), Res("event_2", "4", 11, 0)));
				Assert.Equal(DataStr.getString("common.ota.downloading") + " 5 / 5", Screen().msgShow.text);
				Assert.True(Stored(OTA_UITexture.GetCardResURL("1001", Card.CardSizeT.SIZE_195_293), 11));
				Assert.True(Stored(OTA_UITexture.GetBossResURL("1"), 11));
				Assert.True(Stored(OTA_UITexture.GetQuestResURL("1"), 11));
				Assert.True(Stored(OTA_UITexture.GetMiscResURL("event_1"), 11));
				Assert.False(Stored(OTA_UITexture.GetCardResURL("1003", Card.CardSizeT.SIZE_126_126), 11));

				// Only the resource whose version differs from the stored one is downloaded again.
				Restart(Upgrade(Res("1001", "0", 11, 1), Res("1", "1", 11, 1), Res("1", "2", 11, 1), Res("event_1", "4", 12, 1)));
				Assert.Equal(DataStr.getString("common.ota.downloading") + " 1 / 1", Screen().msgShow.text);
				Assert.True(Stored(OTA_UITexture.GetMiscResURL("event_1"), 12));
			}
			finally
			{
				Game.Forget("GameService.upgrade");
			}
		}

		[Fact]
		public void AFileMissingOnTheCdnIsCountedAndNotStored()
		{
			Game.Start();
			Game.Home();
			try
			{
				// The stand-in's CDN has no pictures of card 1007: the screen counts them as done and the start goes on.
				Restart(Upgrade(Res("1001", "0", 21, 1), Res("1007", "0", 21, 1)));
				Assert.Equal(DataStr.getString("common.ota.downloading") + " 4 / 4", Screen().msgShow.text);
				Assert.True(Stored(OTA_UITexture.GetCardResURL("1001", Card.CardSizeT.SIZE_126_126), 21));
				Assert.False(Stored(OTA_UITexture.GetCardResURL("1007", Card.CardSizeT.SIZE_126_126), 21));
				Assert.NotNull(Game.Sent("BIService.otaComplete"));
			}
			finally
			{
				Game.Forget("GameService.upgrade");
			}
		}
	}
}
