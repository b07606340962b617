/*
 * Mediates the achievement screen. AchievementProxy sends module_achievement with the achievements
 * the server sent (on opening and after each claim); the screen opens on the first and is filled
 * anew on each, keeping its scroll position while it stays open. Coming back to it from another
 * module asks the server again.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class AchievementMediator : ModuleMediator
{
	public new const string NAME = "AchievementMediator";

	public AchievementMediator(AchievementView view) : base(NAME, view)
	{
	}

	public AchievementView innerView
	{
		get { return ViewComponent as AchievementView; }
	}

	public override string GetModuleName()
	{
		return "module_achievement";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_achievement");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_achievement":
				AchievementVO vo = notification.Body as AchievementVO;
				if (vo == null)
				{
					DoRefreshData();
					break;
				}
				bool opening = !isActive;
				needRefresh = false;
				if (opening)
				{
					Push(false, true);
				}
				innerView.SetContent(vo, opening);
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground("Bg/bg_deck");
	}

	public override bool NeedRefreshWhenGoBack(string fromModule = null)
	{
		return true;
	}

	public override void DoRefreshData()
	{
		AchievementProxy proxy = Facade.RetrieveProxy(AchievementProxy.NAME) as AchievementProxy;
		proxy.GetAchievements();
	}
}
