/*
 * A number label that can run up to a new value over a given time (the versus screen's boss ATK
 * and HP growing by the boss's mutation).
 */
using UnityEngine;

public class EXT_BounceNum : UILabel
{
	private int mFrom;
	private int mTo;
	private float mDuration;
	private float mElapsed;

	public void ResetTo(int value)
	{
		mFrom = mTo = value;
		mDuration = 0f;
		text = value.ToString();
	}

	public void SetNumber(int value, float duration)
	{
		mFrom = mTo;
		mTo = value;
		mDuration = duration;
		mElapsed = 0f;
		if (duration <= 0f)
		{
			ResetTo(value);
		}
	}

	void Update()
	{
		if (mDuration <= 0f)
		{
			return;
		}
		mElapsed += Time.deltaTime;
		float t = Mathf.Clamp01(mElapsed / mDuration);
		text = Mathf.RoundToInt(Mathf.Lerp(mFrom, mTo, t)).ToString();
		if (t >= 1f)
		{
			mDuration = 0f;
		}
	}
}
