/*
 * Drives the quest panel end to end through the Game and Player helpers. Each test reaches the
 * home screen, opens the tool bar's quest panel and a map, clicks areas and tool bar buttons, then
 * checks the request lines Game.Sent recorded and the labels the views show. Tests that replace a
 * server answer with Game.Answer drop it with Game.Forget in finally. Every test also returns home
 * there, so the next one starts from the same screen. The level-up test builds its answers from
 * JSON round-trip copies of the player info and restores the original through a notification.
 */
using System.IO;
using JsonFx.Json;
using Xunit;

namespace Tests
{
	// Quests and city events, from the tool bar's Quest button (QuestPanelMediator, QuestingMediator, QuestProxy).
	public class QuestTests
	{
		/// <summary>
		/// The tool bar is rebuilt per screen, so these paths name slots, not fixed actions.
		/// </summary>
		const string Quest = "MainScene/toolBarPanel/train/template(Clone)#2";
		/// <summary>
		/// The same slot does different things by screen: in the questing panel it sends
		/// QuestService.move (or CityEventService.move), while in a city event's area list it opens
		/// the ranking dialog.
		/// </summary>
		const string ThirdButton = "MainScene/toolBarPanel/train/template(Clone)#3";
		/// <summary>
		/// Ends in "#" so an item number can be appended, as in Area + "1" for the first area row.
		/// </summary>
		const string Area = "MainScene/questPanel/areaListView/dragPanel/areaListItemPrefab(Clone)#";

		/// <summary>
		/// Always passes through Home before the Quest button, so the map click happens on a
		/// freshly opened quest panel whatever screen the previous step left.
		/// </summary>
		static void OpenMap(string map)
		{
			Game.Start();
			Game.Home();
			Player.Click(Quest);
			Player.Click("MainScene/questPanel/mapPanel/" + map);
		}

		[Fact]
		public void AMapListsItsAreasAndExploringSpendsTheAnswersEnergy()
		{
			try
			{
				OpenMap("map_1");
				// The spaces around the value keep " id=1 " from matching a line that carries
				// id=1_1 or id=10.
				Assert.Contains(" id=1 ", Game.Sent("QuestService.getAreas"));
				Assert.Equal("Meadow Road", Game.Label(Area + "1/areaName"));
				Player.Click(Area + "1");
				Assert.Contains(" id=1_1 ", Game.Sent("QuestService.enter"));
				// Entering shows 40%, and after the move the label reads 60%, so the second check
				// proves the walk's end rewrote it from the move answer.
				Assert.Equal("40%", Game.Label("MainScene/questingPanel/progress"));
				Player.Click(ThirdButton);
				Assert.Contains(" id=1_1 ", Game.Sent("QuestService.move"));
				Assert.Equal("17/30", Game.Label("MainScene/apBp/apLabel"));
				// At the walk's end the progress follows the answer.
				Assert.Equal("60%", Game.Label("MainScene/questingPanel/progress"));
			}
			finally
			{
				// Runs even when an assertion fails, so no quest panel stays open for the next
				// test.
				Game.Home();
			}
		}

		[Fact]
		public void ALockedMapIsRefusedWithTheTip()
		{
			try
			{
				Game.Start();
				Game.Home();
				Player.Click(Quest);
				// Drops earlier requests, so the Null check below fails only if this click sent
				// getAreas.
				Game.ClearSent();
				Player.Click("MainScene/questPanel/mapPanel/map_2");
				Assert.Equal(DataStr.getString("quest.map.lock"), Game.Label("MainScene/confirmDialogPanel/descLabel"));
				Assert.Null(Game.Sent("QuestService.getAreas"));
				// Dismisses the lock dialog so Home in finally starts from a clean screen.
				Player.Click("MainScene/confirmDialogPanel/okButton");
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void ExploringWithoutEnoughEnergyIsRefused()
		{
			try
			{
				// Old Mill costs 25 energy; the player has 20.
				OpenMap("map_1");
				// The row shows the area's cost as a negative figure; 25 is more than the player's
				// 20.
				Assert.Equal("-25", Game.Label(Area + "2/actionCost"));
				Player.Click(Area + "2");
				Assert.Contains(" id=1_2 ", Game.Sent("QuestService.enter"));
				Assert.Equal("Old Mill", Game.Label("MainScene/questingPanel/questName"));
				// Clears the enter request so the Null check on move sees only what the third
				// button sent.
				Game.ClearSent();
				Player.Click(ThirdButton);
				Assert.Null(Game.Sent("QuestService.move"));
				// Instead of moving, the refusal opens the use-item prompt for item 2.
				Assert.Equal(DataStr.getString("item.name.2"), Game.Label("MainScene/useItemPromptPanel/name"));
				Player.Click("MainScene/useItemPromptPanel/closeObj");
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void AnAnswerWithALevelUpShowsTheLevelUpScreenOnceAndAssignedPointsReachTheServer()
		{
			Game.Start();
			PlayerInfo before = PlayerInfoProxy.GetPlayerInfo();
			// Serializing and reading back makes a separate PlayerInfo, so the edits below leave
			// the proxy's own object untouched.
			PlayerInfo up = JsonReader.Deserialize<PlayerInfo>(JsonWriter.Serialize(before));
			up.level = before.level + 1;
			up.points = 3;
			up.levelup = new LevelUpVO { pointsChange = 3 };
			// Copied from up, then edited to what the server returns after the allocation: no
			// queued level-up, 3 - 1 = 2 points left, and maxAP one higher than before.
			PlayerInfo assigned = JsonReader.Deserialize<PlayerInfo>(JsonWriter.Serialize(up));
			assigned.levelup = null;
			assigned.points = 2;
			assigned.maxAP = before.maxAP + 1;
			// Both answers are set before the walk, so the move and the later save receive them.
			Game.Answer("QuestService.move", "{\"success\": true, \"id\": \"1_1\", \"playerInfo\": " + JsonWriter.Serialize(up) + "}");
			Game.Answer("UserService.allocatePoints", "{\"success\": true, \"playerInfo\": " + JsonWriter.Serialize(assigned) + "}");
			try
			{
				OpenMap("map_1");
				Player.Click(Area + "1");
				Player.Click(ThirdButton);
				// The end of the walk (QuestingMediator.ShowLevelUp) plays the queued level-up, once.
				Assert.Equal(up.level.ToString(), Game.Label("MainScene/levelUpAnimPanel/CurrentLevel"));
				// False means the queued level-up was already consumed, so it will not play a
				// second time.
				Assert.False(PlayerInfoProxy.Instance().LevelUpEventProcess());

				Player.Click("MainScene/levelUpAnimPanel");
				Assert.Equal("3", Game.Label("MainScene/pointDispatchPopUpPanel/points"));
				Player.Click("MainScene/pointDispatchPopUpPanel/PointDispatchRows/rowPrefab(Clone)#1/Plus");
				Player.Click("MainScene/pointDispatchPopUpPanel/SaveButton");
				// One Plus on the first row spends one point on AP and none on BP.
				Assert.Contains(" AP=1 BP=0 ", Game.Sent("UserService.allocatePoints"));
				// The label is built from the allocation answer, curAP over the raised maxAP.
				Assert.Equal(assigned.curAP + "/" + assigned.maxAP, Game.Label("MainScene/apBp/apLabel"));
			}
			finally
			{
				Game.Forget("QuestService.move");
				Game.Forget("UserService.allocatePoints");
				// Puts the player's original info back so later tests do not see the raised level
				// and points.
				ApplicationFacade.Instance.SendNotification("userInfoUpdate", before);
				Game.Home();
			}
		}

		[Fact]
		public void ACityEventListsItsAreasAndItsAllianceRankListAndExploresTheAreaPicked()
		{
			try
			{
				OpenMap("map_3");
				// A city event map asks CityEventService, not QuestService, for its areas, keyed
				// by eventId.
				Assert.Contains(" eventId=3 ", Game.Sent("CityEventService.getAreas"));
				// The proxy's area list is flagged as a city event, which decides which requests
				// the later clicks send.
				Assert.Equal(QuestType.cityEvent, (ApplicationFacade.Instance.RetrieveProxy(QuestProxy.NAME) as QuestProxy).areaListVO.type);
				Assert.Equal("Harvest Fair", Game.Label("MainScene/questPanel/cityEventDetails/Name"));
				Assert.Equal("Pumpkin Patch", Game.Label(Area + "1/cityEventAreaItem/Name"));

				// The Ranking button; an alliance event (type 1) asks for both lists and shows the alliances'.
				Player.Click(ThirdButton);
				Assert.Contains(" eventId=3 ", Game.Sent("CityEventService.getRankList"));
				Assert.Contains(" eventId=3 ", Game.Sent("CityEventService.getAllianceRankList"));
				Assert.Equal("Iron Oaks", Game.Label("MainScene/questPanel/rankingDialog/go_list/itemPrefab(Clone)#1/l_name"));
				// The dialog is closed through its own handler instead of a path click.
				Player.Find("MainScene/questPanel/rankingDialog").GetComponent<CityEventRankingDialog>().onCloseClick();

				// The Rewards button lists the rank rewards, each with its ranks.
				Player.Click("MainScene/toolBarPanel/train/template(Clone)#4");
				Assert.Contains(" eventId=3 ", Game.Sent("CityEventService.getRankRewards"));
				string rewards = "MainScene/questPanel/cityEventDetails/CityEventRewardDialogPrefab(Clone)";
				// The second reward row's tip is the rank range string formatted with 4 and 10.
				Assert.Equal(DataStr.getString("Arena.rankReq", 4, 10), Game.Label(rewards + "/dragPanel/itemPrefab(Clone)#2/lb_rankTip"));
				Player.Find(rewards).GetComponent<CityEventRewardDialog>().onCloseClick();

				// The Orchard is entered and explored as picked.
				Player.Click(Area + "2");
				// Entering picks the clicked row's area: event 3, second area.
				Assert.Contains(" id=3_2 ", Game.Sent("CityEventService.enter"));
				Assert.Equal("Orchard", Game.Label("MainScene/questingPanel/questName"));
				Player.Click(ThirdButton);
				Assert.Contains(" id=3_2 ", Game.Sent("CityEventService.move"));
			}
			finally
			{
				Game.Home();
			}
		}

		// The city event's marker is reused for an ordinary map once the event has left the list.
		[Fact]
		public void AMarkerThatShowedACityEventKeepsTheMapThatFollows()
		{
			// The stub's maps file is read once so both answers below are edits of the same data.
			string maps = File.ReadAllText(Path.Combine(Game.Repo, "stubs/GameServer/data/QuestService.getMaps.json"));
			Game.Start();
			// Shortens the event's hide countdown from 86400 to 60 so it can run out within the
			// test.
			Game.Answer("QuestService.getMaps", maps.Replace("\"hideCountdown\": 86400", "\"hideCountdown\": 60"));
			try
			{
				Game.Home();
				Player.Click(Quest);
				// The event's marker carries a countdown child while the event is listed.
				Assert.NotNull(Player.Find("MainScene/questPanel/mapPanel/map_3/countdown"));
				Game.Home();
				// The second answer turns map 3 into an ordinary map 4, so the event has left the
				// list and its marker is reused.
				Game.Answer("QuestService.getMaps", maps.Replace("\"id\": \"3\", \"mapType\": \"cityEvent\"", "\"id\": \"4\", \"mapType\": \"normal\""));
				Player.Click(Quest);
				// Runs the game on by 70, more than the countdown of 60, so a countdown left on
				// the reused marker would show up in the checks below.
				Player.Run(70);
				Assert.NotNull(Player.Find("MainScene/questPanel/mapPanel/map_4"));
				// The ordinary map must not have inherited the event's countdown.
				Assert.Null(Player.Find("MainScene/questPanel/mapPanel/map_4/countdown"));
			}
			finally
			{
				Game.Forget("QuestService.getMaps");
				Game.Home();
			}
		}

		[Fact]
		public void AnEndedCityEventsResultSwitchesToItsRanksAndCloses()
		{
			const string Result = "MainScene/questPanel/resultDialog";
			Game.Start();
			// With the event ended, opening its map shows the result dialog and requests its rank.
			Game.Answer("QuestService.getMaps", File.ReadAllText(Path.Combine(Game.Repo, "stubs/GameServer/variants/cityevent-ended/QuestService.getMaps.json")));
			try
			{
				OpenMap("map_3");
				Assert.Contains(" eventId=3 ", Game.Sent("CityEventService.getRank"));
				// The solo rank tab loads the ranking list into the dialog's drag panel.
				Player.Click(Result + "/soloRankBtn");
				Assert.Equal("Isolde", Game.Label(Result + "/dragPanel/cityEventRankingDialogPrefab(Clone)/go_list/itemPrefab(Clone)#2/l_name"));
				Player.Click(Result + "/closeBtn");
				// Closing removes the dialog from the scene, not just hides its content.
				Assert.Null(Player.Find(Result));
			}
			finally
			{
				Game.Forget("QuestService.getMaps");
				Game.Home();
			}
		}

		// A solo event's result has no alliance rewards: their tab, tapped first, leaves the solo rewards' checked.
		[Fact]
		public void AnEndedSoloEventsResultKeepsItsRewardsTabWhenTheAlliancesIsTapped()
		{
			// Ends in "/" so child names are appended directly.
			const string Result = "MainScene/questPanel/resultDialog/";
			Game.Start();
			Game.Answer("QuestService.getMaps", File.ReadAllText(Path.Combine(Game.Repo, "stubs/GameServer/variants/cityevent-ended/QuestService.getMaps.json")));
			// Type 0 is not the alliance type 1 used above, and only solo rewards are listed.
			Game.Answer("CityEventService.getRank", "{\"success\": true, \"extraCityDetails\": {\"name\": \"Harvest Fair\", \"rank\": 7, \"type\": 0},"
				+ " \"rankList\": {\"scoreId\": 1, \"top\": [], \"self\": {\"uid\": 10001, \"name\": \"Tester\", \"rank\": 7, \"points\": 150}},"
				+ " \"cityEventRewards\": [{\"highRank\": 10, \"lowRank\": 1, \"extra\": [{\"type\": 1, \"subtype\": 1, \"count\": 5}]}]}");
			try
			{
				OpenMap("map_3");
				// The alliance tab is tapped before any other, so the checks below show what the
				// dialog does with a tab that has no rewards.
				Player.Click(Result + "allianceRewardbtn");
				Assert.True(Player.Find(Result + "soloRewardBtn").GetComponent<UICheckbox>().isChecked);
				Assert.False(Player.Find(Result + "allianceRewardbtn").GetComponent<UICheckbox>().isChecked);
			}
			finally
			{
				Game.Forget("QuestService.getMaps");
				Game.Forget("CityEventService.getRank");
				Game.Home();
			}
		}
	}
}
