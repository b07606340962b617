using UnityEngine;
using ValnoVia.Core;

/// <summary>
/// The story of the castle siege, page by page (text "castle.story.N"); after the last page, or on
/// skip, it is over.
/// </summary>
public class CastleStoryView : MonoBehaviour
{
	public const string AC_EXIT = "action_exit";

	public IActionHandler actionHandler;
	public int pageCount = 3;
	public UILabel storyLabel;
	public GameObject nextButton;
	public GameObject skipButton;

	private int page;

	void Start()
	{
		UIEventListener.Get(nextButton).onClick = OnNextClicked;
		UIEventListener.Get(skipButton).onClick = OnSkipClicked;
	}

	public void SetPage(int index)
	{
		page = index;
		PrideRo.Utils.SetLabel(storyLabel, DataStr.getString("castle.story." + page));
	}

	void OnNextClicked(GameObject go)
	{
		if (page + 1 < pageCount)
		{
			SetPage(page + 1);
		}
		else
		{
			actionHandler.handleAction(AC_EXIT, null, this);
		}
	}

	void OnSkipClicked(GameObject go)
	{
		actionHandler.handleAction(AC_EXIT, null, this);
	}
}
