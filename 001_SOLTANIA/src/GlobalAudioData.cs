/*
 * Data asset holding the audio prefab name lists for the startup, home, quest and battle states.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class GlobalAudioData : ScriptableObject
{
	[Parameter("Startup Prefabs", "Audio Prefabs")]
	public List<string> startupPrefabs;

	[Parameter("Home Prefabs", "Audio Prefabs")]
	public List<string> homePrefabs;
	
	[Parameter("Quest Prefabs", "Audio Prefabs")]
	public List<string> questPrefabs;
	
	[Parameter("Battle Prefabs", "Audio Prefabs")]
	public List<string> battlePrefabs;
	
	// global data scriptable data instance
	public static GlobalAudioData _instance;
	
	/// <summary>
	/// Loaded lazily from Resources under DataModels. A failed load leaves the instance null and is
	/// retried on each access.
	/// </summary>
	public static GlobalAudioData Instance {
		get
		{
			if (_instance == null)
			{
				_instance = Resources.Load("DataModels/GlobalAudioData", typeof(GlobalAudioData)) as GlobalAudioData;
			}
			
			return _instance;
		}
	}
}
