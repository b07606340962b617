/// <summary>
/// Turns "moduleStackShow" notifications into an audio game state and runs the configured audio
/// commands when that state is entered or left. Init builds the lookups first: detect-table entries
/// grouped by module name, and trigger entries grouped by the state they fire on.
/// HandleMainMediatorNotification passes the module name to DetectGameStateChanges. A module with
/// one entry always maps to that entry's state, or to the next state on a re-show. A module with
/// several entries is resolved by the current state. When the state changes, enter triggers for the
/// new state run first, then exit triggers for the old one. Init must run before any notification,
/// because the dictionaries read here are created only in Init.
/// </summary>
public class AudioGameStateManager {
	/// <summary>
	/// Starts as Any (enum value 0) until the first known module is shown.
	/// </summary>
	private eAudioGameState _currentGameState;
	/// <summary>
	/// Assigned only when the state actually changes. It filters enter triggers and is the key for
	/// exit-trigger lookup.
	/// </summary>
	private eAudioGameState _prevGameState;

	/// <summary>
	/// Keyed by module name; each list keeps the order of the static table.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<GameStateDetectInfo>> _gameStateDetectInfoDict;
	/// <summary>
	/// Keyed by each trigger's _nextState, the state being entered.
	/// </summary>
	private System.Collections.Generic.Dictionary<eAudioGameState, System.Collections.Generic.List<GameStateAudioTriggerModel>> _gameStateEnterTriggerDict;
	/// <summary>
	/// Keyed by each trigger's _previousState, the state being left.
	/// </summary>
	private System.Collections.Generic.Dictionary<eAudioGameState, System.Collections.Generic.List<GameStateAudioTriggerModel>> _gameStateExitTriggerDict;

	/// <summary>
	/// Member order matters: a re-shown module advances the state by adding 1 to its integer value,
	/// and Any must stay 0 because it is the default of _currentGameState.
	/// </summary>
	public enum eAudioGameState {
		Any,
		Home,
		QuestMap,
		QuestStageSelect,
		Questing,
		QuestGetCard,
		QuestPreBattleVS,
		QuestBattle,
		QuestBattleResults,
		LevelUp,
		ArenaSelect,
		ArenaLobby,
		ArenaPreBattleVS,
		ArenaBattle,
		ArenaBattleResults,
		Enlist,
		EnlistGetCard,
		SquadOverview,
		SquadEdit,
		CardBrowser,
		Enhance,
		EnhanceAnim,
		EnhanceShowCard,
		EnhanceResult,
		BossBattleSelect,
		BossPreBattleVS,
		BossBattle,
		BossBattleResults,
		Shop,
		Inventory,
		Vault,
		Mail,
		Unused01,
		Unused02,
		Unused03,
		Evolve,
		EvolveAnim,
		EvolveShowCard,
		EvolveResult,
		/// <summary>
		/// Only TutorialStoryBoard1 appears in the detect table; the two members after it are
		/// reached only by the +1 step on re-show, so all three must stay adjacent and in this
		/// order.
		/// </summary>
		TutorialStoryBoard1,
		TutorialStoryBoard2,
		TutorialStoryBoard3,
		TutorialFactionSelect,
		TutorialFactionConfirm,
		PlayerInfo,
		PointsDispatch,
		LoginReward
	}

	/*
	 * Use moduleShowNotificationValue, _prevShowModuleName, _incStateOnModuleReShow and showModuleName to detect module transition or re-opening of the module
	 * Static table consisting of entry for audio game state change
	 * If the current module only has one entry, as long as open the table will return the same gameState value
	 * If the current module has more than one entry, it needs check the previousGameState value to determine the next gameState value
	 */
	private static GameStateDetectInfo[] _gameStateDetectTable = {
		new GameStateDetectInfo(eAudioGameState.Home, "module_home", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.QuestMap, "module_quest", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.Questing, "module_questing", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.QuestGetCard, "module_get_new_card", eAudioGameState.Questing),
		new GameStateDetectInfo(eAudioGameState.QuestPreBattleVS, "module_versus_anim", eAudioGameState.Questing),
		new GameStateDetectInfo(eAudioGameState.QuestPreBattleVS, "module_versus_anim", eAudioGameState.QuestMap),
		new GameStateDetectInfo(eAudioGameState.QuestBattle, "module_pvp_fighting", eAudioGameState.QuestPreBattleVS),
		new GameStateDetectInfo(eAudioGameState.QuestBattleResults, "module_pvp_result", eAudioGameState.QuestBattle),
		new GameStateDetectInfo(eAudioGameState.LevelUp, "module_level_up_anim", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.ArenaSelect, "module_arena_lobby", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.ArenaLobby, "module_small_arena", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.ArenaPreBattleVS, "module_versus_anim", eAudioGameState.ArenaLobby),
		new GameStateDetectInfo(eAudioGameState.ArenaBattle, "module_pvp_fighting", eAudioGameState.ArenaPreBattleVS),
		new GameStateDetectInfo(eAudioGameState.ArenaBattleResults, "module_pvp_result", eAudioGameState.ArenaBattle),
		new GameStateDetectInfo(eAudioGameState.Enlist, "module_gacha", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.EnlistGetCard, "module_get_new_card", eAudioGameState.Enlist),
		new GameStateDetectInfo(eAudioGameState.SquadOverview, "module_deck_manager", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.SquadEdit, "module_new_deck_editor", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.CardBrowser, "module_card_browser", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.Enhance, "module_card_enhance", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.EnhanceAnim, "module_card_merge_result", eAudioGameState.Enhance),
		new GameStateDetectInfo(eAudioGameState.EnhanceShowCard, "module_upgrade_card_anim", eAudioGameState.EnhanceAnim),
		new GameStateDetectInfo(eAudioGameState.EnhanceResult, "module_card_merge_result", eAudioGameState.EnhanceShowCard),
		new GameStateDetectInfo(eAudioGameState.Evolve, "module_evolve_evolve", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.EvolveAnim, "module_evolve_result", eAudioGameState.Evolve),
		new GameStateDetectInfo(eAudioGameState.EvolveShowCard, "module_upgrade_card_anim", eAudioGameState.EvolveAnim),
		new GameStateDetectInfo(eAudioGameState.EvolveResult, "module_evolve_result", eAudioGameState.EvolveShowCard),
		new GameStateDetectInfo(eAudioGameState.BossBattleSelect, "module_boss_list", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.BossPreBattleVS, "module_versus_anim", eAudioGameState.BossBattleSelect),
		new GameStateDetectInfo(eAudioGameState.BossBattle, "module_boss_fighting", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.BossBattleResults, "MODULE_PVE_RESULT", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.Shop, "module_shop", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.Inventory, "module_inventory", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.Vault, "module_global_inventory", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.Mail, "module_inbox", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.TutorialStoryBoard1, "module_story_board", eAudioGameState.Any, true),
		new GameStateDetectInfo(eAudioGameState.TutorialFactionSelect, "module_faction", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.TutorialFactionConfirm, "module_faction_desc", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.PlayerInfo, "module_player_info", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.PointsDispatch, "module_points_dispatch", eAudioGameState.Any),
		new GameStateDetectInfo(eAudioGameState.LoginReward, "module_login_reward", eAudioGameState.Any)
	};

	/// <summary>
	/// One row of the detect table: entering module _moduleShowNotificationValue while in
	/// _previousGameState yields _gameState.
	/// </summary>
	private class GameStateDetectInfo {
		public eAudioGameState _gameState;
		public string _moduleShowNotificationValue;
		public eAudioGameState _previousGameState;
		/// <summary>
		/// When true, showing the same module twice in a row advances the state by one instead of
		/// returning _gameState again.
		/// </summary>
		public bool _incStateOnModuleReShow;

		public GameStateDetectInfo(eAudioGameState gameState, string moduleShowNotificationValue, eAudioGameState previousGameState, bool incStateOnReShow = false) {
			_gameState = gameState;
			_moduleShowNotificationValue = moduleShowNotificationValue;
			_previousGameState = previousGameState;
			_incStateOnModuleReShow = incStateOnReShow;
		}
	}

	/// <summary>
	/// Starts empty, so the first module shown never counts as a re-show.
	/// </summary>
	private string _prevShowModuleName = string.Empty;

	/// <summary>
	/// Calling this again logs an error and keeps the detect dictionary, but both trigger
	/// dictionaries are rebuilt from scratch.
	/// </summary>
	public void Init() {
		InitGameStateDetectInfo();
		InitGameStateAudioTriggerHandler();
	}

	/// <summary>
	/// Other notification names are ignored. The body should be the module name; a non-string body
	/// becomes null, and Dictionary.TryGetValue throws on a null key.
	/// </summary>
	public void HandleMainMediatorNotification(PureMVC.Interfaces.INotification notification) {
		switch(notification.Name) {
		case "moduleStackShow":
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.Append("MainMediator notification:");
			builder.AppendFormat("  Name={0}", notification.Name);
			builder.AppendFormat("  Body={0}", notification.Body);
			AudioManager.LogDebugInfo(builder.ToString());
			DetectGameStateChanges(notification.Body as string);
			break;
		}
	}

	/// <summary>
	/// Groups table rows by module name. For example, "module_versus_anim" gets four rows, whose
	/// previous states are Questing, QuestMap, ArenaLobby and BossBattleSelect.
	/// </summary>
	private void InitGameStateDetectInfo() {
		if(_gameStateDetectInfoDict == null) {
			AudioManager.LogDebugInfo("Init Game State Detect Info Dictionary.");
			_gameStateDetectInfoDict = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<GameStateDetectInfo>>();

			foreach(GameStateDetectInfo info in _gameStateDetectTable) {
				System.Collections.Generic.List<GameStateDetectInfo> list = null;
				if(_gameStateDetectInfoDict.TryGetValue(info._moduleShowNotificationValue, out list) == false) {
					list = new System.Collections.Generic.List<GameStateDetectInfo>();
					_gameStateDetectInfoDict.Add(info._moduleShowNotificationValue, list);
					AudioManager.LogDebugInfo(string.Format("Created new Game State Detect Info Dictionary entry for module {0}", info._moduleShowNotificationValue));
				}
				list.Add(info);
				AudioManager.LogDebugInfo(string.Format("Added Game State Detect Info Table entry for module {0} position {1}", info._moduleShowNotificationValue, list.Count-1));
			}
		} else {
			AudioManager.LogError("Game State Detect Info Dictionary already initialized.");
		}
	}

	/// <summary>
	/// A module name not in the dictionary leaves the state and _prevShowModuleName unchanged, so
	/// no triggers fire.
	/// </summary>
	private void DetectGameStateChanges(string showModuleName) {
		// Save current state
		eAudioGameState prevGameState = _currentGameState;
		
		// Find module in game state detect info dictionary
		System.Collections.Generic.List<GameStateDetectInfo> list = null;
		if(_gameStateDetectInfoDict.TryGetValue(showModuleName, out list) == true) {
			if(list.Count == 1) {		// Count of one means that the module can only be transitioned to one state
				GameStateDetectInfo info = list[0];

				// Example: "module_story_board" shown after another module gives
				// TutorialStoryBoard1; shown again right after itself, it gives
				// TutorialStoryBoard2, then TutorialStoryBoard3.
				if(info._incStateOnModuleReShow && (showModuleName.CompareTo(_prevShowModuleName)==0)) {
					_currentGameState = (eAudioGameState)((int)_currentGameState + 1);
				} else {
					// Check that the previous state is set to Any
					if(info._previousGameState != eAudioGameState.Any)
						AudioManager.LogDebugInfo(string.Format("Game state detect table entry for module {0} has only one entry but previous state is not set to Any", showModuleName));
					// A single-entry module ignores the current state entirely.
					_currentGameState = info._gameState;
				}
			} else {
				// Find matching module in list according to previous state
				foreach(GameStateDetectInfo info in list) {
					if(info._previousGameState == eAudioGameState.Any)
						AudioManager.LogDebugInfo(string.Format("Game state detect table entry for module {0} has more than one entry but previous state is set to Any", showModuleName));

					// Found matching module/state, update state
					if(info._previousGameState == _currentGameState) {
						_currentGameState = info._gameState;
						// Stops later rows from being tested against the state that was just
						// updated.
						break;
					}
				}
			}

			// Recorded whenever the module is known, even if the state did not change.
			_prevShowModuleName = showModuleName;
		}

		// Test for game state change
		if(_currentGameState != prevGameState) {
			// A re-show that resolves to the same state skips this block entirely, so it fires no
			// triggers.
			_prevGameState = prevGameState;

			AudioManager.LogDebugInfo(string.Format("New audio game state: {0}", _currentGameState));

			// Check for any entry on enter triggers
			System.Collections.Generic.List<GameStateAudioTriggerModel> enterTriggerList;
			// Enter triggers run before exit triggers, so the new state's commands execute before
			// the old state's exit commands.
			if(_gameStateEnterTriggerDict.TryGetValue(_currentGameState, out enterTriggerList) == true) {

				// Iterate through enter trigger list
				foreach(GameStateAudioTriggerModel entry in enterTriggerList) {
					// Trigger audio command if previous state matches condition or is set to Any
					if(entry._previousState == eAudioGameState.Any || entry._previousState == _prevGameState) {
						// Each matching entry's commands run in list order. Several entries for
						// the same state can all fire.
						AudioManager.Commands.ExecuteAudioCommands(entry._audioCommands);
					}
				}
			}

			// Check for any entry on exit triggers
			System.Collections.Generic.List<GameStateAudioTriggerModel> exitTriggerList;
			// Exit triggers are looked up by the state just left. Each one fires only if its
			// _nextState is Any or the new state.
			if(_gameStateExitTriggerDict.TryGetValue(_prevGameState, out exitTriggerList) == true) {

				// Iterate through exit trigger list
				foreach(GameStateAudioTriggerModel entry in exitTriggerList) {
					// Trigger audio command if next state matches condition or is set to Any
					if(entry._nextState == eAudioGameState.Any || entry._nextState == _currentGameState) {
						AudioManager.Commands.ExecuteAudioCommands(entry._audioCommands);
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds both dictionaries from GameStateAudioTriggerData.Instance. Trigger types other than
	/// the two handled cases are skipped.
	/// </summary>
	private void InitGameStateAudioTriggerHandler() {
		_gameStateEnterTriggerDict = new System.Collections.Generic.Dictionary<eAudioGameState, System.Collections.Generic.List<GameStateAudioTriggerModel>>();
		_gameStateExitTriggerDict = new System.Collections.Generic.Dictionary<eAudioGameState, System.Collections.Generic.List<GameStateAudioTriggerModel>>();

		GameStateAudioTriggerData data = GameStateAudioTriggerData.Instance;
		foreach(GameStateAudioTriggerModel entry in data.gameStateAudioTriggerData) {
			switch(entry._triggerType) {
			case GameStateAudioTriggerModel.eTriggerType.TriggerOnEnter: {
				System.Collections.Generic.List<GameStateAudioTriggerModel> enterTriggerList;
				// An enter trigger is filed under the state it enters. Its _previousState is then
				// checked only when it fires.
				if(!_gameStateEnterTriggerDict.TryGetValue(entry._nextState, out enterTriggerList)) {
					enterTriggerList = new System.Collections.Generic.List<GameStateAudioTriggerModel>();
					_gameStateEnterTriggerDict.Add(entry._nextState, enterTriggerList);
				}
				enterTriggerList.Add(entry);
				AudioManager.LogDebugInfo(string.Format("Add game state enter trigger dict entry for {0}", entry._nextState.ToString()));
				break;
			}
			case GameStateAudioTriggerModel.eTriggerType.TriggerOnExit:  {
				System.Collections.Generic.List<GameStateAudioTriggerModel> exitTriggerList;
				// An exit trigger is filed under the state it leaves. Its _nextState is then
				// checked only when it fires.
				if(!_gameStateExitTriggerDict.TryGetValue(entry._previousState, out exitTriggerList)) {
					exitTriggerList = new System.Collections.Generic.List<GameStateAudioTriggerModel>();
					_gameStateExitTriggerDict.Add(entry._previousState, exitTriggerList);
				}
				exitTriggerList.Add(entry);
				AudioManager.LogDebugInfo(string.Format("Add game state exit trigger dict entry for {0}", entry._previousState.ToString()));
				break;
			}
			}
		}
	}
}
