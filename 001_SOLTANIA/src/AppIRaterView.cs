/*
 * Asks the player to rate the game: rate, later and never buttons.
 */
using System;
using UnityEngine;

/// <summary>
/// Awake sets click listeners that turn the three buttons into the rateHandler, laterHandler and
/// neverHandler events, which AppIRaterMediator subscribes to.
/// </summary>
public class AppIRaterView : MonoBehaviour
{
	public UILabel descLabel;
	public GameObject rateButton;
	public GameObject laterButton;
	public GameObject neverButton;

	public event Action rateHandler;
	public event Action laterHandler;
	public event Action neverHandler;

	void Awake()
	{
		UIEventListener.Get(rateButton).onClick = OnRate;
		UIEventListener.Get(laterButton).onClick = OnLater;
		UIEventListener.Get(neverButton).onClick = OnNever;
	}

	public void SetContent(string desc)
	{
		descLabel.text = desc;
	}

	void OnRate(GameObject go)
	{
		// A click with no subscriber does nothing.
		if (rateHandler != null)
		{
			rateHandler();
		}
	}

	void OnLater(GameObject go)
	{
		if (laterHandler != null)
		{
			laterHandler();
		}
	}

	void OnNever(GameObject go)
	{
		if (neverHandler != null)
		{
			neverHandler();
		}
	}
}
