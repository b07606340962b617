/*
 * A label counting a time down to zero in game time, shown as "HH:MM:SS" (hours may pass 24).
 * Setting CountDownSecond starts it again from that many seconds.
 */
using UnityEngine;

public class CountDown : MonoBehaviour
{
	public UILabel label;

	private float mLeft;

	public float CountDownSecond
	{
		get { return mLeft; }
		set
		{
			mLeft = Mathf.Max(0f, value);
			Refresh();
		}
	}

	void Awake()
	{
		// One that sits on its label needs no label set.
		if (label == null)
			label = GetComponent<UILabel>();
	}

	void Update()
	{
		if (mLeft <= 0f)
		{
			return;
		}
		mLeft = Mathf.Max(0f, mLeft - Time.deltaTime);
		Refresh();
	}

	private void Refresh()
	{
		int secs = Mathf.CeilToInt(mLeft);
		label.text = string.Format("{0:00}:{1:00}:{2:00}", secs / 3600, secs / 60 % 60, secs % 60);
	}
}
