/*
 * Plays a tap sound when the player info button is clicked and raises the static PlayerInfoHandler
 * event, so subscribers hear clicks from every instance.
 */
using System;

public class PlayerInfoButtonResponsor : UnityEngine.MonoBehaviour
{
	public static event EventHandler<EventArgs> PlayerInfoHandler;

	private void Start()
	{
	}

	private void OnPlayerInfoButtonClick()
	{
		SoundHelper.PlaySFX("UI/Button/Tap", 1);
		EventHandler<EventArgs> handler = PlayerInfoButtonResponsor.PlayerInfoHandler;
		if (handler != null)
		{
			handler(this, new EventArgs());
		}
	}
}
