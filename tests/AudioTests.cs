using System;
using System.Collections.Generic;
using System.IO;
using PureMVC.Observer;
using UnityEngine;
using Xunit;
using State = AudioGameStateManager.eAudioGameState;
using Trigger = GameStateAudioTriggerModel.eTriggerType;

namespace Tests
{
	// Audio: the music each module's game state chooses and a click's sound, posted to the Fabric stand-in (which
	// logs each event), the settings' switches that silence them; AudioEventTranslate's mapping; the game-state rules.
	public class AudioTests
	{
		const string Quest = "MainScene/toolBarPanel/train/template(Clone)#2";

		// The Fabric stand-in's log of what the game posts while act runs.
		static string Posted(Action act)
		{
			TextWriter was = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try
			{
				act();
			}
			finally
			{
				Console.SetOut(was);
			}
			return log.ToString();
		}

		[Fact]
		public void ModulesPostTheirMusicAClickItsSoundAndTheSwitchesSilenceThem()
		{
			Game.Start();
			Game.Home();
			try
			{
				string quest = Posted(() => Player.Click(Quest));
				Assert.Contains("Fabric PlaySound UI/Sidebar/Tap", quest);
				Assert.Contains("Fabric StopSound MUS/Home/Camelot", quest);
				Assert.Contains("Fabric PlaySound MUS/QuestAmbient", quest);
				Assert.Contains("Fabric PlaySound MUS/Home/Camelot", Posted(Game.Home));

				Player.Click("MainScene/homePanel/LeadAvatar");
				Player.Click(Quest);
				Player.Click("MainScene/settingView/music/musicOff");
				Player.Click("MainScene/settingView/sfx/sfxOff");
				Game.Home();
				quest = Posted(() => Player.Click(Quest));
				Assert.DoesNotContain("UI/Sidebar/Tap", quest);
				// Music off mutes the music group (AudioVolumeFade); its events are still posted.
				Assert.Contains("Fabric PlaySound MUS/QuestAmbient", quest);
				Assert.Equal(0f, Fabric.FabricManager.Instance.GetComponentByName("Audio_MUS").Volume);
			}
			finally
			{
				Game.Home();
				Player.Click("MainScene/homePanel/LeadAvatar");
				Player.Click(Quest);
				Player.Click("MainScene/settingView/music/musicOn");
				Player.Click("MainScene/settingView/sfx/sfxOn");
				Game.Home();
			}
		}

		[Fact]
		public void OldEventNamesTranslateToTheirNewNamesAndOthersPassThrough()
		{
			Assert.Equal("AMB/Quest/Canyons", AudioEventTranslate.Translate("AMB/Quest/Canyons"));
			Assert.Equal("MUS/Battle/Main", AudioEventTranslate.Translate("BGM/vs_battle"));
			Assert.Equal("AMB/FirstTimeExperience", AudioEventTranslate.Translate("FTE/Ambient"));
			Assert.Equal("SFX/LevelUp", AudioEventTranslate.Translate("SFX/level_up"));
			Assert.Equal("UI/Treasury/Collect/All", AudioEventTranslate.Translate("SFX/UI/Treasury/CollectAll"));
			Assert.Equal("MUS/Home/Camelot", AudioEventTranslate.Translate("MUS/Home/Camelot"));
		}

		// Each trigger posts its own name at once (a sound with no delay), through the running game's audio commands.
		static GameStateAudioTriggerModel On(Trigger type, State previous, State next, string sound)
		{
			AudioCommandModel command = new AudioCommandModel { _commandType = AudioCommandModel.eAudioCommandType.PlaySfxDelayed, _param1ValueStr = sound };
			return new GameStateAudioTriggerModel { _triggerType = type, _previousState = previous, _nextState = next, _audioCommands = new List<AudioCommandModel> { command } };
		}

		[Fact]
		public void AModulePicksItsStateByThePreviousOneAndTriggersFireOnlyForTheirOtherState()
		{
			Game.Start();
			GameStateAudioTriggerData was = GameStateAudioTriggerData._instance;
			GameStateAudioTriggerData data = ScriptableObject.CreateInstance<GameStateAudioTriggerData>();
			data.gameStateAudioTriggerData = new List<GameStateAudioTriggerModel> {
				On(Trigger.TriggerOnEnter, State.Any, State.QuestPreBattleVS, "quest vs"),
				On(Trigger.TriggerOnExit, State.Questing, State.Any, "left questing"),
				On(Trigger.TriggerOnEnter, State.ArenaLobby, State.ArenaPreBattleVS, "arena vs from the lobby"),
				On(Trigger.TriggerOnEnter, State.Home, State.ArenaPreBattleVS, "arena vs from home"),
				On(Trigger.TriggerOnExit, State.ArenaLobby, State.Home, "lobby to home"),
				On(Trigger.TriggerOnEnter, State.Any, State.TutorialStoryBoard2, "second story board")
			};
			GameStateAudioTriggerData._instance = data;
			try
			{
				AudioGameStateManager states = new AudioGameStateManager();
				states.Init();
				Func<string, string> show = module => Posted(() => states.HandleMainMediatorNotification(new Notification("moduleStackShow", module, null)));

				Assert.Equal("", show("module_questing"));
				string vs = show("module_versus_anim");
				Assert.Contains("Fabric PlaySound quest vs", vs);
				Assert.Contains("Fabric PlaySound left questing", vs);

				Assert.Equal("", show("module_small_arena"));
				vs = show("module_versus_anim");
				Assert.Contains("Fabric PlaySound arena vs from the lobby", vs);
				Assert.DoesNotContain("from home", vs);
				Assert.DoesNotContain("lobby to home", vs);
				// A module the table doesn't know, or one with no entry for the state before it, leaves the state.
				Assert.Equal("", show("module_unknown"));
				Assert.Equal("", show("module_versus_anim"));

				// The story board steps on to the next state each time it is shown again.
				Assert.Equal("", show("module_story_board"));
				Assert.Contains("Fabric PlaySound second story board", show("module_story_board"));
			}
			finally
			{
				GameStateAudioTriggerData._instance = was;
			}
		}
	}
}
