/*
 * Explains how friend invites work: a title and the rules text, with a close button that goes to
 * the action handler as AC_CLOSE.
 */
using UnityEngine;
using ValnoVia.Core;

public class FriendRewardsIntroduceView : MonoBehaviour
{
	public const string AC_CLOSE = "close";

	public UILabel titleLabel;
	public UILabel descLabel;
	public GameObject closeButton;

	public IActionHandler actionHandler;

	void Awake()
	{
		UIEventListener.Get(closeButton).onClick = OnCloseClick;
	}

	public void SetContent()
	{
		titleLabel.text = DataStr.getString("friendcode.introduce.title");
		descLabel.text = DataStr.getString("friendcode.introduce.desc");
	}

	void OnCloseClick(GameObject obj)
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction(AC_CLOSE, null, this);
		}
	}
}
