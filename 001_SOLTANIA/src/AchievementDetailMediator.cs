/*
 * Mediates the achievement detail: module_achievement_detail (sent by an achievement entry with
 * its AchievementItemVO) opens it over the achievement screen, and its close button takes it away
 * again, leaving the screen below as it was.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class AchievementDetailMediator : GameModuleMediator
{
	public new const string NAME = "AchievementDetailMediator";

	public AchievementDetailView innerView;

	public AchievementDetailMediator(AchievementDetailView view) : base(NAME, view)
	{
		innerView = view;
		innerView.actionHandler = this;
	}

	public override string GetModuleName()
	{
		return "module_achievement_detail";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_achievement_detail");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_achievement_detail":
				if (!isActive)
				{
					Push(true, true);
				}
				innerView.SetContent(notification.Body as AchievementItemVO);
				break;
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case AchievementDetailView.AC_CLOSE:
				innerView.ReleaseItems();
				Pop(false);
				break;
		}
	}
}
