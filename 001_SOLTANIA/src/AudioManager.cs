using UnityEngine;
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

public class AudioManager : PersistentSingleton<AudioManager> {

	/* Private members */
	private AudioGameStateManager _audioGameStateMgr;
	private AudioCommands _commands;
	private AudioVolumeFade _volumeFade;
	private float _musSettingVolume;
	private float _sfxSettingVolume;

	private GameObject _audioPrefab;
	private GameObject _audioGo;
	private bool _isInitialized;

	// Quest Map data
	private Dictionary<string, QuestStageAudioDataModel> questStageAudioDataDict = new Dictionary<string, QuestStageAudioDataModel>();
	private QuestStageAudioDataModel _currentQuestStageData;

	private string currentAmbPrefab = string.Empty;

	/* Public members */
	public static AudioGameStateManager AudioGameStateMgr {
		get {
			return Instance._audioGameStateMgr;
		}
	}

	public static AudioCommands Commands {
		get {
			return Instance._commands;
		}
	}

	public static AudioVolumeFade VolumeFade {
		get {
			return Instance._volumeFade;
		}
	}

	public static float MusSettingVolume {
		get {
			return Instance._musSettingVolume;
		}
	}

	public static float SfxSettingVolume {
		get {
			return Instance._sfxSettingVolume;
		}
	}

	public bool MusicOn {
		set {
			if(value == true) {
				_musSettingVolume = 1.0f;
			} else {
				_musSettingVolume = 0.0f;
			}
		}
	}

	public bool SfxOn {
		set {
			if(value == true) {
				_sfxSettingVolume = 1.0f;
			} else {
				_sfxSettingVolume = 0.0f;
			}
		}
	}

	public override void Awake() {
		base.Awake();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Called when the object becomes enabled and active.
	void OnEnable() {
	}
	
	// Called when the object becomes disabled or inactive.
	void OnDisable() {
	}
	
	// Destroying the attached Behaviour will result in the game or Scene 
	// receiving OnDestroy.
	void OnDestroy() {
	}

	public void Init() {
		// Create and initialize the game state manager
	    _audioGameStateMgr = new AudioGameStateManager();
		_audioGameStateMgr.Init();

		_commands = new AudioCommands();
		_commands.Init();

		// Create, initialize and start VolumeFade
		_volumeFade = new AudioVolumeFade();
		_volumeFade.Init();

		// Load in prefabs
		StartCoroutine(LoadStartupPrefabs());

		InitQuestAudioData();

		MusicOn = SoundHelper.isMusicOn;
		SfxOn = SoundHelper.isSFXOn;
	}

	private IEnumerator LoadStartupPrefabs() {
		// Look for Audio Prefab
		_audioGo = GameObject.Find("Audio");
		if (_audioGo != null) {
			// Wait a frame if audio game object already exists
			yield return 0;
		}

		// Load Audio From Resources.
		if(_audioPrefab == null) {
			_audioPrefab = Resources.Load( "Prefabs/Audio/Audio", typeof(GameObject) ) as GameObject;
		}

		if(_audioGo == null && _audioPrefab != null) {
			// Instantiate the audio object
			_audioGo = Instantiate( _audioPrefab ) as GameObject;
			if (_audioGo != null)
			{
				// Mark the object to not be destroyed between scenes
			    GameObject.DontDestroyOnLoad(_audioGo);
			}
		} else {
			Debug.LogWarning("Audio game object already loaded!");
		}

		yield return 0;

		if(_audioGo != null) {
			// Start Loading Audio
			_commands.PlayBG("MUS/Loading");

			// Load in common prefabs
			GlobalAudioData data = GlobalAudioData.Instance;

			// Iterate through startupPrefabs
			foreach(string prefabName in data.startupPrefabs) {
				LoadAudioPrefab(prefabName);
			}
			// Iterate through homePrefabs
			foreach(string prefabName in data.homePrefabs) {
				LoadAudioPrefab(prefabName);
			}
			// Queset prefabs
			foreach(string prefabName in data.questPrefabs) {
				LoadAudioPrefab(prefabName);
			}
			// Battle prefabs
			foreach(string prefabName in data.battlePrefabs) {
				LoadAudioPrefab(prefabName);
			}
			if(Fabric.FabricManager.Instance == null)
				yield break;
		}
	}

	private string GetHierarchyLoadPosition(string prefabName) {
		// 		AMB	-> Audio_AMB
		//		MUS	-> Audio_MUS
		//		UI 	-> Audio_UI
		//		*		-> Audio_SFX

		// Get load position for prefab
		if(prefabName.Contains("AMB_")) {
			return "Audio_AMB";
		} else
		if(prefabName.Contains("MUS_")) {
			return "Audio_MUS";
		} else
		if(prefabName.Contains("UI_")) {
			return "Audio_UI";
		} else
			return "Audio_SFX";
	}

	private void LoadAudioPrefab(string prefabName) {
		// Check to see if prefab already loaded
		GameObject prefabAlreadyLoadedObject = GameObject.Find(prefabName);
		if(prefabAlreadyLoadedObject != null) {
			AudioManager.LogDebugInfo(string.Format("Prefab {0} already loaded", prefabName));
			return;
		}

		string prefabPath = "Prefabs/Audio/"+prefabName;
		GameObject prefab = Resources.Load( prefabPath, typeof(GameObject) ) as GameObject;
		if(prefab != null) {
			// Instantiate the music prefab
			prefabAlreadyLoadedObject = Instantiate( prefab ) as GameObject;
			if (prefabAlreadyLoadedObject != null)
			{
				// Mark the object to not be destroyed between scenes
				GameObject.DontDestroyOnLoad(prefabAlreadyLoadedObject);
			} else {
				AudioManager.LogError("Could not instantiate "+prefabName);
				Resources.UnloadAsset(prefab);
			}
		} else {
			AudioManager.LogError("Could not load prefab "+prefabPath);
		}

		if(prefabAlreadyLoadedObject != null) {
			// Position object in hierarchy
			string loadPosition = GetHierarchyLoadPosition(prefabName);
			Fabric.FabricManager.Instance.LoadAsset(prefabAlreadyLoadedObject, loadPosition);

			AudioManager.LogDebugInfo(string.Format("Audio prefab {0} loaded at {1}", prefabName, loadPosition));
			AudioComponentInfo.AddEventsInGroup(string.Format("{0}_{1}", loadPosition, prefabName));
		}
	}

	private void UnloadAudioPrefab(string prefabName) {
		string loadPosition = GetHierarchyLoadPosition(prefabName);
		string fabricGroupName = string.Format("{0}_{1}", loadPosition, prefabName);
		AudioComponentInfo.RemoveEventsInGroup(fabricGroupName);
		Fabric.FabricManager.Instance.UnloadAsset(fabricGroupName, false);
	}

	// Update is called once per frame
	void Update () {
	    if(_volumeFade != null) {
	        _volumeFade.Update();
	    }
	}

	public void OnPlayerBattleVictory() {
		LogDebugInfo("Arena battle victory");

		_commands.ExecuteAudioCommands(GameStateAudioTriggerData.Instance._arenaBattleVictoryAudioCommands);
	}

	public void OnPlayerBattleDefeat() {
		LogDebugInfo("Arena battle defeat");

		_commands.ExecuteAudioCommands(GameStateAudioTriggerData.Instance._arenaBattleDefeatAudioCommands);
	}

	public void OnBossBattleVictory() {
		LogDebugInfo("Quest battle victory");

		_commands.ExecuteAudioCommands(GameStateAudioTriggerData.Instance._questBattleVictoryAudioCommands);
	}

	public void OnBossBattleDefeat() {
		LogDebugInfo("Quest battle defeat");

		_commands.ExecuteAudioCommands(GameStateAudioTriggerData.Instance._questBattleDefeatAudioCommands);
	}

	// Quest Map Specific Audio
	private void InitQuestAudioData() {
		// Init basic config from quest audio xml file into dicts
		QuestAudioData data = QuestAudioData.Instance;
		if(data != null) {
			foreach(QuestStageAudioDataModel entry in data.questStageAudioData) {
				if(!questStageAudioDataDict.ContainsKey(entry.internalStageName)) {
					questStageAudioDataDict.Add(entry.internalStageName, entry);
				}
			}
		}
	}

	public QuestStageAudioDataModel CurrentQuestStageData {
		get {
			return _currentQuestStageData;
		}
	}

	public string CurrentQuestStageInternalName {
		set {
			if(string.IsNullOrEmpty(value)) {
				AudioManager.LogError("Quest stage internal name is invalid");
			} else {
				// Save the current quest stage music event
				string prevMusicEvent = string.Empty;
				if(_currentQuestStageData != null) {
					prevMusicEvent = _currentQuestStageData.musicEvent;
				}

				// Save info for current quest stage
				if(!questStageAudioDataDict.TryGetValue(value, out _currentQuestStageData)) {
					AudioManager.LogError(string.Format("No dictionary entry for quest stage {0}", value));
				} else {
					AudioManager.LogDebugInfo(string.Format("Set quest stage data for {0}", value));

					// Switch the quest stage music if necessary
					if(!(string.IsNullOrEmpty(prevMusicEvent)) && (prevMusicEvent.CompareTo(_commands.CurrentBgEventName)==0)) {
						_commands.PlayQuestStageMusic();
					}
				}
			}			
		}
	}

	public void LoadAndPlayQuestStageAmbience() {
		// Play the new ambience if necessary
		if(_currentQuestStageData != null) {
			string ambPrefabName = _currentQuestStageData.ambiencePrefab;
			string ambEventName = _currentQuestStageData.ambienceEvent;
			if(string.IsNullOrEmpty(ambPrefabName)) {
				AudioManager.LogError(string.Format("Ambience prefab not set for quest stage {0}", _currentQuestStageData.stageName));
			} else if(string.IsNullOrEmpty(ambEventName)) {
				AudioManager.LogError(string.Format("Ambience event not set for quest stage {0}", _currentQuestStageData.stageName));			
			} else {
				// Switch prefabs if necessary
				if(ambPrefabName.CompareTo(currentAmbPrefab)!=0) {
					ValnoVia.Core.Coroutines.Run(LoadPrefabAndPlayAMBCoroutine(ambPrefabName, ambEventName));
				} else {
					// Prefab already loaded, just play Ambience
					_commands.PlayAMB(ambEventName);
				}
			}
		}
	}

	private IEnumerator LoadPrefabAndPlayAMBCoroutine(string prefabName, string eventName) {
		// Unload any previous ambience
		if(!string.IsNullOrEmpty(currentAmbPrefab)) {
			ValnoVia.Core.Coroutines.Run(UnloadAudioPrefabCoroutine(currentAmbPrefab));
		}

		// Load the new ambience prefab
		AudioManager.LogDebugInfo(string.Format("Loading audio prefab {0}", prefabName));
		LoadAudioPrefab(prefabName);
		currentAmbPrefab = prefabName;

		// Wait a bit before queuing event
		yield return new WaitForSeconds(0.01f);

		// Play Ambience from new loaded prefab
		AudioManager.LogDebugInfo(string.Format("Playing ambience audio event {0}", eventName));
		_commands.PlayAMB(eventName);
	}

	private IEnumerator UnloadAudioPrefabCoroutine(string prefabName) {
		// Copy string param as radical coroutine invocations could change its value
		char[] characters = prefabName.ToCharArray();
		string prefabNameCopy = new string(characters);

		// Wait before unloading prefab to allow audio elements to play tails
		yield return new WaitForSeconds(2.0f);
		AudioManager.LogDebugInfo(string.Format("UnLoading audio prefab {0}", prefabNameCopy));
		UnloadAudioPrefab(prefabNameCopy);
	}

	// Sounds played directly by UI
	public void PlayQuestAdvanceSfx() {
		if(_currentQuestStageData != null) {
			if(!string.IsNullOrEmpty(_currentQuestStageData.footstepEvent)) {
				SoundHelper.PlaySFX( _currentQuestStageData.footstepEvent, 1);
			} else {
				SoundHelper.PlaySFX("SFX/Quest/Advance/Dirt", 1);
				Debug.LogWarning(string.Format("Quest footstep event not set for quest stage {0}", _currentQuestStageData.stageName));			
			}
		}
	}

	// Log a message to the viewer
	public static void Log( string message ) 
	{
		string str = string.Format( "{0:F2}  {1}", AudioSettings.dspTime, message );
		AudioDebug.Log(str, AudioDebug.LogMessage.eMessageType.General);
	}

	// Log a message to the viewer
	public static void LogWarning( string message ) 
	{
		string str = string.Format( "{0:F2}  {1}", AudioSettings.dspTime, message );
		AudioDebug.Log(str, AudioDebug.LogMessage.eMessageType.Warning);
	}

	// Log a message to the viewer
	public static void LogError( string message ) 
	{
		string str = string.Format( "{0:F2}  {1}", AudioSettings.dspTime, message );
		AudioDebug.Log(str, AudioDebug.LogMessage.eMessageType.Error);
	}

	// Log a message to the viewer
	public static void LogSound( string message ) 
	{
		if(AudioPreferences.ShowSoundLog) {
			string str = string.Format( "{0:F2}  {1}", AudioSettings.dspTime, message );
			AudioDebug.Log(str, AudioDebug.LogMessage.eMessageType.Sound);
		}
	}

	// Log a message to the viewer
	public static void LogAudioState( string message ) 
	{
		string str = string.Format( "{0:F2}  {1}", AudioSettings.dspTime, message );
		AudioDebug.Log(str, AudioDebug.LogMessage.eMessageType.AudioState);
	}

	public static void LogDebugInfo( string message ) 
	{
		if(AudioPreferences.ShowDebugInfoLog) {
			string str = string.Format( "{0:F2}  {1}", AudioSettings.dspTime, message );
			AudioDebug.Log(str, AudioDebug.LogMessage.eMessageType.DebugInfo);
		}
	}

	/// <summary>
	/// Logs the volume update.
	/// </summary>
	/// <param name="message">Message.</param>
	public static void LogVolumeUpdate( string message ) 
	{
		if(AudioPreferences.ShowVolumeUpdateLog) {
			string str = string.Format( "{0:F2}  {1}", AudioSettings.dspTime, message );
			AudioDebug.Log(str, AudioDebug.LogMessage.eMessageType.VolumeUpdate);
		}
	}

	public bool FabricPlaySound(string eventName) {
		bool ret = false;
		if(Fabric.EventManager.Instance != null && !string.IsNullOrEmpty(eventName)) {
			ret = Fabric.EventManager.Instance.PostEvent(eventName, Fabric.EventAction.PlaySound);
			AudioManager.LogSound(string.Format("Play Sound: {0}", eventName));
		}
		return ret;
	}

	public bool FabricStopSound(string eventName) {
		bool ret = false;
		if(Fabric.EventManager.Instance != null && !string.IsNullOrEmpty(eventName)) {
			ret = Fabric.EventManager.Instance.PostEvent(eventName, Fabric.EventAction.StopSound);
			AudioManager.LogSound(string.Format("Stop Sound: {0}", eventName));
		}
		return ret;
	}

}
