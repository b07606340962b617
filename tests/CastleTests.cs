using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The castle siege from the tool bar's Castles button: the world map of the stand-in's castles, a destination
	// reached by the shortest route (CastleSiege.Dijkstra), the march, the castle entered, claimed and its boss fought,
	// as CastleSiegeProxy carries them to and from the server stand-in.
	public class CastleTests
	{
		const string Bar = "MainScene/toolBarPanel/train/template(Clone)#";
		const string Map = "MainScene/castleWorldMapView/";
		const string Castle = "MainScene/castleEnterStateView/";
		const string Confirm = "MainScene/confirmDialogPanel/";

		static void OpenWorldMap()
		{
			Game.Home();
			Player.Click(Bar + 9);
		}

		[Fact]
		public void CastleSiegeFromTheToolBar()
		{
			try
			{
				Game.Start();
				OpenWorldMap();
				Assert.StartsWith("Ravenmoor\nRebels Combat", Game.Label(Map + "castleRoot/castle_3"));
				Assert.Equal("Greyhold", Game.Label(Map + "destinationLabel"));

				// Greyhold to Ravenmoor: over Ashen Gate (3 + 4 steps) rather than the direct road of 10.
				Player.Click(Map + "castleRoot/castle_3");
				Assert.Equal("Ravenmoor", Game.Label(Map + "destinationLabel"));
				Assert.Equal("Greyhold - Ashen Gate - Ravenmoor (7)", Game.Label(Map + "routeLabel"));
				Player.Click(Bar + 2);
				Assert.Contains("from=1 to=2 destination=3 subEvent=1 totalMovedSteps=0 totalStepsToDest=7", Game.Sent("CastleService.saveDest"));
				Assert.Equal("Ravenmoor", Game.Label("MainScene/castleMarchingView/destinationLabel"));

				// Each march answer brings the marcher over the road asked for: to Ashen Gate, then to Ravenmoor, which it enters.
				Player.Click(Bar + 3);
				Assert.Contains("from=1 to=2 destination=3", Game.Sent("CastleService.move"));
				Assert.Equal("42%", Game.Label("MainScene/castleMarchingView/progressLabel"));
				Player.Click(Bar + 3);
				Assert.Contains("from=2 to=3 destination=3", Game.Sent("CastleService.move"));
				Assert.Contains("castleId=3", Game.Sent("CastleService.enter"));
				Assert.Equal("LV2  800  (1/3)", Game.Label(Castle + "wallLabel"));

				Player.Click(Castle + "claimButton");
				Assert.Contains("castleId=3", Game.Sent("CastleService.claim"));
				Assert.StartsWith("Iron Wolves  12\nSilver Oaks  6", Game.Label(Castle + "claimLabel"));
				Assert.Null(Player.Find(Castle + "claimButton"));

				Player.Click(Castle + "bossButton");
				Assert.Equal("12000/20000", Game.Label("MainScene/castleBossView/bossHpLabel"));
				Player.Click("MainScene/castleBossView/child2Button");
				Assert.Contains("castleId=3 difficulty=2 continue=0", Game.Sent("CastleService.castleBattle2"));
				Player.Run(8);
				Assert.Equal("Victory", Game.Label("MainScene/castleBossView/resultLabel"));
			}
			finally
			{
				// The stand-in keeps the marcher where its last march took it: it marches back to Greyhold for later tests.
				OpenWorldMap();
				Player.Click(Map + "castleRoot/castle_1");
				Player.Click(Bar + 2);
				Player.Click(Bar + 3);
				Player.Click(Bar + 3);
				Game.Home();
			}
		}

		[Fact]
		public void NoMarchToTheCastleStoodInOrToAnUnreachableOne()
		{
			try
			{
				Game.Start();
				OpenWorldMap();
				Game.ClearSent();
				// Greyhold is where the marcher stands: nothing changes, and the tool bar offers no march.
				Player.Click(Map + "castleRoot/castle_1");
				Assert.Equal("Enter", Game.Label(Bar + "2/context"));
				// Thornwall has no road: the march button shows, but there is no route to save.
				Player.Click(Map + "castleRoot/castle_4");
				Assert.Equal("Thornwall", Game.Label(Map + "destinationLabel"));
				Assert.Equal(string.Empty, Game.Label(Map + "routeLabel"));
				Player.Click(Bar + 2);
				Assert.Null(Game.Sent("CastleService.saveDest"));
				Assert.NotNull(Player.Find(Map + "castleRoot"));
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void OnesOwnCastleIsEnteredWithItsGarrisonAndUpgrades()
		{
			try
			{
				Game.Start();
				OpenWorldMap();
				// Greyhold, where the marcher stands, is entered from the tool bar.
				Player.Click(Map + "castleRoot/castle_1");
				Player.Click(Bar + 2);
				Assert.Contains("castleId=1", Game.Sent("CastleService.enter"));
				Assert.Equal("Greyhold", Game.Label(Castle + "nameLabel"));
				Assert.Null(Player.Find(Castle + "claimButton"));
				Player.Click(Castle + "upgradeWallButton");
				Assert.Contains("castleId=1 defenseType=0", Game.Sent("CastleService.upgrade"));
				Assert.Equal("LV3  1500  (3/3)", Game.Label(Castle + "wallLabel"));
				Player.Click(Castle + "garrisonButton");
				Assert.Contains("castleId=1 op=1", Game.Sent("CastleService.garrison"));
				// The tool bar's Back leaves the castle for the world map, as the castle's own back button does.
				Player.Click(Bar + 1);
				Assert.Equal("Greyhold", Game.Label(Map + "destinationLabel"));
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void CastleStatusRules()
		{
			Game.Start();
			string garrison = File.ReadAllText(Path.Combine(Game.Repo, "stubs/GameServer/data/CastleService.garrison.json"));
			try
			{
				// A castle answer whose siege status is not OK shows its castle error instead of the castle.
				Game.Answer("CastleService.enter", "{\"success\": true, \"baseStatus\": 2, \"castleId\": 1}");
				OpenWorldMap();
				Player.Click(Bar + 2);
				Assert.Equal("The siege is not running.", Game.Label(Confirm + "descLabel"));
				Assert.Null(Player.Find(Castle + "nameLabel"));
				Game.Forget("CastleService.enter");
				Player.Click(Confirm + "okButton");

				// A garrison that may not leave (10103) names the castle it guards.
				Game.Answer("CastleService.enter", garrison);
				Game.Answer("CastleService.garrison", "{\"success\": false, \"code\": 10103}");
				OpenWorldMap();
				Player.Click(Bar + 2);
				Player.Click(Castle + "garrisonButton");
				Assert.Contains("castleId=1 op=0", Game.Sent("CastleService.garrison"));
				Assert.Equal("Your garrison can't leave Greyhold during a battle.", Game.Label(Confirm + "descLabel"));
				Player.Click(Confirm + "okButton");
			}
			finally
			{
				Game.Forget("CastleService.enter");
				Game.Forget("CastleService.garrison");
				Game.Home();
			}
		}

		// The route graph as CastleMarcher builds it: a node per castle, each road two one-way edges.
		static CastleSiege.Dijkstra Graph(int castles, params int[] roads)
		{
			List<CastleSiege.Node> nodes = new List<CastleSiege.Node>();
			for (int i = 1; i <= castles; i++)
			{
				nodes.Add(new CastleSiege.Node(i.ToString()));
			}
			List<CastleSiege.Edge> edges = new List<CastleSiege.Edge>();
			for (int i = 0; i < roads.Length; i += 3)
			{
				edges.Add(new CastleSiege.Edge(nodes[roads[i] - 1], nodes[roads[i + 1] - 1], roads[i + 2]));
				edges.Add(new CastleSiege.Edge(nodes[roads[i + 1] - 1], nodes[roads[i] - 1], roads[i + 2]));
			}
			return new CastleSiege.Dijkstra(edges, nodes);
		}

		static string Way(List<CastleSiege.Edge> path)
		{
			string way = path[0].From.Id;
			foreach (CastleSiege.Edge e in path)
			{
				way += "-" + e.To.Id;
			}
			return way;
		}

		[Fact]
		public void RouteIsTheShortestOfSeveral()
		{
			// 1-3 direct is 10; 1-4-3 starts with the cheapest road but costs 21; 1-2-5-3 is 9, 1-2-3 is 7.
			CastleSiege.Dijkstra d = Graph(5, 1, 3, 10, 1, 4, 1, 4, 3, 20, 1, 2, 3, 2, 3, 4, 2, 5, 2, 5, 3, 4);
			Assert.Equal("1-2-3", Way(d.GetPath("1", "3")));
			Assert.Equal("3-2-1", Way(d.GetPath("3", "1")));
			Assert.Equal("4-1-2-3", Way(d.GetPath("4", "3")));
			Assert.Empty(d.GetPath("2", "2"));
		}

		[Fact]
		public void UnreachableCastleHasNoRoute()
		{
			CastleSiege.Dijkstra d = Graph(4, 1, 2, 3, 2, 3, 4);
			Assert.Null(d.GetPath("1", "4"));
			Assert.Null(d.GetPath("4", "1"));
			Assert.Null(d.GetPath("1", "9"));
		}
	}
}
