using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using Xunit;

namespace Tests
{
	// Navigation and the common popups: the module stack with the tool bar and back, the confirm
	// dialog, the player info popup and the error commands, in the running game.
	public class NavigationTests
	{
		static string Top()
		{
			return (ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy).PeekModule();
		}

		// The action restarts the game (LoadingScene again, a new facade), which signs in and reaches home.
		static void RestartsToHome(Action action)
		{
			IFacade before = ApplicationFacade.Instance;
			action();
			Player.Settle();
			Assert.NotSame(before, ApplicationFacade.Instance);
			Assert.Equal("module_home", Top());
		}

		static void Back()
		{
			EscapeResponseManager.frameEscape = true;
			Player.Run(0.1f);
			Player.Settle();
		}

		[Fact]
		public void PlayerInfoOpensFromHomeRenamesAndBackReturnsHome()
		{
			Game.Start();
			Game.Home();
			try
			{
				Player.Click("MainScene/homePanel/LeadAvatar");
				Assert.Equal("module_player_info", Top());
				Assert.Equal("Tester", Game.Label("MainScene/playerInfoPanel/playerName"));
				Assert.Equal("5", Game.Label("MainScene/playerInfoPanel/topLeftBarPrefab(Clone)/level"));
				Assert.Equal("5000", Game.Label("MainScene/playerInfoPanel/gold"));
				Assert.Null(Player.Find("MainScene/toolBarPanel/train/template(Clone)#9"));

				// An empty name is refused before anything is sent; a new one goes to the server and shows.
				Game.ClearSent();
				Player.Click("MainScene/playerInfoPanel/changeName");
				Player.Type("MainScene/playerInfoPanel/nameInput", "");
				Assert.Null(Game.Sent("UserService.changeName"));
				Player.Click("MainScene/playerInfoPanel/changeName");
				Player.Type("MainScene/playerInfoPanel/nameInput", "Knight42");
				Assert.Contains(" name=Knight42 ", Game.Sent("UserService.changeName"));
				Assert.Equal("Knight42", Game.Label("MainScene/playerInfoPanel/playerName"));

				// Back: the escape key answers with the tool bar's home button, which brings the home menu back.
				Back();
				Assert.Equal("module_home", Top());
				Assert.NotNull(Player.Find("MainScene/toolBarPanel/train/template(Clone)#9"));
			}
			finally
			{
				// The stand-in keeps the name given: the next tests start from the sample's.
				PlayerInfoProxy.Instance().ChangeName("Tester");
				Player.Settle();
				Game.Home();
			}
		}

		[Fact]
		public void ConfirmDialogYesAndNoReachTheirCallback()
		{
			Game.Start();
			Game.Home();
			List<bool> answers = new List<bool>();
			ApplicationFacade.Instance.SendNotification("showConfirmation", new ConfirmationVO("Leave?", "Tip", ConfirmationVO.BUTTON_OK_CANCEL, answers.Add));
			ApplicationFacade.Instance.SendNotification("showConfirmation", new ConfirmationVO("Sure?", "Tip", ConfirmationVO.BUTTON_OK_CANCEL, answers.Add));
			Assert.Equal("Leave?", Game.Label("MainScene/confirmDialogPanel/descLabel"));
			Player.Click("MainScene/confirmDialogPanel/okButton");
			Assert.Equal("Sure?", Game.Label("MainScene/confirmDialogPanel/descLabel"));
			Player.Click("MainScene/confirmDialogPanel/cancelButton");

			Assert.Equal(new[] { true, false }, answers);
			Assert.Null(Player.Find("MainScene/confirmDialogPanel"));
			Assert.Equal("module_home", Top());

			// Back on the home screen asks whether to leave the game; no keeps it.
			Back();
			Assert.Equal(DataStr.getString("common.restartGame"), Game.Label("MainScene/confirmDialogPanel/descLabel"));
			Player.Click("MainScene/confirmDialogPanel/cancelButton");
			Assert.Null(Player.Find("MainScene/confirmDialogPanel"));
			Assert.False(UnityEngine.Application.QuitRequested);
		}

		[Fact]
		public void AnErrorCodeShowsItsPopupAndAFatalOneRestarts()
		{
			Game.Start();
			Game.Home();
			try
			{
				// A code above 10000 shows error.<code>; for 10006 the player is taken home after OK.
				Game.Answer("QuestService.getMaps", "{\"success\":false,\"code\":10006}");
				Player.Click("MainScene/toolBarPanel/train/template(Clone)#2");
				Assert.Equal(DataStr.getString("error.10006"), Game.Label("MainScene/confirmDialogPanel/descLabel"));
				Game.ClearSent();
				Player.Click("MainScene/confirmDialogPanel/okButton");
				Assert.NotNull(Game.Sent("UserService.loadInfo"));
				Assert.Equal("module_home", Top());

				// A code up to 10000 that ErrorCommand does not name restarts the game after its notice.
				Game.Answer("QuestService.getMaps", "{\"success\":false,\"code\":500}");
				Player.Click("MainScene/toolBarPanel/train/template(Clone)#2");
				Assert.Equal(DataStr.getString("error.fatal", 500), Game.Label("MainScene/confirmDialogPanel/descLabel"));
				Game.ClearSent();
				RestartsToHome(() => Player.Click("MainScene/confirmDialogPanel/okButton"));
				Assert.NotNull(Game.Sent("UserService.signin"));

				// A request that fails (a reply the stand-in cannot make) offers a retry, which sends it again as it was.
				Game.Answer("QuestService.getMaps", "");
				Player.Click("MainScene/toolBarPanel/train/template(Clone)#2");
				Assert.Equal(DataStr.getLocalString("common.network.retry"), Game.Label("MainScene/confirmDialogPanel/descLabel"));
				string failed = Game.Sent("QuestService.getMaps");
				Game.Forget("QuestService.getMaps");
				Game.ClearSent();
				Player.Click("MainScene/confirmDialogPanel/okButton");
				Assert.Equal(failed, Game.Sent("QuestService.getMaps"));
			}
			finally
			{
				Game.Forget("QuestService.getMaps");
				Game.Home();
			}
		}

		[Fact]
		public void BanAndSuspensionShowTheBanDialogAndASuspensionEndsInARestart()
		{
			Game.Start();
			Game.Home();
			try
			{
				Game.Answer("UserService.loadInfo", "{\"success\":false,\"code\":3001}");
				Game.Home();
				Assert.Equal(DataStr.getString("common.ban.info"), Game.Label("MainScene/userBanDialog/lb_desc"));
				Assert.Null(Player.Find("MainScene/userBanDialog/go_timer"));

				Game.Answer("UserService.loadInfo", "{\"success\":false,\"code\":3002,\"extra\":{\"banDownCount\":9}}");
				Game.Home();
				Assert.Equal(DataStr.getString("common.suspend.info"), Game.Label("MainScene/userBanDialog/lb_desc"));
				Assert.StartsWith("00:00:0", Game.Label("MainScene/userBanDialog/lb_hms"));
				Game.Forget("UserService.loadInfo");
				RestartsToHome(() => Player.Run(9.5f));
			}
			finally
			{
				Game.Forget("UserService.loadInfo");
				Game.Home();
			}
		}

		[Fact]
		public void MaintenanceCountsDownThenRestarts()
		{
			Game.Start();
			Game.Home();
			try
			{
				// The server in maintenance answers so to the seed update too, which the game may send at the
				// countdown's first tick: a success would set the game's clock to the server's, which the
				// player's frames run ahead of, and stretch the countdown past the run below.
				string maintenance = "{\"success\":false,\"code\":2002,\"extra\":{\"maintainanceRemain\":20}}";
				Game.Answer("UserService.loadInfo", maintenance);
				Game.Answer("GameService.updateSeed", maintenance);
				Game.Home();
				string notice = Game.Label("MainScene/confirmDialogPanel/descLabel");
				Player.Run(2f);
				Assert.NotEqual(notice, Game.Label("MainScene/confirmDialogPanel/descLabel"));
				Game.Forget("UserService.loadInfo");
				Game.Forget("GameService.updateSeed");
				RestartsToHome(() => Player.Run(20f));
			}
			finally
			{
				Game.Forget("UserService.loadInfo");
				Game.Forget("GameService.updateSeed");
				Game.Home();
			}
		}

		[Fact]
		public void OpenWithParameterSetsTheParameterThenOpensTheModule()
		{
			Game.Start();
			Game.Home();
			try
			{
				Game.ClearSent();
				ApplicationFacade.Instance.SendNotification("open_moduld_with_parameter", new OpenModuleWithParameterVO("module_pvp", "Arena_4"));
				Player.Settle();
				Assert.Equal(4, PVPProxy.eventBigArenaId);
				Assert.NotNull(Game.Sent("ArenaService.getBigArena"));

				// Any other key opens its module as the side bar does.
				ApplicationFacade.Instance.SendNotification("open_moduld_with_parameter", new OpenModuleWithParameterVO("module_player_info", "x"));
				Player.Settle();
				Assert.Equal("module_player_info", Top());
			}
			finally
			{
				PVPProxy.eventBigArenaId = 0;
				Game.Home();
			}
		}
	}
}
