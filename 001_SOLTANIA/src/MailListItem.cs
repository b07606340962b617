/*
 * One row of the inbox list (a mail, a notice, an attachment or a blocked player): a title, a
 * line of details and an unread mark; a click reports the row's index.
 */
using System;
using UnityEngine;

public class MailListItem : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel infoLabel;
	public UISprite unreadSprite;

	public int index;
	public Action<int> clickHandler;

	public void SetContent(int index, string title, string info, bool unread)
	{
		this.index = index;
		titleLabel.text = title;
		infoLabel.text = info;
		unreadSprite.gameObject.SetActive(unread);
	}

	void OnClick()
	{
		if (clickHandler != null)
		{
			clickHandler(index);
		}
	}
}
