/*
 * These tests reach boss fights through the quest screens by toolbar clicks, let the fight play
 * with Player.Run and Settle, and check the requests sent and the result rows shown. Canned
 * answers are either files from the bossfight variants folder or default answers edited in place.
 * Each test forgets what it set and goes home in finally, so tests don't depend on one another.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
	// Boss fights, from the quest map's boss button (BossListPanelMediator, BossProxy, VersusAnimMediator,
	// BossFightingPanelMediator and its fight, PvEResultMediator).
	public class BossTests
	{
		/// <summary>
		/// Toolbar buttons change with the screen. In these tests #2 opens the quests and then the
		/// boss list, and starts the fight on the versus screen. #3 opens a city event's boss list
		/// and #1 goes back.
		/// </summary>
		const string Bar = "MainScene/toolBarPanel/train/template(Clone)#";
		const string Row = "MainScene/bossListPanel/dragPanel/bossListItemPrefab(Clone)#";
		const string Result = "MainScene/pvEResultPanel/resultItemRoot/resultItemPrefab(Clone)#";

		static string Variant(string file)
		{
			return File.ReadAllText(Path.Combine(Game.Repo, "stubs/GameServer/variants/bossfight", file));
		}

		// From home to the boss list.
		static void OpenBossList()
		{
			Game.Start();
			Game.Home();
			Player.Click(Bar + "2");
			Player.Click(Bar + "2");
		}

		[Fact]
		public void TheBossListsBossesAndAFightPlaysTheAnswerToItsResultAfterSubmittingPoints()
		{
			try
			{
				OpenBossList();
				Assert.Equal("Frost Giant", Game.Label(Row + "2/bossName"));
				Assert.Equal("00:30:00", Game.Label(Row + "2/downCount"));
				// The second boss's versus screen, and on into the fight.
				Player.Click(Row + "2/btn_battle");
				// battleId=502 is the second boss row, and it is sent to both the versus and the
				// battle requests.
				Assert.Contains(" battleId=502 ", Game.Sent("VSService.getVSInfo"));
				Assert.Equal("Frost Giant", Game.Label("MainScene/versusAnimPanel/RightName"));
				Player.Click(Bar + "2");
				Assert.Contains(" battleId=502 ", Game.Sent("PVEService.battle"));
				// Running on and then settling lets the fight's rounds finish before the fight
				// panel and the result are read.
				Player.Run(8f);
				Player.Settle();
				BossFightingPanelView fight = MainContainer._instance.bossFightingPanel;
				Assert.Equal("2600", fight.boss.lb_bossHP.text);
				Assert.Equal("700", fight.host.armies[0].lb_hp.text);
				// No taps were made during the fight, so the points submitted carry count=0 and
				// totalClick=0, and the result's description is built with 0 and 0.
				Assert.Contains(" battleId=502 count=0 totalClick=0 ", Game.Sent("PVEService.submitPoints"));
				Assert.Equal(DataStr.getString("pve.result.victory"), Game.Label(Result + "1/TitleLabel"));
				Assert.Equal("60", Game.Label(Result + "1/CountLabel"));
				Assert.Equal("350", Game.Label(Result + "2/CountLabel"));
				Assert.Equal(DataStr.getString("newcombat.result.desc", 0, 0), Game.Label(Result + "4/DescLabel"));
				Player.Click(Bar + "1");
				Assert.Equal("Cinder Wyrm", Game.Label(Row + "1/bossName"));
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void AQuestMapBossFightShowsItsResultBeforeTheMapComesBack()
		{
			try
			{
				Game.Start();
				Game.Home();
				Player.Click(Bar + "2");
				Player.Click("MainScene/questPanel/mapPanel/map_1");
				// The map's boss quest (QuestPanelMediator marks its areas to be fetched again) and its fight.
				Player.Click("MainScene/questPanel/areaListView/dragPanel/areaListItemPrefab(Clone)#3");
				Player.Click(Bar + "2");
				Player.Run(8f);
				Player.Settle();
				Assert.Equal(DataStr.getString("pve.result.victory"), Game.Label(Result + "1/TitleLabel"));
				Game.ClearSent();
				Player.Click(Bar + "1");
				// After the map's boss fight, leaving the result fetches area 1 again.
				Assert.Contains(" id=1 ", Game.Sent("QuestService.getAreas"));
				Assert.Equal("Meadow Road", Game.Label("MainScene/questPanel/areaListView/dragPanel/areaListItemPrefab(Clone)#1/areaName"));
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void ASkippedLostFightWithoutTheTapGameGoesToItsResultWithoutSubmittingPoints()
		{
			// Twenty light blows first, so the fight is still on when the player skips it.
			string blow = "{\"attackTeam\": \"boss\", \"attackSquad\": \"0\", \"defendTeam\": \"self\", \"defendSquad\": \"0\", \"hurtHP\": 10}, ";
			Game.Start();
			// The default battle answer gets the extra rounds first, the boss as winner and
			// showClick false, so no tap game follows and no points are submitted.
			Game.Answer("PVEService.battle", File.ReadAllText(Path.Combine(Game.Repo, "stubs/GameServer/data/PVEService.battle.json"))
				.Replace("\"rounds\": [", "\"rounds\": [" + string.Concat(Enumerable.Repeat(blow, 20)))
				.Replace("\"winner\": \"self\"", "\"winner\": \"boss\"").Replace("\"showClick\": true", "\"showClick\": false"));
			try
			{
				Game.ClearSent();
				OpenBossList();
				Player.Click(Row + "1/btn_battle");
				// The versus screen's battle button, without waiting for the game to settle: the skip comes while the fight is on.
				UnityEngine.GameObject battle = Player.Find(Bar + "2");
				// Press, release and click sent by hand imitate a tap without the settling that
				// Player.Click is used for elsewhere.
				battle.SendMessage("OnPress", true, UnityEngine.SendMessageOptions.DontRequireReceiver);
				battle.SendMessage("OnPress", false, UnityEngine.SendMessageOptions.DontRequireReceiver);
				battle.SendMessage("OnClick", UnityEngine.SendMessageOptions.DontRequireReceiver);
				// Polls in steps of 0.1 for the skip button, at most 100 times, so the skip lands
				// while the fight is still running.
				for (int i = 0; i < 100 && Player.Find("MainScene/bossFightingPanel/btnSkip") == null; i++)
					Player.Run(0.1f);
				Assert.True(Player.Click("MainScene/bossFightingPanel/btnSkip"));
				Assert.Contains(" type=Skip_fighting_PVE ", Game.Sent("BIService.custom"));
				// The skip applies the rounds left at once.
				Assert.Equal("500", MainContainer._instance.bossFightingPanel.host.armies[0].lb_hp.text);
				Assert.Equal(DataStr.getString("pve.result.defeated"), Game.Label(Result + "1/TitleLabel"));
				Assert.Null(Game.Sent("PVEService.submitPoints"));
			}
			finally
			{
				Game.Forget("PVEService.battle");
				Game.Home();
			}
		}

		// A boss list reply without its list (BossListVO leaves it null) has no bosses, as an empty one: back to the quest maps.
		[Fact]
		public void ABossListReplyWithoutItsListLeadsBackToTheQuestMaps()
		{
			Game.Start();
			// A successful answer with no list field at all.
			Game.Answer("PVEService.getBossList", "{\"success\": true}");
			try
			{
				OpenBossList();
				Assert.Null(Player.Find("MainScene/bossListPanel"));
				Assert.NotNull(Player.Find("MainScene/questPanel/mapPanel"));
			}
			finally
			{
				Game.Forget("PVEService.getBossList");
				Game.Home();
			}
		}

		[Fact]
		public void ACityEventWhoseTimeIsUpShowsTheTimeOutAlert()
		{
			Game.Start();
			Game.Answer("CityEventService.getAreas", Variant("CityEventService.getAreas.json"));
			Game.Answer("CityEventService.getBossList", Variant("CityEventService.getBossList.json"));
			try
			{
				Game.Home();
				Player.Click(Bar + "2");
				// map_3 with the canned areas answer is a city event, and #3 asks for its boss
				// list with eventId=3. The canned answer then leads to the time-out alert.
				Player.Click("MainScene/questPanel/mapPanel/map_3");
				Player.Click(Bar + "3");
				Assert.Contains(" eventId=3 ", Game.Sent("CityEventService.getBossList"));
				Assert.Equal(DataStr.getString("common.cityevent.timeout"), Game.Label("MainScene/confirmDialogPanel/descLabel"));
				Player.Click("MainScene/confirmDialogPanel/okButton");
			}
			finally
			{
				Game.Forget("CityEventService.getAreas");
				Game.Forget("CityEventService.getBossList");
				Game.Home();
			}
		}
	}
}
