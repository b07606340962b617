/*
 * The game's bridge to the Facebook SDK session: Login reports the signed-in player's profile,
 * or null when the SDK has no session.
 */
using System;
using UnityEngine;

public class LanreDor : MonoBehaviour
{
	private static LanreDor instance;

	public FacebookUserInfo user;

	public event Action<FacebookUserInfo> loginHandler;

	public static LanreDor Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("LanreDor").AddComponent<LanreDor>();
				DontDestroyOnLoad(instance);
			}
			return instance;
		}
	}

	public bool IsLoggedIn
	{
		get { return FB.IsLoggedIn && user != null; }
	}

	public void Login()
	{
		if (loginHandler != null)
		{
			loginHandler(IsLoggedIn ? user : null);
		}
	}
}
