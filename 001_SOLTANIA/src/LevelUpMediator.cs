/*
 * Runs the level-up screen. Switching in sets the deck background. A "menu_option_level_up_ok"
 * notification applies the view's AP and BP adjustments to the player through PlayerInfoProxy,
 * then pops the module.
 */
using PrideRo;
using PureMVC.Interfaces;
using System.Collections.Generic;

public class LevelUpMediator : ModuleMediator
{
    public LevelUpMediator(LevelUpView view) : base(NAME, view)
    {
    }

    public new const string NAME = "LevelUpMediator";

    public override void OnRegister()
    {
        base.OnRegister();
	}

    public override IList<string> ListNotificationInterests()
    {
        IList<string> set = base.ListNotificationInterests();
		set.Add("menu_option_level_up_ok");
        return set;
    }
	
	public override string GetModuleName ()
	{
		return string.Empty;
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground("Bg/bg_deck");
	}

	public override void OnModuleSwitchedOut()
	{
	}
	
	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
	    switch(notification.Name)
        {
			case "menu_option_level_up_ok":
			{
				PlayerInfoProxy playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
				// The proxy is looked up by name each time, and the AP and BP values are read from
				// the view before Pop removes the module.
				playerInfoProxy.addPoints(levelUpView.nAjustAP, levelUpView.nAjustBP);
				
				Pop();
			}
			break;
        }
    }
	
	public LevelUpView levelUpView
	{
		get
		{
			return ViewComponent as LevelUpView;
		}
	}
}
