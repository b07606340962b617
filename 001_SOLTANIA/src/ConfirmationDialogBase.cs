/*
 * The confirmation dialog: a title, a text and the buttons its ConfirmationVO asks for; reports
 * the player's answer to choiceHandler.
 */
using System;
using UnityEngine;

public class ConfirmationDialogBase : MonoBehaviour
{
	public enum ConfirmationType
	{
		ONLY_OK = ConfirmationVO.BUTTON_OK,
		YES_NO = ConfirmationVO.BUTTON_OK_CANCEL,
	}

	public UILabel titleLabel;
	public UILabel descLabel;
	public GameObject okButton;
	public GameObject cancelButton;

	public Action<bool> choiceHandler;

	void Awake()
	{
		UIEventListener.Get(okButton).onClick = OnOk;
		UIEventListener.Get(cancelButton).onClick = OnCancel;
	}

	public void SetContent(ConfirmationVO vo)
	{
		titleLabel.text = vo.title;
		descLabel.text = vo.description;
		okButton.SetActive((vo.buttonFlag & ConfirmationVO.BUTTON_OK) != 0);
		cancelButton.SetActive((vo.buttonFlag & ConfirmationVO.BUTTON_CANCEL) != 0);
	}

	void OnOk(GameObject go)
	{
		if (choiceHandler != null)
		{
			choiceHandler(true);
		}
	}

	void OnCancel(GameObject go)
	{
		if (choiceHandler != null)
		{
			choiceHandler(false);
		}
	}
}
