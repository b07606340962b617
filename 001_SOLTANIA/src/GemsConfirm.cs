/*
 * Asks the player to confirm spending gems (unlocking backpack pages): OK hides it and runs the
 * confirmed action, Cancel only hides it.
 */
using System;
using UnityEngine;

public class GemsConfirm : MonoBehaviour
{
	public UILabel message;
	public UILabel gems;
	public GameObject okButton;
	public GameObject cancelButton;

	private Action mConfirmed;

	void Awake()
	{
		UIEventListener.Get(okButton).onClick = OnOk;
		UIEventListener.Get(cancelButton).onClick = OnCancel;
	}

	public void SetContent(int cost, string msg, Action confirmed)
	{
		gems.text = cost.ToString();
		message.text = msg;
		mConfirmed = confirmed;
		gameObject.SetActive(true);
	}

	private void OnOk(GameObject go)
	{
		gameObject.SetActive(false);
		if (mConfirmed != null)
		{
			mConfirmed();
		}
	}

	private void OnCancel(GameObject go)
	{
		gameObject.SetActive(false);
	}
}
