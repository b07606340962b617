/*
 * The opening story for a new player ("module_story_board" with the page number); after the
 * last page, or on skip, the faction choice follows.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class StoryBoardMediator : ModuleMediator
{
	public const string NAME = "StoryBoardMediator";

	/// <summary>
	/// The page shown, counted from 0 and set by each "module_story_board" notification.
	/// </summary>
	private int page;

	public StoryBoardMediator(StoryBoardView view) : base(NAME, view)
	{
		view.nextHandler += OnNext;
		view.skipHandler += OnSkip;
	}

	public StoryBoardView storyBoardView
	{
		get { return ViewComponent as StoryBoardView; }
	}

	public override string GetModuleName()
	{
		return "module_story_board";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_story_board");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_story_board":
				// A body that is not an int starts the story at page 0.
				page = notification.Body is int ? (int)notification.Body : 0;
				ClearStack();
				Push();
				storyBoardView.SetPage(page);
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.HideSideBar();
		MainContainer.SetBackground(null);
	}

	void OnNext()
	{
		// The next page goes back through "module_story_board" and HandleNotification. With
		// pageCount 3, next on page 2 gives 3, which is not below 3, so the faction choice
		// follows.
		if (page + 1 < storyBoardView.pageCount)
		{
			SendNotification("module_story_board", page + 1);
		}
		else
		{
			OnSkip();
		}
	}

	void OnSkip()
	{
		// Finishing the last page and skipping both lead here.
		SendNotification("module_faction");
	}
}
