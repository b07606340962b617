/*
 * Runs lists of audio command records against the AudioManager. It tracks which music and ambience
 * events are current, paused or saved, so later commands can stop, resume or restore them.
 * ExecuteAudioCommands hands each command, in order, to a handler. Music and ambience each keep
 * one current event name, and starting a different event stops the previous one first. Pause and
 * resume fades, ducking and delayed sound effects run as coroutines through Coroutines.Run, so
 * they finish after the call returns, while the name bookkeeping changes at once.
 */
using ValnoVia.Core;

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Fabric;

public class AudioCommands
{
    /// <summary>
    /// Name of the music event treated as playing; empty means none. PlayBG, StopBG, PauseBG and
    /// ResumeBG update it to match what they start, stop or pause.
    /// </summary>
    private string bgEventName = string.Empty;
    public string CurrentBgEventName
    {
        get
        {
            return bgEventName;
        }
    }
    /// <summary>
    /// Music event that PauseBG faded out and paused. ResumeBG resumes it and then clears it, and
    /// PlayOrResumeBG compares requests against it.
    /// </summary>
    private string pausedBgEventName = string.Empty;

    /// <summary>
    /// Snapshots taken by SaveCurrentBG and SaveCurrentAMB and replayed by PlaySavedBG and
    /// PlaySavedAMB. Playback does not clear them, so the same saved event can be restored more
    /// than once.
    /// </summary>
    private string bgEventNameSaved = string.Empty;
    private string ambEventName = string.Empty;
    private string ambEventNameSaved = string.Empty;

    // Set to hold all sound effects that have been paused
    private HashSet<string> _pausedEventNames = new HashSet<string>();

    public void Init()
    {

    }

    /// <summary>
    /// Commands run in list order, so a save followed by a play in the same list saves the event
    /// that was current before the play. Each type reads its own parameter fields. For example,
    /// PauseMusic uses the string as the event name and the second float as the fade time, while
    /// PlaySfxDelayed takes the second and third floats as the minimum and maximum delay. Every
    /// command is logged first, and types not handled by the switch are otherwise ignored.
    /// </summary>
    public void ExecuteAudioCommands(List<AudioCommandModel> commands)
    {
        foreach (var command in commands)
        {
            AudioManager.LogDebugInfo(string.Format("EXECUTE AUDIO COMMAND: {0} {1}", command._commandType.ToString(), command._param1ValueStr));
            switch (command._commandType)
            {
                case AudioCommandModel.eAudioCommandType.PlayMusic:
                    PlayBG(command._param1ValueStr);
                    break;
                case AudioCommandModel.eAudioCommandType.StopMusic:
                    StopBG();
                    break;
                case AudioCommandModel.eAudioCommandType.PauseMusic:
                    PauseBG(command._param1ValueStr, command._param2ValueFloat);
                    break;
                case AudioCommandModel.eAudioCommandType.ResumeMusic:
                    ResumeBG(command._param1ValueFloat);
                    break;
                case AudioCommandModel.eAudioCommandType.SaveCurrentMusic:
                    SaveCurrentBG();
                    break;
                case AudioCommandModel.eAudioCommandType.PlaySavedMusic:
                    PlaySavedBG();
                    break;
                case AudioCommandModel.eAudioCommandType.DuckMusic:
                    DuckBG(command._param1ValueFloat, command._param2ValueFloat);
                    break;
                case AudioCommandModel.eAudioCommandType.UnDuckMusic:
                    UnDuckBG(command._param1ValueFloat);
                    break;
                case AudioCommandModel.eAudioCommandType.PlayAmbience:
                    PlayAMB(command._param1ValueStr);
                    break;

                case AudioCommandModel.eAudioCommandType.StopAmbience:
                    StopAMB();
                    break;
                case AudioCommandModel.eAudioCommandType.SaveCurrentAmbience:
                    SaveCurrentAMB();
                    break;
                case AudioCommandModel.eAudioCommandType.PlaySavedAmbience:
                    PlaySavedAMB();
                    break;
                case AudioCommandModel.eAudioCommandType.DuckAmbience:
                    DuckAMB(command._param1ValueFloat, command._param2ValueFloat);
                    break;
                case AudioCommandModel.eAudioCommandType.UnDuckAmbience:
                    UnDuckAMB(command._param1ValueFloat);
                    break;
                case AudioCommandModel.eAudioCommandType.PlaySfx:
                    SoundHelper.PlaySFX(command._param1ValueStr);
                    break;
                case AudioCommandModel.eAudioCommandType.StopSfx:
                    SoundHelper.StopSFX(command._param1ValueStr);
                    break;
                case AudioCommandModel.eAudioCommandType.PlayOrResumeMusic:
                    PlayOrResumeBG(command._param1ValueStr, command._param2ValueFloat);
                    break;
                case AudioCommandModel.eAudioCommandType.PlayQuestStageMusic:
                    PlayQuestStageMusic();
                    break;
                case AudioCommandModel.eAudioCommandType.PauseSound:
                    PauseSound(command._param1ValueStr, command._param2ValueFloat);
                    break;
                case AudioCommandModel.eAudioCommandType.ResumeSound:
                    ResumeSound(command._param1ValueStr, command._param2ValueFloat);
                    break;
                case AudioCommandModel.eAudioCommandType.PlaySfxDelayed:
                    PlaySfxDelayed(command._param1ValueStr, command._param2ValueFloat, command._param3ValueFloat);
                    break;
            }
        }
    }

    /// <summary>
    /// Returns whether the AudioManager reported that the play succeeded. If name is already the
    /// current event, nothing is played and false is returned, so false does not only mean failure.
    /// If another event is current, that event is stopped first. bgEventName is set to name in
    /// every branch, even when the play call fails.
    /// </summary>
    public bool PlayBG(string name)
    {
        bool retSuccess = false;
        if (string.IsNullOrEmpty(bgEventName))
        {
            retSuccess = PersistentSingleton<AudioManager>.Instance.FabricPlaySound(name);
        }
        else if (bgEventName.CompareTo(name) != 0)
        {
            PersistentSingleton<AudioManager>.Instance.FabricStopSound(bgEventName);
            retSuccess = PersistentSingleton<AudioManager>.Instance.FabricPlaySound(name);
        }
        bgEventName = name;
        return retSuccess;
    }

    private void PlayLastBG()
    {
        if (!string.IsNullOrEmpty(bgEventName))
        {
            PlayBG(bgEventName);
        }
    }

    private void SaveCurrentBG()
    {
        bgEventNameSaved = bgEventName;
    }

    /// <summary>
    /// Goes through PlayBG, so nothing happens if the saved event is still the current one.
    /// </summary>
    private void PlaySavedBG()
    {
        if (!string.IsNullOrEmpty(bgEventNameSaved))
        {
            PlayBG(bgEventNameSaved);
        }
    }

    private void PlaySavedBG(float delay)
    {
        Coroutines.Run(DelayPlaySavedBGCoroutine(delay));
    }

    /// <summary>
    /// The coroutine checks the saved name before waiting and reads it again after the wait. A
    /// SaveCurrentBG made during the delay therefore decides which event plays, and an empty
    /// snapshot plays nothing.
    /// </summary>
    private IEnumerator DelayPlaySavedBGCoroutine(float delay)
    {
        if (!string.IsNullOrEmpty(bgEventNameSaved))
        {
            yield return new WaitForSeconds(delay);
            PlayBG(bgEventNameSaved);
        }
    }

    /// <summary>
    /// Does nothing when no music is current. pausedBgEventName is left as it was, so a paused
    /// track can still be resumed after a stop.
    /// </summary>
    public void StopBG()
    {
        if (!string.IsNullOrEmpty(bgEventName))
        {
            PersistentSingleton<AudioManager>.Instance.FabricStopSound(bgEventName);
            bgEventName = string.Empty;
        }
    }

    /// <summary>
    /// Pauses only when musicEventName matches the current music event, so a pause naming another
    /// track is ignored. The event moves from current to paused at once while the fade runs later
    /// in a coroutine. A following PlayBG therefore sees no current music and starts its event
    /// without stopping the fading one.
    /// </summary>
    private void PauseBG(string musicEventName, float fadeOutTime)
    {
        if (!string.IsNullOrEmpty(bgEventName))
        {
            if (bgEventName.CompareTo(musicEventName) == 0)
            {
                Coroutines.Run(AudioManager.VolumeFade.FadeOutAndPauseEventCoroutine(bgEventName, fadeOutTime));
                pausedBgEventName = bgEventName;
                bgEventName = string.Empty;
            }
        }
    }

    /// <summary>
    /// Does nothing unless a music event was paused. If a different event became current after the
    /// pause, it is stopped before the paused one fades back in. Example: PauseBG on A, then PlayBG
    /// B, leaves current B and paused A. ResumeBG then stops B, resumes A, and ends with current A
    /// and nothing paused.
    /// </summary>
    private void ResumeBG(float fadeInTime)
    {
        if (!string.IsNullOrEmpty(pausedBgEventName))
        {
            if (bgEventName.CompareTo(pausedBgEventName) != 0)
            {
                PersistentSingleton<AudioManager>.Instance.FabricStopSound(bgEventName);
            }

            Coroutines.Run(AudioManager.VolumeFade.ResumeAndFadeInEventCoroutine(pausedBgEventName, fadeInTime));

            bgEventName = pausedBgEventName;
            pausedBgEventName = string.Empty;
        }
    }

    /// <summary>
    /// Resumes only when the requested event is the one that was paused, which keeps its playback
    /// position and uses fadeInTime. Any other name starts fresh through PlayBG without a fade, and
    /// the paused event stays recorded.
    /// </summary>
    private void PlayOrResumeBG(string musicEventName, float fadeInTime)
    {
        if (pausedBgEventName.CompareTo(musicEventName) == 0)
        {
            ResumeBG(fadeInTime);
        }
        else
        {
            PlayBG(musicEventName);
        }
    }

    /// <summary>
    /// Pauses any event by name, separately from the music and ambience bookkeeping. The set makes
    /// a second pause of the same event start no new fade until it is resumed.
    /// </summary>
    private void PauseSound(string eventName, float fadeOutTime)
    {
        if (!_pausedEventNames.Contains(eventName))
        {
            Coroutines.Run(AudioManager.VolumeFade.FadeOutAndPauseEventCoroutine(eventName, fadeOutTime));
            _pausedEventNames.Add(eventName);
        }
    }

    /// <summary>
    /// Only events paused through PauseSound are resumed here; any other name is ignored.
    /// </summary>
    private void ResumeSound(string eventName, float fadeInTime)
    {
        if (_pausedEventNames.Contains(eventName))
        {
            Coroutines.Run(AudioManager.VolumeFade.ResumeAndFadeInEventCoroutine(eventName, fadeInTime));
            _pausedEventNames.Remove(eventName);
        }
    }

    /// <summary>
    /// Starts a fade of the music ducking level to duckAmount over fadeTime, unless the level read
    /// now already equals duckAmount exactly.
    /// </summary>
    private void DuckBG(float duckAmount, float fadeTime)
    {
        if (AudioManager.VolumeFade.MusDuckingVolume != duckAmount)
        {
            Coroutines.Run(AudioManager.VolumeFade.DuckMusicVolumeCoroutine(duckAmount, fadeTime));
        }
    }

    /// <summary>
    /// Un-ducking fades the music ducking level back to 1.0 and is skipped when it is already
    /// exactly 1.0.
    /// </summary>
    private void UnDuckBG(float fadeTime)
    {
        if (AudioManager.VolumeFade.MusDuckingVolume != 1.0f)
        {
            Coroutines.Run(AudioManager.VolumeFade.DuckMusicVolumeCoroutine(1.0f, fadeTime));
        }
    }

    /// <summary>
    /// Same pattern as DuckBG, applied to the ambience ducking level.
    /// </summary>
    private void DuckAMB(float duckAmount, float fadeTime)
    {
        if (AudioManager.VolumeFade.AmbDuckingVolume != duckAmount)
        {
            Coroutines.Run(AudioManager.VolumeFade.DuckAmbienceVolumeCoroutine(duckAmount, fadeTime));
        }
    }

    private void UnDuckAMB(float fadeTime)
    {
        if (AudioManager.VolumeFade.AmbDuckingVolume != 1.0f)
        {
            Coroutines.Run(AudioManager.VolumeFade.DuckAmbienceVolumeCoroutine(1.0f, fadeTime));
        }
    }

    /// <summary>
    /// Works like PlayBG, for ambience. Requesting the current event does nothing and returns
    /// false, and ambEventName takes name even when the play fails.
    /// </summary>
    public bool PlayAMB(string name)
    {
        bool retSuccess = false;
        if (string.IsNullOrEmpty(ambEventName))
        {
            retSuccess = PersistentSingleton<AudioManager>.Instance.FabricPlaySound(name);
        }
        else if (ambEventName != name)
        {
            PersistentSingleton<AudioManager>.Instance.FabricStopSound(ambEventName);
            retSuccess = PersistentSingleton<AudioManager>.Instance.FabricPlaySound(name);
        }

        ambEventName = name;
        return retSuccess;
    }

    private void StopAMB()
    {
        if (!string.IsNullOrEmpty(ambEventName))
        {
            PersistentSingleton<AudioManager>.Instance.FabricStopSound(ambEventName);
            ambEventName = string.Empty;
        }
    }

    private void SaveCurrentAMB()
    {
        ambEventNameSaved = ambEventName;
    }

    private void PlaySavedAMB()
    {
        if (!string.IsNullOrEmpty(ambEventNameSaved))
        {
            PlayAMB(ambEventNameSaved);
        }
    }

    /// <summary>
    /// Plays the music event set on the AudioManager's current quest stage through PlayBG. If the
    /// stage has no event, it falls back to "MUS/Quest" and logs a warning naming the stage. With
    /// no current stage it does nothing, and whatever music is current keeps playing.
    /// </summary>
    public void PlayQuestStageMusic()
    {
        if (PersistentSingleton<AudioManager>.Instance.CurrentQuestStageData != null)
        {
            if (!string.IsNullOrEmpty(PersistentSingleton<AudioManager>.Instance.CurrentQuestStageData.musicEvent))
            {
                PlayBG(PersistentSingleton<AudioManager>.Instance.CurrentQuestStageData.musicEvent);
            }
            else
            {
                PlayBG("MUS/Quest");
                AudioManager.LogWarning(string.Format("Quest music event not set for quest stage {0}", PersistentSingleton<AudioManager>.Instance.CurrentQuestStageData.stageName));
            }
        }
    }

    /// <summary>
    /// Chooses the delay: a random value from Unity's float Random.Range between minDelay and
    /// maxDelay, or minDelay when the two are equal. Example: 0.5 and 2.0 give some value in that
    /// range, while 0 and 0 play at once.
    /// </summary>
    private void PlaySfxDelayed(string eventName, float minDelay, float maxDelay)
    {
        float delayAmount;
        if (minDelay != maxDelay)
        {
            delayAmount = UnityEngine.Random.Range(minDelay, maxDelay);
        }
        else
        {
            delayAmount = minDelay;
        }

        // Only an exact zero delay plays in the same call; any other value waits in a coroutine
        // and writes a debug line.
        if (delayAmount == 0)
        {
            PersistentSingleton<AudioManager>.Instance.FabricPlaySound(eventName);
        }
        else
        {
            AudioManager.LogDebugInfo(string.Format("PlaySfxDelayed {0} minDelay={1} maxDelay={2} delayAmount={3}", eventName, minDelay, maxDelay, delayAmount));
            Coroutines.Run(DelayAndPlaySFX(eventName, delayAmount));
        }
    }

    /// <summary>
    /// The event is played by name after the wait and is not tracked, so nothing in this class can
    /// cancel the pending play.
    /// </summary>
    private IEnumerator DelayAndPlaySFX(string eventName, float delayAmount)
    {
        yield return new WaitForSeconds(delayAmount);
        PersistentSingleton<AudioManager>.Instance.FabricPlaySound(eventName);
    }
}
