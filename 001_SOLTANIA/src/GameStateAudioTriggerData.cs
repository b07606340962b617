/*
 * Data asset listing audio commands to run on game state transitions, plus fixed command lists for
 * quest and arena victories and defeats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameStateAudioTriggerData : ScriptableObject 
{
	public List<GameStateAudioTriggerModel> gameStateAudioTriggerData;
	
	public List<AudioCommandModel> _questBattleVictoryAudioCommands;
	public List<AudioCommandModel> _questBattleDefeatAudioCommands;

	public List<AudioCommandModel> _arenaBattleVictoryAudioCommands;
	public List<AudioCommandModel> _arenaBattleDefeatAudioCommands;

	// global data scriptable data instance
	public static GameStateAudioTriggerData _instance;
	/// <summary>
	/// Loads the asset from Resources on first access. If the load fails, the instance stays null
	/// and the load is retried on every access.
	/// </summary>
	public static GameStateAudioTriggerData Instance {
		get {
			if (_instance == null) {
			      _instance = Resources.Load ("DataModels/GameStateAudioTriggerData", typeof(GameStateAudioTriggerData)) as GameStateAudioTriggerData;
			}
			return _instance;
		}
	}
}

[Serializable]
public class GameStateAudioTriggerModel
{
	/// <summary>
	/// Says whether a model fires on entering or on leaving a state; None is the zero default.
	/// </summary>
	public enum eTriggerType
	{
		None = 0,
		TriggerOnEnter = 1,
		TriggerOnExit = 2,
	}

	public eTriggerType _triggerType;
	public AudioGameStateManager.eAudioGameState _previousState;
	public AudioGameStateManager.eAudioGameState _nextState;
	public List<AudioCommandModel> _audioCommands;
}
