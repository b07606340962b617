/*
 * Walks the guild screens from the tool bar's eighth button with server answers shaped per test:
 * with no answer set the gate view shows, and answering getGuild with InGuild puts the player
 * straight on the main view. OpenMembers rewrites the rank in the guild include and inlines it
 * into the members sample, so one set of sample data serves the leader, officer and member checks.
 * Tests that set answers remove them in finally, and screens that reach the main view are left
 * through Leave. The founding test leaves its new guild at the end because the server keeps it for
 * later tests.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The guild from the tool bar's Guild button (gate, guild list, founding one, crest, main page, members, leaderboard, chest
	// gifts) and the guild boss raid from the quest map.
	public class GuildTests
	{
		/// <summary>
		/// Guild is the tool bar button itself; the rest are path prefixes of the screens it leads
		/// to.
		/// </summary>
		const string Guild = "MainScene/toolBarPanel/train/template(Clone)#8";
		const string Create = "MainScene/guildCreateView/";
		const string Crest = "MainScene/guildEditCrestView/";
		const string Main = "MainScene/guildMainView/";
		const string Members = Main + "membersPageView/";
		const string Gifts = Main + "giftPageView/";
		const string Raid = "MainScene/guildBossView/";
		const string Confirm = "MainScene/confirmDialogPanel/";
		// getGuild finding the player in the guild of the sample (include/guild.json), as its leader.
		const string InGuild = "{\"success\": true, \"status\": 1, \"playerInfo\": \"{{@player}}\", \"guildInfo\": \"{{@guild}}\"}";

		/// <summary>
		/// Root of the server's data, holding data/ with its include files and variants/.
		/// </summary>
		static string Data
		{
			get { return Path.Combine(Game.Repo, "stubs/GameServer/"); }
		}

		// The guild main view hides the tool bar: the player leaves it by its close button, which resets its tabs.
		static void Leave()
		{
			Player.Click(Main + "closeBtn");
			Game.Home();
		}

		/// <summary>
		/// Every "memberType": 1 in the include becomes the given rank, so
		/// OpenMembers(GuildMemberType.OFFICER) shows the list as an officer sees it. Both answers
		/// stay set until Forget, and callers use Leave between ranks so the next call opens the
		/// screen afresh with the new answer.
		/// </summary>
		static void OpenMembers(int myMemberType)
		{
			string guild = File.ReadAllText(Data + "data/include/guild.json").Replace("\"memberType\": 1", "\"memberType\": " + myMemberType);
			Game.Answer("GuildService.getMembers", File.ReadAllText(Data + "data/GuildService.getMembers.json").Replace("\"{{@guild}}\"", guild));
			Game.Answer("GuildService.getGuild", InGuild);
			Player.Click(Guild);
			Player.Click(Main + "buttonGrp/membersBtn");
		}

		[Fact]
		public void AGuildFoundedAtTheGateGetsItsCrestAndMainPage()
		{
			Game.Start();
			Game.Home();
			try
			{
				// With no guild answer set, the button opens the gate.
				Assert.True(Player.Click(Guild));
				Assert.True(Player.Click("MainScene/guildGateView/joinButton"));
				Assert.Equal("Silver Oaths", Game.Label("MainScene/guildJoinView/grid/guild_502/nameLabel"));
				Player.Click("MainScene/guildJoinView/closeButton");
				Player.Click(Guild);
				Assert.True(Player.Click("MainScene/guildGateView/createButton"));
				Player.Type(Create + "nameInput", "Ember Pact");
				Player.Type(Create + "descInput", "Forged in the deep mines.");
				// The join rule checked is the one sent: "Needs approval".
				Player.Click(Create + "joinType/check2");
				// All fields go out in one request: name, description and type=2 for the second
				// join rule box.
				Player.Click(Create + "createButton");
				Assert.Contains(" name=Ember Pact description=Forged in the deep mines. type=2 ", Game.Sent("GuildService.createGuild"));

				// The second style and second emblem become crestStyleId=2 and crestEmblem=2; both
				// Sent calls read the same last editCrest line.
				Player.Click(Crest + "styleGrid/styleItemPrefab(Clone)#2");
				Player.Click(Crest + "camelotEmblemGrid/emblemPrefab(Clone)#2");
				Player.Click(Crest + "saveBtn");
				Player.Click(Crest + "cheeckBG");
				Assert.Contains(" crestStyleId=2 ", Game.Sent("GuildService.editCrest"));
				Assert.Contains(" crestEmblem=2 ", Game.Sent("GuildService.editCrest"));

				// From the founding on, the stand-in finds the player in the guild founded, its founder its only member.
				Assert.Equal("Ember Pact", Game.Label(Main + "mainPageView/guildNameLabel"));
				// The founder is the list's only row: row 2 does not exist.
				Player.Click(Main + "buttonGrp/membersBtn");
				Assert.Equal("Tester", Game.Label(Members + "table/itemPrefab(Clone)#1/nameLabel"));
				Assert.Null(Player.Find(Members + "table/itemPrefab(Clone)#2"));
				Player.Click(Main + "buttonGrp/optionsBtn");
				Assert.Equal("Forged in the deep mines.", Game.Label(Main + "optionsPageView/descLabel"));
				// The options page shows the description and join rule sent at founding.
				Assert.True(Player.Find(Main + "optionsPageView/joinTypeItem/check2").GetComponent<UICheckbox>().isChecked);
			}
			finally
			{
				// The stand-in keeps the guild founded for later tests until the player leaves it (from the main page).
				Player.Click(Main + "buttonGrp/mainBtn");
				(ApplicationFacade.Instance.RetrieveProxy("GuildProxy") as GuildProxy).leaveGuild();
				// The guild is left by calling the proxy's leaveGuild directly from the main page,
				// then the test returns home.
				Game.Home();
			}
		}

		[Fact]
		public void ANameOutOfTheRuleIsRefusedWithoutCreateGuild()
		{
			Game.Start();
			Game.Home();
			try
			{
				Player.Click(Guild);
				Player.Click("MainScene/guildGateView/createButton");
				Game.ClearSent();
				// "" and "ab" are under 3, "Seventeen Letters" is 17 characters counting its
				// space, and "Dawn-Wardens" is 12 characters but holds a hyphen; each gets the
				// same message and no createGuild request.
				foreach (string name in new[] { "", "ab", "Seventeen Letters", "Dawn-Wardens" })
				{
					Player.Type(Create + "nameInput", name);
					Player.Click(Create + "createButton");
					Assert.Equal("3 to 16 letters", Game.Label(Confirm + "descLabel"));
					Player.Click(Confirm + "okButton");
				}
				Assert.Null(Game.Sent("GuildService.createGuild"));
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void ALeaderPromotesAndKicksAfterTheConfirmAndOtherRanksGetFewerActions()
		{
			Game.Start();
			Game.Home();
			try
			{
				OpenMembers(GuildMemberType.LEADER);
				// A member can be promoted and kicked, not demoted; an officer's promotion makes them the leader.
				Player.Click(Members + "table/itemPrefab(Clone)#3");
				// In the sample list row 3 is a member, id 10003, and row 2 an officer.
				Assert.Null(Player.Find(Members + "demoteBtn"));
				Assert.NotNull(Player.Find(Members + "kickBtn"));
				Game.ClearSent();
				Player.Click(Members + "promoteBtn");
				Assert.Equal("Promote Rowan?", Game.Label(Confirm + "descLabel"));
				Player.Click(Confirm + "cancelButton");
				// Cancel sends nothing, and the row must be tapped again before promoting.
				Assert.Null(Game.Sent("GuildService.promote"));
				Player.Click(Members + "table/itemPrefab(Clone)#3");
				Player.Click(Members + "promoteBtn");
				Player.Click(Confirm + "okButton");
				Assert.Contains(" to=10003 ", Game.Sent("GuildService.promote"));
				// After the promote, row 3's title reads Officer.
				Assert.Equal("Officer", Game.Label(Members + "table/itemPrefab(Clone)#3/titleLabel"));
				Player.Click(Members + "table/itemPrefab(Clone)#2");
				Assert.NotNull(Player.Find(Members + "demoteBtn"));
				Player.Click(Members + "promoteBtn");
				Assert.Equal("Make Mira the leader?", Game.Label(Confirm + "descLabel"));
				Player.Click(Confirm + "cancelButton");
				// Rowan, kicked after the confirm, leaves the list.
				Player.Click(Members + "table/itemPrefab(Clone)#3");
				// Promoting the officer in row 2 only asked about making them the leader and was
				// cancelled; the kick that follows goes through its confirm.
				Player.Click(Members + "kickBtn");
				Assert.Equal("Remove Rowan from the guild?", Game.Label(Confirm + "descLabel"));
				Player.Click(Confirm + "okButton");
				Assert.Contains(" to=10003 ", Game.Sent("GuildService.kick"));
				// After the kick, row 2 keeps its member and there is no row 3.
				Assert.Equal("Mira", Game.Label(Members + "table/itemPrefab(Clone)#2/nameLabel"));
				Assert.Null(Player.Find(Members + "table/itemPrefab(Clone)#3"));
				// Leave closes the main view so OpenMembers can open it again with the next rank.
				Leave();

				// An officer may only kick a member, and has nothing but battle against another officer.
				OpenMembers(GuildMemberType.OFFICER);
				// As an officer, the member row offers kick but not promote, and the other
				// officer's row offers only battle.
				Player.Click(Members + "table/itemPrefab(Clone)#3");
				Assert.NotNull(Player.Find(Members + "kickBtn"));
				Assert.Null(Player.Find(Members + "promoteBtn"));
				Player.Click(Members + "table/itemPrefab(Clone)#2");
				Assert.Null(Player.Find(Members + "kickBtn"));
				Assert.NotNull(Player.Find(Members + "battleBtn"));
				Leave();

				// A member has no invite, and only battle against anyone.
				OpenMembers(GuildMemberType.MEMBER);
				// As a plain member there is no invite button, and a member's row offers neither
				// kick nor promote.
				Assert.Null(Player.Find(Members + "inviteBtn"));
				Player.Click(Members + "table/itemPrefab(Clone)#3");
				Assert.Null(Player.Find(Members + "kickBtn"));
				Assert.Null(Player.Find(Members + "promoteBtn"));
			}
			finally
			{
				// Both answers set by OpenMembers are removed whatever happened above.
				Game.Forget("GuildService.getMembers");
				Game.Forget("GuildService.getGuild");
				Leave();
			}
		}

		[Fact]
		public void ACollectedChestShowsWhatCameOutAndIsMarkedCollected()
		{
			Game.Start();
			Game.Home();
			// Set before try and removed in finally.
			Game.Answer("GuildService.getGuild", InGuild);
			try
			{
				Player.Click(Guild);
				Player.Click(Main + "buttonGrp/giftBtn");
				Assert.Equal("Bronze chest", Game.Label(Gifts + "giftGrid/itemPrefab(Clone)#1/nameLabel"));
				Assert.Equal("Collected", Game.Label(Gifts + "giftGrid/itemPrefab(Clone)#2/collectLabel"));
				// The first chest goes out as id=71 and its contents open in chestGiftView; after
				// closing it, the chest is marked collected.
				Player.Click(Gifts + "giftGrid/itemPrefab(Clone)#1/collectButton");
				Assert.Contains(" id=71 ", Game.Sent("GuildService.collectChest"));
				Assert.Equal("x 500", Game.Label(Gifts + "chestGiftView/grid/itemPrefab(Clone)#2/itemCount"));
				Player.Click(Gifts + "chestGiftView/closeButton");
				Assert.Equal("Collected", Game.Label(Gifts + "giftGrid/itemPrefab(Clone)#1/collectLabel"));
			}
			finally
			{
				Game.Forget("GuildService.getGuild");
				Leave();
			}
		}

		[Fact]
		public void TheLeaderboardsSeeMoreAsksForTheNextPage()
		{
			Game.Start();
			Game.Home();
			Game.Answer("GuildService.getGuild", InGuild);
			// A full page of guilds (16) has a see more at its end.
			Game.Answer("GuildService.lookupGuild", "{\"success\": true, \"nextPage\": 1, \"guildInfo\": \"{{@guild}}\", \"guilds\": ["
				+ string.Join(", ", Enumerable.Repeat("\"{{@guilds/501}}\"", 16)) + "]}");
			// With sixteen guilds and nextPage 1 the list ends in a see more row; the first
			// request asks for page=0 and the tap for page=1.
			try
			{
				Player.Click(Guild);
				Player.Click(Main + "buttonGrp/leaderBtn");
				Assert.Contains(" page=0 ", Game.Sent("GuildService.lookupGuild"));
				Assert.True(Player.Click(Main + "leaderboardPageView/table/seemoreItemPrefab(Clone)"));
				Assert.Contains(" page=1 ", Game.Sent("GuildService.lookupGuild"));
			}
			finally
			{
				Game.Forget("GuildService.getGuild");
				Game.Forget("GuildService.lookupGuild");
				Leave();
			}
		}

		[Fact]
		public void AGuildBossRaidFightsThenShowsItsResultAndRolls()
		{
			Game.Start();
			Game.Home();
			// The variant map list includes map 4, which opens the guild boss list.
			Game.Answer("QuestService.getMaps", File.ReadAllText(Data + "variants/chat-guild/QuestService.getMaps.json"));
			try
			{
				Player.Click("MainScene/toolBarPanel/train/template(Clone)#2");
				Player.Click("MainScene/questPanel/mapPanel/map_4");
				Assert.Contains(" id=4 ", Game.Sent("GuildService.getGuildBoss"));
				// The raid runs in order: unleash boss 3, fight the first child of battle 813 with
				// continue=0, then run 20 s so the battle plays out before the performance label
				// is read.
				Player.Click("MainScene/questPanel/guildBossListView/bossList/ItemPrefab(Clone)#1/actionButton");
				Assert.Contains(" bossId=3 ", Game.Sent("GuildService.unleashBoss"));
				Player.Click(Raid + "childBoss#1");
				Assert.Contains(" battleId=813 childId=1 continue=0 ", Game.Sent("GuildService.battle"));
				Player.Run(20f);
				Assert.Equal("924", Game.Label(Raid + "myPerformance"));
				// stageStat asks viewBoss for the same battle and opens the result view.
				Player.Click(Raid + "stageStat");
				Assert.Contains(" battleId=813 ", Game.Sent("GuildService.viewBoss"));
				Assert.Equal("Victory", Game.Label("MainScene/guildBossResultView/battleResult"));
				// Each group lists its members.
				Assert.Equal("Mira", Game.Label("MainScene/guildBossResultView/groupList/ItemPrefab(Clone)#2/ItemPrefab(Clone)/name"));
				// The roll shows 57 from the answer.
				Player.Click("MainScene/guildBossResultView/rollPanel");
				// The roll goes to the battle fought.
				Assert.Contains(" battleId=813 ", Game.Sent("GuildService.roll"));
				Assert.Equal("57", Game.Label("MainScene/guildBossResultView/rollNum"));
			}
			finally
			{
				Game.Forget("QuestService.getMaps");
				Game.Home();
			}
		}
	}
}
