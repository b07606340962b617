/*
 * A number label that counts to each new value instead of jumping there (ATK on the battle
 * screen, the +HP/+ATK/+LV previews). HasPlusSymbol shows positive values as "+5".
 */
using UnityEngine;

public class JumpingNumber : MonoBehaviour
{
	public UILabel lb_number;
	public float duration = 0.5f;

	private int mFrom;
	private int mTo;
	private int mShown;
	private float mElapsed;
	private bool mJumping;
	private bool mPlus;
	private bool mInstant;

	/// <summary>
	/// Counts from the value the label shows now (set directly or by an earlier jump) to the new one.
	/// </summary>
	public int number
	{
		get { return mTo; }
		set
		{
			int start;
			mFrom = int.TryParse(lb_number.text, out start) ? start : value;
			mTo = value;
			mElapsed = 0f;
			mJumping = true;
			Show(mFrom);
		}
	}

	public bool HasPlusSymbol
	{
		get { return mPlus; }
		set
		{
			mPlus = value;
			if (!mInstant)
			{
				Show(mShown);
			}
		}
	}

	/// <summary>
	/// Shows text as it is at once, ending any count.
	/// </summary>
	public void SetInstantly(string text)
	{
		mJumping = false;
		mInstant = true;
		lb_number.text = text;
	}

	public void SetColor(Color color)
	{
		lb_number.color = color;
	}

	void Update()
	{
		if (!mJumping)
		{
			return;
		}
		mElapsed += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(mElapsed / duration) : 1f;
		Show(Mathf.RoundToInt(Mathf.Lerp(mFrom, mTo, t)));
		if (t >= 1f)
		{
			mJumping = false;
		}
	}

	private void Show(int value)
	{
		mShown = value;
		mInstant = false;
		lb_number.text = (mPlus && value > 0 ? "+" : "") + value;
	}
}
