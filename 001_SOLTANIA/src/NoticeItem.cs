/*
 * A notice: a title and a text. The title label is hidden when the owner shows the title itself.
 */
using UnityEngine;

public class NoticeItem : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel contentLabel;

	public void SetContent(string title, string content, bool showTitle)
	{
		if (titleLabel != null)
		{
			titleLabel.text = title;
			titleLabel.gameObject.SetActive(showTitle);
		}
		contentLabel.text = content;
	}
}
