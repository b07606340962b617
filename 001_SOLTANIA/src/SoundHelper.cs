/*
 * Static sound switches. Effects play through the AudioManager singleton only when the sfx
 * preference is 1 (the default) and KPlatform.OtherAudioIsPlaying is false. isMusicOn applies the
 * same test to the music preference.
 */
using UnityEngine;

public class SoundHelper : MonoBehaviour {

	private const string MUSIC = "music";
	private const string SFX = "sfx";

	public static void PlaySFX(string name, int priority = 1)
	{
		if (isSFXOn)
		{
			// Null or empty names are skipped.
			if(name!=null && name.Length > 0)
			{
                PersistentSingleton<AudioManager>.Instance.FabricPlaySound(name);
			}
		}
	}

	public static void StopSFX( string name )
	{
		PersistentSingleton<AudioManager>.Instance.FabricStopSound(name);
	}

    public static bool isMusicOn
    {
		get { return PlayerPrefs.GetInt(MUSIC, 1) == 1 && !ValnoVia.Core.KPlatform.OtherAudioIsPlaying(); }
	}

    public static bool isSFXOn
    {
		get { return PlayerPrefs.GetInt(SFX, 1) == 1  && !ValnoVia.Core.KPlatform.OtherAudioIsPlaying();}
	}

	static PlayerPrefsProxy playerSettings
	{
		get { return facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy; }
	}

	static ApplicationFacade facade
	{
		get { return ApplicationFacade.Instance; }
	}
}
