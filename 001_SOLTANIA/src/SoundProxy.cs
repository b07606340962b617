/*
 * The sound settings of the model: when the main scene starts, the audio manager takes the music
 * and sound-effect switches the player saved (SettingMediator changes them later).
 */
using PureMVC.Patterns;

public class SoundProxy : Proxy
{
	public new const string NAME = "SoundProxy";

	public SoundProxy() : base(NAME)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister();
		AudioManager audio = PersistentSingleton<AudioManager>.Instance;
		audio.MusicOn = SoundHelper.isMusicOn;
		audio.SfxOn = SoundHelper.isSFXOn;
	}
}
