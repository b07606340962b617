/*
 * One page of the opening story: a picture and its text, with next and skip buttons.
 */
using System;
using UnityEngine;

public class StoryBoardView : MonoBehaviour
{
	public int pageCount = 3;
	public EXT_UITexture picture;
	public UILabel storyLabel;
	public GameObject nextButton;
	public GameObject skipButton;

	public event Action nextHandler;
	public event Action skipHandler;

	void Awake()
	{
		UIEventListener.Get(nextButton).onClick = OnNext;
		UIEventListener.Get(skipButton).onClick = OnSkip;
	}

	public void SetPage(int page)
	{
		picture.setTexturePath("FTE/story_" + page, false);
		storyLabel.text = DataStr.getString("fte.story." + page);
	}

	void OnNext(GameObject go)
	{
		if (nextHandler != null)
		{
			nextHandler();
		}
	}

	void OnSkip(GameObject go)
	{
		if (skipHandler != null)
		{
			skipHandler();
		}
	}
}
