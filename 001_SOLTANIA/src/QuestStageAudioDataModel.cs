/*
 * The audio of one quest stage: internalStageName is the stage's res name the quest screen sets,
 * stageName the readable name used in log messages.
 */
using System;

[Serializable]
public class QuestStageAudioDataModel
{
	public string stageName;
	public string internalStageName;
	public string musicEvent;
	public string ambiencePrefab;
	public string ambienceEvent;
	public string footstepEvent;
}
