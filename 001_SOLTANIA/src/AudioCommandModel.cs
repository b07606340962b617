/*
 * One audio command of a data asset: what to do and up to one event name and three numbers
 * (AudioCommands.ExecuteAudioCommands reads them, e.g. a fade time or a random delay range).
 */
using System;

[Serializable]
public class AudioCommandModel
{
	public enum eAudioCommandType
	{
		PlayMusic,
		StopMusic,
		PauseMusic,
		ResumeMusic,
		SaveCurrentMusic,
		PlaySavedMusic,
		DuckMusic,
		UnDuckMusic,
		PlayAmbience,
		StopAmbience,
		SaveCurrentAmbience,
		PlaySavedAmbience,
		DuckAmbience,
		UnDuckAmbience,
		PlaySfx,
		StopSfx,
		PlayOrResumeMusic,
		PlayQuestStageMusic,
		PauseSound,
		ResumeSound,
		PlaySfxDelayed,
	}

	public eAudioCommandType _commandType;
	public string _param1ValueStr;
	public float _param1ValueFloat;
	public float _param2ValueFloat;
	public float _param3ValueFloat;
}
