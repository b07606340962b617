/*
 * Shows the faction picked ("module_faction_desc" with its number). Confirming keeps it for the
 * tutorial and its completion call, and leaves the opening screens for the home screen, where the
 * tutorial begins (fteComplete is set when its first stage completes, so its steps are logged).
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class FactionDescMediator : ModuleMediator
{
	public const string NAME = "FactionDescMediator";

	private int faction = 1;

	public FactionDescMediator(FactionDescView view) : base(NAME, view)
	{
		view.confirmHandler += OnConfirm;
		view.backHandler += OnBack;
	}

	public FactionDescView factionDescView
	{
		get { return ViewComponent as FactionDescView; }
	}

	public override string GetModuleName()
	{
		return "module_faction_desc";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_faction_desc");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_faction_desc":
				faction = (int)notification.Body;
				Push();
				factionDescView.SetContent(faction);
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground(null);
	}

	void OnConfirm()
	{
		FTEProxy.factionID = faction;
		SendNotification("sideBarClick", "module_home");
	}

	void OnBack()
	{
		Pop();
	}
}
