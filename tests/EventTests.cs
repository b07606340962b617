/*
 * Drives the running client through the event screens with Player taps and checks what they show
 * against their labels and against the requests the local server logged, read back with Game.Sent.
 * Each test first calls Game.Start, which launches the game and server only once per run, then
 * Game.Home, so every test begins on the home screen whatever the previous one left. A test that
 * swaps a server answer with Game.Answer removes it with Game.Forget in its finally block, because
 * the answer would otherwise apply to every later request of that action. Game.ClearSent goes
 * before any step that must be shown not to have sent a request.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Events and rewards: the event center from the home screen's banner and the screen each event opens (login
	// reward, mini game, daily quests, achievements, friend rewards), the login reward after sign-in, and the Google quest
	// reward that the Google service asks for; the monthly card's daily gems on the daily quest screen.
	public class EventTests
	{
		/// <summary>
		/// Path prefixes into the scene, joined with child names; a "#n" suffix picks one of
		/// several same-named clones, counted from 1 as the callers of OpenEvent use it.
		/// </summary>
		const string Center = "MainScene/eventCenterView/";
		const string Chain = "MainScene/homePanel/homeButtonChain/";
		const string Daily = "MainScene/dailyQuestView/";
		const string DailyDetail = "MainScene/dailyQuestRewardDetailView/";
		const string Achievements = "MainScene/achievementView/Table/";
		const string MiniGame = "MainScene/miniGameView/";
		const string Friends = "MainScene/FriendRewardsViewObj/";
		const string LoginReward = "MainScene/loginRewardView/";

		// The event center's n-th event, then its go-now button.
		static void OpenEvent(int n)
		{
			// Needs the home screen, since the center's button sits on the home panel; n counts
			// from 1 in the center's list, so the loop below passes i+1 and event 5 is the friend
			// invite.
			Player.Click("MainScene/homePanel/ecBtn");
			Player.Click(Center + "table/eventItemPrefab(Clone)#" + n);
			Player.Click(Center + "goNow");
		}

		/// <summary>
		/// The center lists five events, a tapped item shows its description, closing removes the
		/// view, and each event's go-now opens its own screen and fetches that screen's data.
		/// </summary>
		[Fact]
		public void TheEventCenterListsTheEventsAndEachOneOpensItsScreen()
		{
			Game.Start();
			Game.Home();
			try
			{
				// Click reports whether it found the control, so asserting it proves the home
				// panel's button is there.
				Assert.True(Player.Click("MainScene/homePanel/ecBtn"));
				Assert.Equal("Welcome Week", Game.Label(Center + "table/eventItemPrefab(Clone)#1/text1"));
				Assert.Equal("Invite Friends", Game.Label(Center + "table/eventItemPrefab(Clone)#5/text1"));
				Player.Click(Center + "table/eventItemPrefab(Clone)#3");
				Assert.Equal("Finish daily quests for points and rewards.", Game.Label(Center + "desText"));
				Player.Click(Center + "btn_close");
				// Once closed, the view is no longer found at all, so Find returns null.
				Assert.Null(Player.Find("MainScene/eventCenterView"));

				// The two arrays run in step: index i holds event i+1's screen and the request
				// that screen must make, so adding or reordering an event means changing both at
				// the same index.
				string[] screens = { "loginRewardView", "miniGameView", "dailyQuestView", "achievementView", "FriendRewardsViewObj" };
				string[] actions = { "GameService.getLoginRewards", "MiniGameService.getMiniGame", "UserService.getDailyQuestInfo", "AchieveService.getAchieve", "FriendService.getInviteReward" };
				for (int i = 0; i < screens.Length; i++)
				{
					// Emptied each round, so the Sent check below can only match a request made by
					// this round's taps, not one left from an earlier event.
					Game.ClearSent();
					OpenEvent(i + 1);
					Assert.NotNull(Game.Sent(actions[i]));
					Assert.NotNull(Player.Find("MainScene/" + screens[i]));
					// Back home each round because OpenEvent starts from the home panel's button.
					Game.Home();
				}

				// A null entry before the events: each item still shows its own event.
				string sample = File.ReadAllText(Path.Combine(Game.Repo, "stubs/GameServer/data/GameService.getEventCenterInfo.json"));
				// The text replace puts null as the first element of EventItems; it only takes
				// effect if the sample holds that exact spacing, otherwise the answer is the
				// sample unchanged. The check below shows the third item still has the daily quest
				// text with the null in front of it.
				Game.Answer("GameService.getEventCenterInfo", sample.Replace("\"EventItems\": [", "\"EventItems\": [null,"));
				Player.Click("MainScene/homePanel/ecBtn");
				Player.Click(Center + "table/eventItemPrefab(Clone)#3");
				Assert.Equal("Finish daily quests for points and rewards.", Game.Label(Center + "desText"));
			}
			finally
			{
				// In finally so that an assert failing above still leaves later tests the sample
				// event center.
				Game.Forget("GameService.getEventCenterInfo");
				Game.Home();
			}
		}

		/// <summary>
		/// Hidden when todayGot is 0, shown with day 1 when the include's login rewards come back,
		/// and day 2's item opens the item browser.
		/// </summary>
		[Fact]
		public void TheLoginRewardShowsAfterSignInOnlyWhenItIsDueAndItsItemOpensTheItemBrowser()
		{
			Game.Start();
			Game.Home();
			// The JSON stops after "loginRewards": ; each Answer below appends the value and the
			// closing brace. The quoted {{@player}} and {{@loginrewards}} tokens are filled in by
			// the server from its include files.
			string loadInfo = "{\"success\": true, \"playerInfo\": \"{{@player}}\", \"bossList\": [], \"loginRewards\": ";
			try
			{
				// The answer only matters once the client asks for loadInfo again, which the
				// return home below is expected to trigger.
				Game.Answer("UserService.loadInfo", loadInfo + "{\"todayGot\": 0}}");
				Game.Home();
				Assert.Null(Player.Find("MainScene/loginRewardView"));

				Game.Answer("UserService.loadInfo", loadInfo + "\"{{@loginrewards}}\"}");
				Game.Home();
				// With the include's rewards the title reads day 1, and the same card name shows
				// both in the list's first row and in today's detail.
				Assert.Equal("Day 1 login reward", Game.Label(LoginReward + "titleLabel"));
				Assert.Equal("Gale Scout", Game.Label(LoginReward + "table/itemPrefab(Clone)#1/cardItem/lb_name"));
				Assert.Equal("Gale Scout", Game.Label(LoginReward + "detailScreen/todayGO/cardPrefab(Clone)/lb_name"));

				// Day 2's reward is an item: a tap on it shows it in the item browser.
				Assert.True(Player.Click(LoginReward + "table/itemPrefab(Clone)#2"));
				Assert.Equal("Stamina Tonic", Game.Label("MainScene/itemBrowserView/l_name"));
				// The tool bar's first button takes the browser away; the next assert shows the
				// login reward view is still there to close.
				Player.Click("MainScene/toolBarPanel/train/template(Clone)#1");
				Assert.True(Player.Click(LoginReward + "btn_close"));
				Assert.Null(Player.Find("MainScene/loginRewardView"));
			}
			finally
			{
				// Restores loadInfo so that later sign-ins use the sample again.
				Game.Forget("UserService.loadInfo");
				Game.Home();
			}
		}

		/// <summary>
		/// The sample's score of 50 decides each reward row's state; the detail view offers a claim
		/// only for a reached, unclaimed row, and a claim is one request followed by the row's
		/// isClaim mark.
		/// </summary>
		[Fact]
		public void ADailyQuestRewardIsClaimedOnlyOnceItsScoreIsReached()
		{
			Game.Start();
			Game.Home();
			try
			{
				// Cleared first so the Null check on getDailyQuestReward further down sees only
				// this test's requests.
				Game.ClearSent();
				Assert.True(Player.Click(Chain + "OnDailyQuestButtonClick"));
				Assert.Equal("Explorer", Game.Label(Daily + "TaskItems#1/taskName"));
				Assert.Equal("1/2", Game.Label(Daily + "TaskItems#2/progress"));
				Assert.Equal("Score: 50", Game.Label(Daily + "CurrentScore"));

				// 80 points: not reached, nothing to claim. 20 points: claimed already.
				Assert.NotNull(Player.Find(Daily + "RewardItems#3/noFinish"));
				// Rows 3 and 1 each open the detail view, which must have no claim button (Click
				// returns false), and it is closed before the next row.
				foreach (int reward in new[] { 3, 1 })
				{
					Player.Click(Daily + "RewardItems#" + reward);
					Assert.NotNull(Player.Find(DailyDetail + "CloseTrigger"));
					Assert.False(Player.Click(DailyDetail + "ClaimTrigger"));
					Player.Click(DailyDetail + "CloseTrigger");
				}
				Assert.Null(Game.Sent("UserService.getDailyQuestReward"));

				// 40 points: reached, claimed now.
				Assert.Null(Player.Find(Daily + "RewardItems#2/isClaim"));
				// Row 2 has no claimed mark before the claim, so the mark checked after closing is
				// new.
				Player.Click(Daily + "RewardItems#2");
				Assert.True(Player.Click(DailyDetail + "ClaimTrigger"));
				// Row 2 goes out as index=1: rows in paths count from 1, the request's index from
				// 0. The spaces around the field keep it from matching a longer value such as
				// index=10.
				Assert.Contains(" index=1 ", Game.Sent("UserService.getDailyQuestReward"));
				// After the claim the detail view drops its claim button but stays open until
				// closed.
				Assert.Null(Player.Find(DailyDetail + "ClaimTrigger"));
				Player.Click(DailyDetail + "CloseTrigger");
				Assert.NotNull(Player.Find(Daily + "RewardItems#2/isClaim"));

				// A task's go button leads to where it is done: enhancing, for the trainer's task.
				Player.Click(Daily + "TaskItems#2/jump");
				// The task's jump pushes the card enhance module, read from the top of the module
				// stack.
				Assert.Equal("module_card_enhance", (ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy).PeekModule());
			}
			finally
			{
				Game.Home();
			}
		}

		// The daily quest sample with the sample player's monthly card changed.
		static string DailyQuestsWithMonthlyCard(string from, string to)
		{
			// Reads the player include, changes one piece of its text, then inlines it into the
			// daily quest sample in place of the quoted {{@player}} token, so the answer carries
			// the changed player instead of the server's include. Each call starts from the files
			// again, so changes never add up across calls; if from is not found the player comes
			// back unchanged.
			string data = Path.Combine(Game.Repo, "stubs/GameServer/data/");
			string player = File.ReadAllText(data + "include/player.json").Replace(from, to);
			return File.ReadAllText(data + "UserService.getDailyQuestInfo.json").Replace("\"{{@player}}\"", player);
		}

		/// <summary>
		/// While days remain the card's button claims today's gems; with none it opens the gem shop
		/// instead.
		/// </summary>
		[Fact]
		public void TheMonthlyCardsGemsAreClaimedWhileItRunsElseTheGemShopOpens()
		{
			Game.Start();
			Game.Home();
			try
			{
				Player.Click(Chain + "OnDailyQuestButtonClick");
				// The sample's 864000 seconds of card time is 864000 / 86400 = 10 days, shown as
				// 10 days left.
				Assert.Equal("10 days left: today's gems are ready.", Game.Label(Daily + "MonthCardItem/taskDesc"));
				// Set before the tap so daily quest data read after the claim already marks
				// today's gems taken, which the label and the missing jump button then show.
				Game.Answer("UserService.getDailyQuestInfo", DailyQuestsWithMonthlyCard("\"hadGetMonthlyCardSpark\": false", "\"hadGetMonthlyCardSpark\": true"));
				Game.ClearSent();
				Assert.True(Player.Click(Daily + "MonthCardItem/jump"));
				Assert.NotNull(Game.Sent("UserService.getMonthBenift"));
				Assert.Equal("10 days left: today's gems collected.", Game.Label(Daily + "MonthCardItem/taskDesc"));
				Assert.Null(Player.Find(Daily + "MonthCardItem/jump"));

				// No time left: its button opens the gem shop and claims nothing.
				Game.Answer("UserService.getDailyQuestInfo", DailyQuestsWithMonthlyCard("\"monthltyCardRemainTime\": 864000", "\"monthltyCardRemainTime\": 0"));
				// This answer starts from the sample player again, so the gems are back to not
				// taken and only the time is 0; going home and reopening makes the screen read it.
				Game.Home();
				Player.Click(Chain + "OnDailyQuestButtonClick");
				// Cleared after reopening so the requests made by opening the screen cannot count
				// toward the tap's checks.
				Game.ClearSent();
				Assert.True(Player.Click(Daily + "MonthCardItem/jump"));
				Assert.Null(Game.Sent("UserService.getMonthBenift"));
				// The payouts request names the daily quest module as the source that opened the
				// shop.
				Assert.Contains(" source=module_dailyquest_new ", Game.Sent("PayService.payouts"));
				Assert.NotNull(Player.Find("MainScene/paymentPanel"));
			}
			finally
			{
				Game.Forget("UserService.getDailyQuestInfo");
				Game.Home();
			}
		}

		/// <summary>
		/// Rows in the achievement table are named by zero-padded position and are laid out again
		/// after a claim.
		/// </summary>
		[Fact]
		public void AnAchievementIsClaimedOnlyWhenFinished()
		{
			Game.Start();
			Game.Home();
			try
			{
				Game.ClearSent();
				Assert.True(Player.Click(Chain + "OnAchievementEntranceButtonClick"));
				// Before the claim row 000 is titled "Ready to claim" and row 001 holds the
				// finished entry; after claiming it, row 002 is titled "Claimed" and the entry
				// sits at 003 with its completed mark.
				Assert.Equal("Ready to claim", Game.Label(Achievements + "000/Title"));
				Assert.Equal("First Steps", Game.Label(Achievements + "001/Title"));
				Assert.Equal("2/10", Game.Label(Achievements + "003/ProgressLabel"));
				Assert.NotNull(Player.Find(Achievements + "005/CompletedMark"));

				// In progress, and claimed already: no claim button.
				Assert.False(Player.Click(Achievements + "003/ClaimTrigger"));
				// The Null on getAchieveReward below means something because of the ClearSent at
				// the test's start.
				Assert.False(Player.Click(Achievements + "005/ClaimTrigger"));
				Assert.Null(Game.Sent("AchieveService.getAchieveReward"));

				Assert.True(Player.Click(Achievements + "001/ClaimTrigger"));
				// id=1 is the achievement's own id from the data; its row has moved from 001 to
				// 003 by now.
				Assert.Contains(" id=1 ", Game.Sent("AchieveService.getAchieveReward"));
				Assert.Equal("Claimed", Game.Label(Achievements + "002/Title"));
				Assert.Equal("First Steps", Game.Label(Achievements + "003/Title"));
				Assert.NotNull(Player.Find(Achievements + "003/CompletedMark"));

				// An entry's tap opens its detail over the list.
				Assert.True(Player.Click(Achievements + "001"));
				// Row 001 now holds another entry, whose detail opens over the list and goes away
				// with its close trigger.
				Assert.Equal("Collector", Game.Label("MainScene/achievementDetailView/Title"));
				Player.Click("MainScene/achievementDetailView/CloseTrigger");
				Assert.Null(Player.Find("MainScene/achievementDetailView"));
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void TheMiniGamePlaysARoundThenKeepsOrDismissesItsReward()
		{
			Game.Start();
			Game.Home();
			try
			{
				// The mini game is the center's second event; its screen asks for game 1 and shows
				// a cost of 10.
				OpenEvent(2);
				Assert.Contains(" gameId=1 ", Game.Sent("MiniGameService.getMiniGame"));
				Assert.Equal("10", Game.Label(MiniGame + "costNum"));
				// Option 2 goes out as position=2: here the tapped option's number and the
				// request's position are the same, unlike the daily quest index.
				Assert.True(Player.Click(MiniGame + "options#2"));
				Assert.Contains(" position=2 gameId=1 ", Game.Sent("MiniGameService.playMiniGame"));
				Assert.Equal("Gale Scout", Game.Label(MiniGame + "rewardTitle"));
				Assert.Equal("Gold", Game.Label(MiniGame + "rewardPanels#1/RewardPrefab(Clone)/name"));
				Assert.NotNull(Player.Find(MiniGame + "confirm_reward"));

				// Keeping sends keepReward and confirms with a dialog that is closed with OK
				// before the next round.
				Player.Click(MiniGame + "OnKeep");
				Assert.NotNull(Game.Sent("MiniGameService.keepReward"));
				Assert.Equal("The prize is yours.", Game.Label("MainScene/confirmDialogPanel/descLabel"));
				Player.Click("MainScene/confirmDialogPanel/okButton");

				// A second round with option 1; discarding sends dismissReward and shows its own
				// confirm, which is closed before the view itself.
				Player.Click(MiniGame + "options#1");
				Player.Click(MiniGame + "OnDiscard");
				Assert.NotNull(Game.Sent("MiniGameService.dismissReward"));
				Assert.Equal("Dismiss prize", Game.Label(MiniGame + "rewardTitle"));
				Assert.NotNull(Player.Find(MiniGame + "confirm_pumpkin"));
				Player.Click(MiniGame + "OnCloseConfirm");
				Player.Click(MiniGame + "OnClose");
				Assert.Null(Player.Find("MainScene/miniGameView"));
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void AFriendCodeIsConfirmedAnEmptyOneIsNotAndOnlyAReachedTierIsCollected()
		{
			Game.Start();
			Game.Home();
			try
			{
				Game.ClearSent();
				OpenEvent(5);
				Assert.Equal("Enter a friend code", Game.Label(Friends + "m_titleLb"));
				// An empty code sends no confirmCode at all.
				Player.Click(Friends + "confirmButton");
				Assert.Null(Game.Sent("FriendService.confirmCode"));

				Player.Type(Friends + "m_inviterCodeLb", "ABC123");
				Player.Click(Friends + "confirmButton");
				// Typed "ABC123" goes out as "abc123": the code is lower-cased before sending.
				Assert.Contains(" code=abc123 ", Game.Sent("FriendService.confirmCode"));
				Assert.NotNull(Player.Find(Friends + "confirmedObj"));

				// The side bar's invite page: two tiers reached, one not.
				Assert.True(Player.Click("MainScene/toolBarPanel/train/template(Clone)#2"));
				// Tier 2 has no collect button, tier 1 collects as id=2 and then shows its
				// collected mark, and tier 0 keeps its button.
				Assert.Equal("tst10001", Game.Label(Friends + "m_myCodeLb"));
				Assert.False(Player.Click(Friends + "inviteDragPanel/InviteReward2/collectButton"));
				Assert.True(Player.Click(Friends + "inviteDragPanel/InviteReward1/collectButton"));
				Assert.Contains(" id=2 ", Game.Sent("FriendService.collectReward"));
				Assert.NotNull(Player.Find(Friends + "inviteDragPanel/InviteReward1/collectedMark"));
				Assert.NotNull(Player.Find(Friends + "inviteDragPanel/InviteReward0/collectButton"));
			}
			finally
			{
				Game.Home();
			}
		}

		/// <summary>
		/// No finally here: the test sets no answer and opens no screen of its own.
		/// </summary>
		[Fact]
		public void AGoogleQuestRewardIsAskedForWithItsToken()
		{
			Game.Start();
			Game.Home();
			Game.ClearSent();
			// As the Google service calls back when the player finished a quest there.
			GoogleGameCenter.Instance.handleAction("ac_quest_request_reward", "quest_1", null);
			// Settle lets the client finish reacting to the callback before Sent reads the log;
			// both the token request and completeQuest follow from this one call.
			Player.Settle();
			Assert.NotNull(Game.Sent("ThirdPartService.getQuestToken"));
			Assert.Contains(" questId=quest_1 clientEncrypt=", Game.Sent("ThirdPartService.completeQuest"));
		}
	}
}
