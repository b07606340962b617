/*
 * The faction choice of a player still before the first tutorial stage ("module_faction");
 * a picked faction opens its description.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class FactionMediator : ModuleMediator
{
	public const string NAME = "FactionMediator";

	public FactionMediator(FactionView view) : base(NAME, view)
	{
		// The faction number picked in the view becomes the int body of module_faction_desc, which
		// FactionDescMediator casts back.
		view.pickHandler += OnPick;
	}

	public FactionView factionView
	{
		get { return ViewComponent as FactionView; }
	}

	public override string GetModuleName()
	{
		return "module_faction";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_faction");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_faction":
				// The stack is cleared before the push, so the faction choice starts on an emptied
				// stack instead of above whatever was open.
				ClearStack();
				Push();
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		// The side bar is hidden and the names are set on every switch-in, not only the first
		// time.
		MainContainer.HideSideBar();
		MainContainer.SetBackground(null);
		factionView.SetContent();
	}

	void OnPick(int faction)
	{
		SendNotification("module_faction_desc", faction);
	}
}
