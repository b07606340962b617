/*
 * A label that types its text out a few characters at a time (guide and dialogue messages);
 * Finish shows the rest at once, e.g. when the player taps during typing.
 */
using UnityEngine;

public class EXT_PrintWriter : UILabel
{
	public float charsPerSecond = 30f;

	private string mFull = "";
	private float mTyped;

	public void SetText(string str)
	{
		mFull = str ?? "";
		mTyped = 0f;
		text = "";
	}

	public bool IsFinished()
	{
		return text.Length >= mFull.Length;
	}

	public void Finish()
	{
		mTyped = mFull.Length;
		text = mFull;
	}

	void Update()
	{
		if (IsFinished())
		{
			return;
		}
		mTyped += charsPerSecond * Time.deltaTime;
		text = mFull.Substring(0, Mathf.Min(mFull.Length, (int)mTyped));
	}
}
