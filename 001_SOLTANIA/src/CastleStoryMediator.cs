/*
 * Opens the story module on module_castle_story, pushing it only when not already active. The
 * view's exit action is sent back out as notification_exit_castle_story, which pops the module
 * only while it is active.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Tells the castle siege story (module_castle_story) from its first page; when it is over
/// (notification_exit_castle_story) the screen before it comes back.
/// </summary>
public class CastleStoryMediator : GameModuleMediator
{
	public const string NAME = "CastleStoryMediator";
	private CastleStoryView storyView;

	public CastleStoryMediator(CastleStoryView view)
		: base(NAME, view)
	{
		view.actionHandler = this;
		storyView = view;
	}

	public override string GetModuleName()
	{
		return "module_castle_story";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_castle_story");
		list.Add("notification_exit_castle_story");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_castle_story":
				if (!isActive)
				{
					Push(false, true);
				}
				// Each module_castle_story starts again at page 0, even if the story is already
				// showing.
				storyView.SetPage(0);
				break;
			case "notification_exit_castle_story":
				if (isActive)
				{
					Pop(true);
				}
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground(null);
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case CastleStoryView.AC_EXIT:
				// Exit goes through a notification rather than a direct Pop, so the isActive check
				// in HandleNotification guards it.
				SendNotification("notification_exit_castle_story");
				break;
		}
	}
}
