/*
 * Combines the player's music and effects setting volumes with per-group ducking multipliers and
 * writes the products to the Fabric components Audio_MUS, Audio_AMB and Audio_SFX. Init must run
 * first to write and cache the starting volumes. After that, Update rewrites a group only when its
 * product changes, so the ducking coroutines, which only move the multipliers, take effect only
 * while Update keeps being called. The event fade coroutines work on their own, stepping each
 * component's fade fraction every 0.1 seconds, pausing components after a fade out and unpausing
 * them before a fade in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioVolumeFade {
	/// <summary>
	/// Last product written for each group, which Update compares against to skip writes. These are
	/// stored even when Fabric was not ready to take the write, so a skipped write is not retried
	/// until the value changes.
	/// </summary>
	private float _lastCombinedMusVolume = 0;
	private float _lastCombinedAmbVolume = 0;
	private float _lastCombinedSfxVolume = 0;

	// the amount of volume to multiply over game settings volume when ducking or duck-and-roll
	private float _musDuckingVolume = 1;
	private float _ambDuckingVolume = 1;
	private float _sfxDuckingVolume = 1;
	
	public AudioVolumeFade()
	{
	}

	public float MusDuckingVolume
	{
		get { return _musDuckingVolume; }
	}

	public float AmbDuckingVolume
	{
		get { return _ambDuckingVolume; }
	}

	public float SfxDuckingVolume
	{
		get { return _sfxDuckingVolume; }
	}

	public void Init()
	{
		float vol;

		vol = GetCombinedMusicVolume();
		SetMusicGroupVolume(vol);
		_lastCombinedMusVolume = vol;

		vol = GetCombinedAmbienceVolume();
		SetAmbienceGroupVolume(vol);
		_lastCombinedAmbVolume = vol;

		vol = GetCombinedSfxVolume();
		SetSfxGroupVolume(vol);
		_lastCombinedSfxVolume = vol;
	}

	public void Update()
	{
		float combinedMusVolume = GetCombinedMusicVolume();
		if (_lastCombinedMusVolume != combinedMusVolume)
		{
			SetMusicGroupVolume(combinedMusVolume);
			AudioManager.LogVolumeUpdate(string.Format("Update music group volume: {0}", combinedMusVolume));
			_lastCombinedMusVolume = combinedMusVolume;
		}

		float combinedAmbVolume = GetCombinedAmbienceVolume();
		if (_lastCombinedAmbVolume != combinedAmbVolume)
		{
			SetAmbienceGroupVolume(combinedAmbVolume);
			AudioManager.LogVolumeUpdate(string.Format("Update ambience group volume: {0}", combinedAmbVolume));
			_lastCombinedAmbVolume = combinedAmbVolume;
		}

		float combinedSfxVolume = GetCombinedSfxVolume();
		if (_lastCombinedSfxVolume != combinedSfxVolume)
		{
			SetSfxGroupVolume(combinedSfxVolume);
			AudioManager.LogVolumeUpdate(string.Format("Update sfx group volume: {0}", combinedSfxVolume));
			_lastCombinedSfxVolume = combinedSfxVolume;
		}
	}

	private float GetCombinedMusicVolume()
	{
		return AudioManager.MusSettingVolume * _musDuckingVolume;
	}
	
	private float GetCombinedAmbienceVolume()
	{
		return AudioManager.SfxSettingVolume * _ambDuckingVolume;
	}
	
	private float GetCombinedSfxVolume()
	{
		return AudioManager.SfxSettingVolume * _sfxDuckingVolume;
	}
	
	private void SetMusicGroupVolume(float volume)
	{
		SetFabricComponentVolume("Audio_MUS", volume);
	}
	
	private void SetAmbienceGroupVolume(float volume)
	{
		SetFabricComponentVolume("Audio_AMB", volume);
	}
	
	private void SetSfxGroupVolume(float volume)
	{
		SetFabricComponentVolume("Audio_SFX", volume);
	}

	/// <summary>
	/// Does nothing while Fabric.FabricManager.Instance is null. A missing component is logged as
	/// an error and no volume is set.
	/// </summary>
	private void SetFabricComponentVolume(string componentName, float volume)
	{
		if (Fabric.FabricManager.Instance != null)
		{
			Fabric.Component comp = Fabric.FabricManager.Instance.GetComponentByName(componentName);
			if (comp != null)
				comp.Volume = volume;
			else
				AudioManager.LogError(string.Format("Fabric component {0} not found", componentName));
		}
	}
	
	/// <summary>
	/// Fades every component registered for eventName to silence, then pauses them. An unknown
	/// event name ends the coroutine at once with nothing changed.
	/// </summary>
	public IEnumerator FadeOutAndPauseEventCoroutine(string eventName, float fadeOutTime)
	{
		List<AudioComponentInfo> compInfoList = null;
		if (AudioComponentInfo.componentInfoByEventNameDict.TryGetValue(eventName, out compInfoList) == false)
			yield break;

		AudioManager.LogSound(string.Format("Fade out {0} for {1} seconds...", eventName, fadeOutTime));

		float updateInterval = 0.1f;
		// Step sizes are worked out once, so the fade takes about fadeOutTime whatever each
		// component's current fraction is. For example, 1 second in 0.1-second intervals gives 10
		// steps of -0.1 for a component starting at full.
		InitComponentsFade(compInfoList, fadeOutTime, 0, updateInterval);

		WaitForSeconds waitInterval = new WaitForSeconds(updateInterval);
		// Each pass applies one step and then waits. The loop ends only on the check after the
		// final step, so there is one extra wait before pausing.
		while (UpdateComponentsFadeInterval(compInfoList, 0) == true)
			yield return waitInterval;

		// pause effect after fade out
		for (int i=0; i < compInfoList.Count; i++)
		{
			AudioComponentInfo compInfo = compInfoList[i];
			
			compInfo._comp.Pause(true);
			AudioManager.LogSound(string.Format("Pause sound {0}, component {1}", eventName, compInfo._comp.Name));
		}
	}
	
	public IEnumerator ResumeAndFadeInEventCoroutine(string eventName, float fadeInTime)
	{
		List<AudioComponentInfo> compInfoList = null;
		if (AudioComponentInfo.componentInfoByEventNameDict.TryGetValue(eventName, out compInfoList) == false)
			yield break;

		// resume playback before fade in
		for (int i=0; i < compInfoList.Count; i++)
		{
			AudioComponentInfo compInfo = compInfoList[i];
			
			compInfo._comp.Pause(false);
			AudioManager.LogSound(string.Format("Resume sound {0}, component {1}", eventName, compInfo._comp.Name));
		}
		
		AudioManager.LogSound(string.Format("Fade in {0} for {1} seconds...", eventName, fadeInTime));

		float updateInterval = 0.1f;
		InitComponentsFade(compInfoList, fadeInTime, 1, updateInterval);

		WaitForSeconds waitInterval = new WaitForSeconds(updateInterval);
		while (UpdateComponentsFadeInterval(compInfoList, 1) == true)
			yield return waitInterval;
	}
	
	/// <summary>
	/// Sets each component's _volumeStep so that it moves from its current fade fraction to
	/// targetVolume in fadeTime/updateInterval steps. A zero or negative fadeTime gives no positive
	/// step count, so the whole change becomes one step.
	/// </summary>
	private void InitComponentsFade(List<AudioComponentInfo> compInfoList, float fadeTime, float targetVolume, float updateInterval)
	{
		float numSteps = fadeTime / updateInterval; 
		for (int i=0; i < compInfoList.Count; i++)
		{
			AudioComponentInfo compInfo = compInfoList[i];
			
			float currVolume = compInfo._initialVolume * compInfo._fadeVolume;
			float newVolume = compInfo._initialVolume * targetVolume;
			AudioManager.LogSound(string.Format("Fade {0} from {1} to {2}...", compInfo._comp.Name, currVolume, newVolume));

			float volumeChange = targetVolume - compInfo._fadeVolume;
			if (numSteps > 0)
				compInfo._volumeStep = volumeChange / numSteps;
			else
				compInfo._volumeStep = volumeChange;
		}		
	}
	
	private bool UpdateComponentsFadeInterval(List<AudioComponentInfo> compInfoList, float targetVolume)
	{
		bool isTargetVolumeReached = true;

		// check to see if ALL components have completed fade
		for (int i=0; i < compInfoList.Count; i++)
		{
			AudioComponentInfo compInfo = compInfoList[i];
			
			// Exact float equality works here because the stepping below clamps onto targetVolume
			// rather than stopping near it.
			if (compInfo._fadeVolume != targetVolume)
				isTargetVolumeReached = false;
		}
		
		if (isTargetVolumeReached == true)
			return false;
		
		// at at least one component needs more fade adjustments...
		for (int i=0; i < compInfoList.Count; i++)
		{
			AudioComponentInfo compInfo = compInfoList[i];

			// A step that would overshoot is clamped to the target. A component already at the
			// target has a zero step and stays there while the others finish.
			float newCompFade = compInfo._fadeVolume + compInfo._volumeStep;
			if (compInfo._volumeStep > 0)
			{
				if (newCompFade > targetVolume)
					newCompFade = targetVolume;
			}
			else
			{
				if (newCompFade < targetVolume)
					newCompFade = targetVolume;
			}
			
			compInfo._fadeVolume = newCompFade;
			// The fade is a fraction of _initialVolume: an initial volume of 0.8 at fraction 0.5
			// plays at 0.4.
			compInfo._comp.Volume = compInfo._initialVolume * compInfo._fadeVolume;
			AudioManager.LogVolumeUpdate(string.Format("{0} fade amount={1} volume={2}", compInfo._comp.Name, compInfo._fadeVolume, compInfo._comp.Volume));
		}
		
		return true;
	}

	/// <summary>
	/// Moves the music ducking multiplier toward targetVolume in 0.1-second steps over fadeTime,
	/// using the same step and clamping rules as the component fades. The first step is applied
	/// before any wait, and it is heard only when Update next writes the group volume.
	/// </summary>
	public IEnumerator DuckMusicVolumeCoroutine(float targetVolume, float fadeTime)
	{
		float updateInterval = 0.1f;
		float numSteps = fadeTime / updateInterval; 
		float volumeChange = targetVolume - _musDuckingVolume;
		float volumeStep;
		if (numSteps > 0)
			volumeStep = volumeChange / numSteps;
		else
			volumeStep = volumeChange;
		
		AudioManager.LogSound(string.Format("Fade music from {0} to {1} for {2} seconds...", _musDuckingVolume, targetVolume, fadeTime));

		WaitForSeconds waitInterval = new WaitForSeconds(updateInterval);
		while (_musDuckingVolume != targetVolume)
		{
			float newVolume = _musDuckingVolume + volumeStep;
			if (volumeStep > 0)
			{
				if (newVolume > targetVolume)
					newVolume = targetVolume;
			}
			else
			{
				if (newVolume < targetVolume)
					newVolume = targetVolume;
			}
			
			_musDuckingVolume = newVolume;
			yield return waitInterval;
		}
	}

	/// <summary>
	/// Same stepping as the music ducking coroutine, applied to the ambience multiplier.
	/// </summary>
	public IEnumerator DuckAmbienceVolumeCoroutine(float targetVolume, float fadeTime)
	{
		float updateInterval = 0.1f;
		float numSteps = fadeTime / updateInterval; 
		float volumeChange = targetVolume - _ambDuckingVolume;
		float volumeStep;
		if (numSteps > 0)
			volumeStep = volumeChange / numSteps;
		else
			volumeStep = volumeChange;

		AudioManager.LogSound(string.Format("Fade ambience from {0} to {1} for {2} seconds...", _ambDuckingVolume, targetVolume, fadeTime));
		
		WaitForSeconds waitInterval = new WaitForSeconds(updateInterval);
		while (_ambDuckingVolume != targetVolume)
		{
			float newVolume = _ambDuckingVolume + volumeStep;
			if (volumeStep > 0)
			{
				if (newVolume > targetVolume)
					newVolume = targetVolume;
			}
			else
			{
				if (newVolume < targetVolume)
					newVolume = targetVolume;
			}
			
			_ambDuckingVolume = newVolume;
			yield return waitInterval;
		}
	}
}
