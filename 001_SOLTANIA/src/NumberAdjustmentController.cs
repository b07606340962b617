/*
 * A minus/plus pair choosing a number between Min and Max in steps of Step (how many items to use
 * or collect). The owner may do the stepping itself through MinusClickedDelegate and
 * PlusClickedDelegate; the result is kept within Min and Max and reported through OnValueChanged.
 */
using System;
using UnityEngine;

public class NumberAdjustmentController : MonoBehaviour
{
	public delegate void ClickedDelegate(ref float current, float step);

	public UIImageButton MinusButton;
	public UIImageButton PlusButton;

	public float Min;
	public float Max;
	public float Step = 1f;

	public ClickedDelegate MinusClickedDelegate;
	public ClickedDelegate PlusClickedDelegate;
	public Action<float> OnValueChanged;

	private float mCurrent;

	public float CurrentValue
	{
		get { return mCurrent; }
	}

	void Awake()
	{
		UIEventListener.Get(MinusButton.gameObject).onClick = OnMinusClick;
		UIEventListener.Get(PlusButton.gameObject).onClick = OnPlusClick;
	}

	/// <summary>
	/// Button states follow the new value before OnValueChanged runs, so the owner can still
	/// override them there.
	/// </summary>
	public void SetCurrent(float value)
	{
		mCurrent = Mathf.Clamp(value, Min, Mathf.Max(Min, Max));
		SetMinusEnable(mCurrent - Step >= Min);
		SetPlusEnable(mCurrent + Step <= Max);
		if (OnValueChanged != null)
		{
			OnValueChanged(mCurrent);
		}
	}

	public void SetMinusEnable(bool enable)
	{
		MinusButton.isEnabled = enable;
	}

	public void SetPlusEnable(bool enable)
	{
		PlusButton.isEnabled = enable;
	}

	private void OnMinusClick(GameObject go)
	{
		float value = mCurrent;
		if (MinusClickedDelegate != null)
		{
			MinusClickedDelegate(ref value, Step);
		}
		else
		{
			value -= Step;
		}
		SetCurrent(value);
	}

	private void OnPlusClick(GameObject go)
	{
		float value = mCurrent;
		if (PlusClickedDelegate != null)
		{
			PlusClickedDelegate(ref value, Step);
		}
		else
		{
			value += Step;
		}
		SetCurrent(value);
	}
}
