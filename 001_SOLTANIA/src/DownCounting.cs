/*
 * A countdown in whole seconds. Setting timeSecs starts it; each second of game time it counts
 * one down and raises updateHandler, the last time at zero, then stops.
 */
using System;
using UnityEngine;

public class DownCounting : MonoBehaviour
{
	public event EventHandler<SimpleEventArgs> updateHandler;

	private int mTimeSecs;
	private float mElapsed;

	public int timeSecs
	{
		get { return mTimeSecs; }
		set
		{
			mTimeSecs = Mathf.Max(0, value);
			mElapsed = 0f;
		}
	}

	void Update()
	{
		if (mTimeSecs <= 0)
		{
			return;
		}
		mElapsed += Time.deltaTime;
		while (mElapsed >= 1f && mTimeSecs > 0)
		{
			mElapsed -= 1f;
			mTimeSecs--;
			if (updateHandler != null)
			{
				updateHandler(this, new SimpleEventArgs(mTimeSecs));
			}
		}
	}

	/// <summary>
	/// Time left within the current day as "HH:MM:SS"; callers show the days apart.
	/// </summary>
	public string GetFormatTimer()
	{
		return string.Format("{0:00}:{1:00}:{2:00}", mTimeSecs / 3600 % 24, mTimeSecs / 60 % 60, mTimeSecs % 60);
	}

	/// <summary>
	/// As GetFormatTimer, preceded by the whole days when there is at least one.
	/// </summary>
	public string GetFormatTimerWithDay()
	{
		if (mTimeSecs < 86400)
		{
			return GetFormatTimer();
		}
		return (mTimeSecs / 86400) + DataStr.getString("arena.listitem.downcount.day") + " " + GetFormatTimer();
	}
}
