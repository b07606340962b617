/*
 * Data asset giving each quest stage its music, ambience and footstep events; AudioManager indexes
 * the entries by internal stage name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class QuestAudioData : ScriptableObject
{
	public List<QuestStageAudioDataModel> questStageAudioData;

	// global data scriptable data instance
	public static QuestAudioData _instance;

	/// <summary>
	/// Loaded lazily from Resources under DataModels. A failed load leaves the instance null and is
	/// retried on each access.
	/// </summary>
	public static QuestAudioData Instance {
		get {
			if (_instance == null) {
				_instance = Resources.Load("DataModels/QuestAudioData", typeof(QuestAudioData)) as QuestAudioData;
			}
			return _instance;
		}
	}
}
