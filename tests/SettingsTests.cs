/*
 * Drives the settings screens from the home avatar, reading the top module through
 * ModuleStackProxy and switch state through UICheckbox. OpenSettings asserts it reached
 * module_setting, so each test can reopen settings after a restart or a close. Sign-up checks
 * refusals made on the client before anything is sent, then replays server failure answers set
 * with Game.Answer. Stored preferences outlive a restart, so tests that write them reset them in
 * finally.
 */
using PureMVC.Interfaces;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Settings and account: the settings from the player info, their music and sound switches, another
	// language, help, the sign-up's checks and the server's refusals, and PlayerPrefsProxy's kept settings.
	public class SettingsTests
	{
		// The side bar's second button: the player info's settings, the settings' language, the language's save.
		const string SideBar2 = "MainScene/toolBarPanel/train/template(Clone)#2";
		const string SignUp = "MainScene/settingSignUpView/";

		/// <summary>
		/// Reads the module stack without popping it.
		/// </summary>
		static string Top()
		{
			return (ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy).PeekModule();
		}

		static bool Checked(string path)
		{
			return Player.Find(path).GetComponent<UICheckbox>().isChecked;
		}

		/// <summary>
		/// Asserting the click's result makes a missing side bar button fail here instead of in a
		/// later check.
		/// </summary>
		static void OpenSettings()
		{
			Player.Click("MainScene/homePanel/LeadAvatar");
			Assert.True(Player.Click(SideBar2));
			Assert.Equal("module_setting", Top());
		}

		/// <summary>
		/// Each call overwrites all three fields before the click, so one attempt's input never
		/// carries into the next.
		/// </summary>
		static void SignUpWith(string email, string password, string confirm)
		{
			Player.Type(SignUp + "email", email);
			Player.Type(SignUp + "password", password);
			Player.Type(SignUp + "confirmPassword", confirm);
			Player.Click(SignUp + "OnClickSignup");
		}

		[Fact]
		public void SwitchesStayOffThroughARestartOnAnotherLanguageAndHelpListsItsTopics()
		{
			Game.Start();
			Game.Home();
			try
			{
				OpenSettings();
				Player.Click("MainScene/settingView/music/musicOff");
				Player.Click("MainScene/settingView/sfx/sfxOff");
				// The default of 1 makes a missing key fail the check; switching off must store 0.
				Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsProxy.MUSIC, 1));
				Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsProxy.SFX, 1));

				// Help, from the settings' side bar: the table's groups and topics, the first topic shown, another chosen.
				Player.Click("MainScene/toolBarPanel/train/template(Clone)#4");
				const string Topics = "MainScene/helpView/sideList/dragPanel/";
				// Topic ids are not consecutive, so each row is found by its id.
				Assert.Equal(new[] { "Cards", "Quests", "Contact us" }, new[] { Game.Label(Topics + "topic_1/name"), Game.Label(Topics + "topic_2/name"), Game.Label(Topics + "topic_99/name") });
				Assert.Equal("Cards", Game.Label("MainScene/helpView/titleLabel"));
				Player.Click(Topics + "topic_2");
				Assert.Equal("Quests", Game.Label("MainScene/helpView/titleLabel"));
				Assert.Equal("Clear an area to open the next.", Game.Label("MainScene/helpView/contentList/dragPanel/paragraphPrefab(Clone)#2/name"));
				// The tool bar's first button leaves help and returns to settings.
				Player.Click("MainScene/toolBarPanel/train/template(Clone)#1");
				Assert.Equal("module_setting", Top());

				// French: the notice comes in the client's own French strings, and the restart asks the server for
				// the string table again in French.
				Player.Click(SideBar2);
				// Picks the list's second language; the same side bar button then saves it.
				Player.Click("MainScene/settingLangView/uiTable/itemPrefab(Clone)#2");
				Player.Click(SideBar2);
				Assert.Equal("La langue change au redémarrage du jeu.", Game.Label("MainScene/confirmDialogPanel/descLabel"));
				// Kept to prove the restart built a new facade.
				IFacade before = ApplicationFacade.Instance;
				// Cleared so the upgrade request read below is the one the restart sent.
				Game.ClearSent();
				Player.Click("MainScene/confirmDialogPanel/okButton");
				Player.Settle();
				Assert.NotSame(before, ApplicationFacade.Instance);
				Assert.Equal("module_home", Top());
				string upgrade = Game.Sent("GameService.upgrade");
				// The restart forces the string table again in the chosen language.
				Assert.Contains(" forceString=1 ", upgrade);
				Assert.Contains(" lang=fr ", upgrade);

				OpenSettings();
				// The switches set before the restart are read back as off.
				Assert.True(Checked("MainScene/settingView/music/musicOff"));
				Assert.False(Checked("MainScene/settingView/music/musicOn"));
				Assert.True(Checked("MainScene/settingView/sfx/sfxOff"));
				Player.Click("MainScene/settingView/music/musicOn");
				Player.Click("MainScene/settingView/sfx/sfxOn");
				// Default 0 this time, so only a stored 1 passes.
				Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsProxy.MUSIC, 0));
			}
			finally
			{
				(ApplicationFacade.Instance.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy).Lang = "en";
				Game.Home();
			}
		}

		[Fact]
		public void SignUpRefusesAMissingAddressAShortOrUnconfirmedPasswordAndShowsTheServersRefusal()
		{
			Game.Start();
			Game.Home();
			try
			{
				OpenSettings();
				Player.Click("MainScene/settingView/signUp");
				// Cleared so the Null check on sign-up counts only this test's attempts.
				Game.ClearSent();
				SignUpWith("", "secret12", "secret12");
				Assert.NotNull(Player.Find(SignUp + "tip_email"));
				// The address is now valid, clearing its tip, but the short password raises the
				// password tip.
				SignUpWith("tester@example.com", "secret", "secret");
				Assert.Null(Player.Find(SignUp + "tip_email"));
				Assert.NotNull(Player.Find(SignUp + "tip_passwd"));
				SignUpWith("tester@example.com", "secret12", "secret13");
				Assert.NotNull(Player.Find(SignUp + "tip_passwd_confirm"));
				// None of the three refusals reached the server.
				Assert.Null(Game.Sent("UserService.signupPrivetor"));

				// The server finds the address malformed, or taken: the view says so and stays.
				Game.Answer("UserService.signupPrivetor", "{\"success\":false,\"code\":10002}");
				// The client lets an address without "@" through; only the server answer refuses
				// it.
				SignUpWith("tester.example.com", "secret12", "secret12");
				Assert.Contains(" email=tester.example.com password=secret12 ", Game.Sent("UserService.signupPrivetor"));
				Assert.Equal(DataStr.getString("error.signup.email.invaild"), Game.Label(SignUp + "tip_server_reply"));
				Game.Answer("UserService.signupPrivetor", "{\"success\":false,\"code\":10001}");
				SignUpWith("tester@example.com", "secret12", "secret12");
				Assert.Equal(DataStr.getString("error.signup.exist"), Game.Label(SignUp + "tip_server_reply"));

				// Closed, the settings show again and open again the next time.
				Player.Click(SignUp + "OnClickClose");
				// Closing removes the sign-up view and leaves settings on top.
				Assert.Null(Player.Find("MainScene/settingSignUpView"));
				Assert.Equal("module_setting", Top());
				Game.Home();
				OpenSettings();
			}
			finally
			{
				Game.Forget("UserService.signupPrivetor");
				Game.Home();
			}
		}

		[Fact]
		public void PlayerPrefsProxyLoadsTheKeptSettingsAsTheNextStartDoes()
		{
			Game.Start();
			// Kept to be restored after the test changes the language.
			string lang = PlayerPrefs.GetString(PlayerPrefsProxy.APP_LANG);
			try
			{
				// A fresh proxy reads the stored keys the way the next start would.
				PlayerPrefsProxy now = new PlayerPrefsProxy();
				now.LoadPlayerPrefs();
				now.Music = false;
				now.Lang = "ja";
				now.switchAppLang = true;
				// With the key removed, the next load must fall back to sound on.
				PlayerPrefs.DeleteKey(PlayerPrefsProxy.SFX);

				PlayerPrefsProxy next = new PlayerPrefsProxy();
				next.LoadPlayerPrefs();
				Assert.False(next.Music);
				Assert.True(next.Sfx);
				Assert.Equal("ja", next.Lang);
				Assert.True(next.switchAppLang);

				// With no stored language the device's is taken and kept.
				PlayerPrefs.DeleteKey(PlayerPrefsProxy.APP_LANG);
				// With no stored language, the device's is returned and stored, as the next check
				// shows.
				Assert.Equal(PlayerPrefsProxy.GetSystemLanuage(), PlayerPrefsProxy.GetAppLanguage());
				Assert.True(PlayerPrefs.HasKey(PlayerPrefsProxy.APP_LANG));
			}
			finally
			{
				// Restores music and sound on, no pending language switch, and the kept language.
				PlayerPrefs.SetInt(PlayerPrefsProxy.MUSIC, 1);
				PlayerPrefs.SetInt(PlayerPrefsProxy.SFX, 1);
				PlayerPrefs.SetInt(PlayerPrefsProxy.SWITCH_APP_LANG, 0);
				PlayerPrefs.SetString(PlayerPrefsProxy.APP_LANG, lang);
			}
		}
	}
}
