using System.IO;
using Xunit;

namespace Tests
{
	// The tutorial (FTE): a new player's story board and faction choice, then FTEConfig's stages led by the
	// overlay (FTEMediator, FTEContextView, FTEProxy's stages and steps) to UserService.completeFTE.
	public class TutorialTests
	{
		const string Hint = "MainScene/ftePanel/highLightPrefab(Clone)/hightLight";
		const string Guide = "MainScene/ftePanel/guideTips";

		static string Top()
		{
			return (ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy).PeekModule();
		}

		static string GuideText()
		{
			return Game.Label("MainScene/ftePanel/guideText");
		}

		// The answer with the new player of variant new_player in place of the sample one.
		static string NewPlayer(string file)
		{
			string player = File.ReadAllText(Path.Combine(Game.Repo, "stubs/GameServer/variants/new_player/include/player.json"));
			return File.ReadAllText(Path.Combine(Game.Repo, file)).Replace("\"{{@player}}\"", player);
		}

		// The game starts again, as after a fatal error, and signs in.
		static void Restart()
		{
			ApplicationFacade.Instance.SendNotification("restart_game");
			Player.Settle();
		}

		[Fact]
		public void ANewPlayerIsLedStepByStepToTheHomeScreen()
		{
			Game.Start();
			Game.Home();
			try
			{
				Game.Answer("UserService.signin", NewPlayer("stubs/GameServer/variants/new_player/UserService.signin.json"));
				Game.Answer("UserService.loadInfo", NewPlayer("stubs/GameServer/data/include/loadinfo.json"));
				UnityEngine.PlayerPrefs.SetInt("fteComplete", 0);
				Restart();
				Player.Click("MainScene/storyBoardPanel/skipButton");
				Player.Click("MainScene/factionPanel/faction2Button");
				Player.Click("MainScene/factionDescPanel/confirmButton");
				Assert.Equal("module_home", Top());
				Assert.Equal(DataStr.getString("fte.step.1"), GuideText());
				Assert.Contains(" step=1 ", Game.Sent("BIService.fte"));

				// Taps on the guide while it points at a button, on the mask, and a later step's message move nothing.
				Player.Click(Guide);
				Player.Click("MainScene/ftePanel");
				ApplicationFacade.Instance.SendNotification("fte_command_msg", "fte_command_arealist");
				ApplicationFacade.Instance.SendNotification("fte_command_msg", "fte_command_worldmap");
				Assert.Equal(DataStr.getString("fte.step.1"), GuideText());
				Assert.Equal("module_home", Top());

				// The hint passes its tap to the tool bar's Quest button; stage 0 answers the quest itself.
				Game.ClearSent();
				Player.Click(Hint);
				Assert.Equal("module_quest", Top());
				Assert.Equal(DataStr.getString("fte.step.2"), GuideText());
				Assert.Null(Game.Sent("QuestService.getMaps"));
				Player.Click(Hint);
				Assert.Equal("Meadow Road", Game.Label("MainScene/questPanel/areaListView/dragPanel/areaListItemPrefab(Clone)#1/areaName"));
				Assert.Null(Game.Sent("QuestService.getAreas"));
				Assert.Equal(DataStr.getString("fte.step.3"), GuideText());

				// A guide with nothing to point at goes on when tapped; the stage's end is sent, the maps come from the server.
				Player.Click(Guide);
				Assert.Contains(" FTEId=0 ", Game.Sent("UserService.completeFTE"));
				Assert.Contains(" clan=2 ", Game.Sent("UserService.completeFTE"));
				Assert.NotNull(Game.Sent("QuestService.getMaps"));
				Assert.Equal(1, (ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy).FTEStatus);
				Assert.Equal(DataStr.getString("fte.step.4"), GuideText());
				Player.Click(Hint);
				Assert.Equal("module_home", Top());
				Assert.Equal(DataStr.getString("fte.step.5"), GuideText());
				Player.Click(Guide);
				Assert.Contains(" FTEId=1 ", Game.Sent("UserService.completeFTE"));
				Assert.Null(Player.Find("MainScene/ftePanel"));
				Assert.Equal("module_home", Top());
			}
			finally
			{
				Game.Forget("UserService.signin");
				Game.Forget("UserService.loadInfo");
				ApplicationFacade.Instance.SendNotification("fte_break_current_stage");
				Restart();
			}
		}

		[Fact]
		public void APlayerWhoCompletedItIsNotShownItAgain()
		{
			Game.Start();
			Game.Home();
			try
			{
				Game.ClearSent();
				Assert.True(FTEProxy.IsStageComplete(0));
				Assert.Null(Player.Find("MainScene/ftePanel"));
				Assert.Null(Player.Find("MainScene/homePanel/FTECardRewardIntroViewObj"));
				Player.Click("MainScene/toolBarPanel/train/template(Clone)#2");
				Assert.NotNull(Game.Sent("QuestService.getMaps"));
				Assert.Null(Player.Find("MainScene/ftePanel"));
				Assert.Null(Game.Sent("BIService.fte"));
			}
			finally
			{
				Game.Home();
			}
		}
	}
}
