/*
 * Each test enters the arena through the toolbar, checks the request fields sent and the labels
 * shown, and goes home in a finally block. Tests that set a canned answer forget it there, so
 * later tests get the default answers. Paths ending in "#" take a 1-based index that picks the nth
 * cloned row or button. The last test calls SmallArenaVO.FixData directly, without the game, to
 * check how reward tiers are marked.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	// PvP from the tool bar's Arena button: the arena lobby, a small arena's rivals, refresh and ranking, the versus
	// screen, the fight and the PvP result, as PVPProxy and VersusProxy carry them to and from the server stand-in.
	public class ArenaTests
	{
		/// <summary>
		/// Buttons on the toolbar, by index. In these tests #6 opens the arena from home, #4 opens
		/// the refresh dialog, #3 the ranking, #2 starts the fight on the versus screen and #1
		/// leaves the result.
		/// </summary>
		const string Bar = "MainScene/toolBarPanel/train/template(Clone)#";
		const string Rival = "MainScene/smallArenaView/go_list/rivalPrefab(Clone)#";
		const string Result = "MainScene/pvpResultView/";

		/// <summary>
		/// A single tap on entrance #1 enters it here, unlike entrance #2 below, which takes one
		/// tap to pick and a second to enter.
		/// </summary>
		static void EnterNoviceRing()
		{
			Game.Home();
			Player.Click(Bar + 6);
			Player.Click("MainScene/arenaLobby/go_list/entrancePrefab(Clone)#1");
		}

		// Versus, then the side bar's Battle; the fight plays its rounds before the result shows.
		static void Battle(int rival)
		{
			Player.Click(Rival + rival + "/btn_battle");
			Player.Click(Bar + 2);
			Player.Run(6);
		}

		[Fact]
		public void ArenaFromTheToolBar()
		{
			try
			{
				Game.Start();
				Game.Home();
				Player.Click(Bar + 6);
				Assert.Equal("Veteran Ring", Game.Label("MainScene/arenaLobby/go_list/entrancePrefab(Clone)#2/lb_name"));
				// The first tap picks a room, the second enters it.
				Player.Click("MainScene/arenaLobby/go_list/entrancePrefab(Clone)#2");
				Player.Click("MainScene/arenaLobby/go_list/entrancePrefab(Clone)#2");
				// childArena=2 is the second entrance tapped, in big arena 1.
				Assert.Contains("bigArena=1 childArena=2", Game.Sent("ArenaService.enterSmallArena"));
				Assert.Equal("Veteran Ring", Game.Label("MainScene/smallArenaView/lb_name"));
				Assert.Equal("Mira", Game.Label(Rival + "1/lb_name"));

				Player.Click(Bar + 4);
				Player.Click("MainScene/smallArenaView/refreshDlgPrefab(Clone)/btn_refresh");
				Assert.Contains("bigArena=1 childArena=2", Game.Sent("ArenaService.refreshSmallArena"));
				Assert.Equal("Tavish", Game.Label(Rival + "2/lb_name"));

				Player.Click(Bar + 3);
				Assert.Contains("bigArena=1 childArena=2", Game.Sent("ArenaService.getRankList"));
				Assert.Equal("Brannoc", Game.Label("MainScene/smallArenaView/rankingPrefab(Clone)/go_list/itemPrefab(Clone)#1/l_name"));

				Player.Click(Rival + "2/btn_battle");
				// Rival row 2 is Tavish after the refresh, so his id, 20004, goes to the versus
				// request and later to the battle request, along with the room.
				Assert.Contains("rival=20004", Game.Sent("VSService.getVSInfo"));
				Assert.Equal("Tavish", Game.Label("MainScene/versusAnimPanel/RightName"));
				Player.Click(Bar + 2);
				Player.Run(6);
				// The fight goes to the rival picked, in the room entered last.
				Assert.Contains("rival=20004 bigArena=1 childArena=2", Game.Sent("ArenaService.battle"));
				Assert.Equal("Victory", Game.Label(Result + "itemRoot/itemPrefab(Clone)#1/lb_title"));
				Assert.Equal("16", Game.Label(Result + "lb_totalMight"));

				// OK shows the special items won before leaving the result.
				ApplicationFacade.Instance.SendNotification(ApplicationFacade.SIDE_BAR_CLICK, "menu_option_pvp_result_ok");
				// The result is read after Run(1) but before Settle, because once the game settles
				// the result has closed and the lobby's rivals show again.
				Player.Run(1);
				Assert.Equal("You got 2 tokens!", Game.Label(Result + "lb_dummyItem"));
				Player.Settle();
				Assert.Null(Player.Find(Result + "itemRoot"));
				Assert.NotNull(Player.Find(Rival + "1"));
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void ARefreshWithMoreOrFewerRivalsShowsJustThose()
		{
			Game.Start();
			// The default answer is read once, so each refresh below is that answer edited in one
			// place.
			string refresh = File.ReadAllText(Path.Combine(Game.Repo, "stubs/GameServer/data/ArenaService.refreshSmallArena.json"));
			try
			{
				EnterNoviceRing();
				// Adding 20001 after 20004 in the rivals list gives three rows, with Mira third.
				Game.Answer("ArenaService.refreshSmallArena", refresh.Replace("\"{{@rivals/20004}}\"", "\"{{@rivals/20004}}\", \"{{@rivals/20001}}\""));
				Player.Click(Bar + 4);
				Player.Click("MainScene/smallArenaView/refreshDlgPrefab(Clone)/btn_refresh");
				Assert.Equal("Mira", Game.Label(Rival + "3/lb_name"));

				// Dropping the 20003 entry leaves one rival, Tavish in row 1 and no row 2.
				Game.Answer("ArenaService.refreshSmallArena", refresh.Replace("\"{{@rivals/20003}}\",", ""));
				Player.Click(Bar + 4);
				Player.Click("MainScene/smallArenaView/refreshDlgPrefab(Clone)/btn_refresh");
				Assert.Equal("Tavish", Game.Label(Rival + "1/lb_name"));
				Assert.Null(Player.Find(Rival + "2"));
			}
			finally
			{
				// Forgetting the canned answer lets later tests get the default refresh answer
				// again.
				Game.Forget("ArenaService.refreshSmallArena");
				Game.Home();
			}
		}

		[Fact]
		public void DefeatShowsItsRowsAndOkLeavesWithoutSpecialItems()
		{
			Game.Start();
			// The rival wins and there are no rounds to play. The three thirdResult entries give
			// two rows, Defeat and Survivors, and a total of 3 shown as total might.
			Game.Answer("ArenaService.battle", "{\"success\": true, \"rivalName\": \"Mira\", \"winner\": \"rival\", \"thirdResult\": ["
				+ "{\"type\": \"basePoint\", \"point\": 2}, {\"type\": \"dominationPoints\", \"point\": 1}, {\"type\": \"totalPoints\", \"point\": 3}],"
				+ " \"battle\": {\"winner\": \"rival\", \"rounds\": []}}");
			try
			{
				EnterNoviceRing();
				Battle(1);
				Assert.Equal("Defeat", Game.Label(Result + "itemRoot/itemPrefab(Clone)#1/lb_title"));
				Assert.Equal("Survivors", Game.Label(Result + "itemRoot/itemPrefab(Clone)#2/lb_title"));
				Assert.Null(Player.Find(Result + "itemRoot/itemPrefab(Clone)#3"));
				Assert.Equal("3", Game.Label(Result + "lb_totalMight"));

				// Toolbar #1 leaves the defeat at once, with no special-items step, and the room's
				// rivals show again.
				Player.Click(Bar + 1);
				Assert.Null(Player.Find(Result + "itemRoot"));
				Assert.NotNull(Player.Find(Rival + "1"));
			}
			finally
			{
				Game.Forget("ArenaService.battle");
				Game.Home();
			}
		}

		[Fact]
		public void BattleWithoutTicketsIsRefused()
		{
			Game.Start();
			try
			{
				EnterNoviceRing();
				// Cleared just before the fight, so the Null check covers only this battle
				// attempt.
				Game.ClearSent();
				// Brannoc costs an arena ticket; the room's answer says the player holds none.
				Battle(2);
				Assert.Equal("Arena Ticket", Game.Label("MainScene/useItemPromptPanel/name"));
				Assert.Null(Game.Sent("ArenaService.battle"));
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void ClosedArenaShowsTheServersErrorAndLeaves()
		{
			Game.Start();
			// A failed enter with an error code shows the server's message, and OK returns to the
			// lobby.
			Game.Answer("ArenaService.enterSmallArena", "{\"success\": false, \"code\": 10301}");
			try
			{
				EnterNoviceRing();
				Assert.Equal("This arena is closed.", Game.Label("MainScene/confirmDialogPanel/descLabel"));
				Player.Click("MainScene/confirmDialogPanel/okButton");
				Assert.Null(Player.Find("MainScene/smallArenaView"));
				Assert.NotNull(Player.Find("MainScene/arenaLobby/go_list/entrancePrefab(Clone)#1"));
			}
			finally
			{
				Game.Forget("ArenaService.enterSmallArena");
				Game.Home();
			}
		}

		// An event's link to the first room listed picks it, as the lobby's first tap does, and enters nothing.
		[Fact]
		public void AnEventLinkToTheFirstRoomPicksItWithoutEntering()
		{
			Game.Start();
			try
			{
				Game.Home();
				Game.ClearSent();
				// The notification name and the "Arena_1" parameter are passed exactly as the game
				// expects them.
				ApplicationFacade.Instance.SendNotification("open_moduld_with_parameter", new OpenModuleWithParameterVO("module_pvp", "Arena_1"));
				Player.Settle();
				Assert.NotNull(Player.Find("MainScene/arenaLobby/go_list/entrancePrefab(Clone)#1"));
				Assert.Null(Game.Sent("ArenaService.enterSmallArena"));
			}
			finally
			{
				// The static field is reset to 0 so later tests start with no event room set.
				PVPProxy.eventBigArenaId = 0;
				Game.Home();
			}
		}

		// PVPProxy fixes each room it gets: might tiers reached by the points, rank tiers holding the rank (bounds included).
		[Fact]
		public void RoomRewardTiersFollowPointsAndRank()
		{
			// With 1500 points, the 1000 and 500 tiers are reached and the 2000 tier is not,
			// giving false, true, true, a count of 2 and a status of B, the highest tier reached.
			// Rank 10 falls in 10..20, bounds included, not in 1..9.
			SmallArenaVO arena = new SmallArenaVO { points = 1500, rank = 10, rewardStatus = string.Empty, rewards = new AllRewardsVO {
				might = new[] { new ArenaRewardVO { points = 2000, ratingName = "A" }, new ArenaRewardVO { points = 1000, ratingName = "B" }, new ArenaRewardVO { points = 500, ratingName = "C" } },
				rank = new[] { new ArenaRewardVO { lowRank = 1, highRank = 9 }, new ArenaRewardVO { lowRank = 10, highRank = 20 } } } };

			arena.FixData();

			Assert.Equal(new[] { false, true, true }, System.Array.ConvertAll(arena.rewards.might, r => r.bCollected));
			Assert.Equal(2, arena.GetCollectedNum());
			Assert.Equal("B", arena.rewardStatus);
			Assert.Equal(new[] { false, true }, System.Array.ConvertAll(arena.rewards.rank, r => r.bRankHere));
		}
	}
}
