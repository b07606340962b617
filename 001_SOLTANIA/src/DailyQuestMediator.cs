/*
 * Shows the daily quest screen and routes its clicks, inside a PureMVC mediator that owns a
 * DailyQuestView and acts as its action handler. A "module_dailyquest_new" notification either
 * asks DailyQuestProxy for fresh data, or fills the view and pushes the module. Clicks from the
 * view come back through handleAction as quest ids and become sidebar, gem-shop or monthly-card
 * reward requests. The reward and monthly-card notifications refresh the view or reload the data,
 * so the proxy and this mediator pass control back and forth through notifications.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using ValnoVia.Core;

public class DailyQuestMediator :  GameModuleMediator, IActionHandler
{		
	public new const string	NAME="dailyquest_mediator";
	
	private DailyQuestView innerView
    {
        get;
        set;
    }

    public DailyQuestMediator( DailyQuestView view): base( NAME , view )
	{
        innerView = view;
        // Registering as the view's handler is what lets TaskItemClick in the view reach
        // handleAction below.
        innerView.actionHandler = this;
	}

    public override string  GetModuleName()
    {
	    return "module_dailyquest_new";
    }

    public override IList<string>  ListNotificationInterests()
    {
        // Extends the base interest list so the base mediator's own notifications still arrive.
        IList<string>  vl = base.ListNotificationInterests();
        vl.Add("module_dailyquest_new");
        vl.Add("refresh_dailyquest_reward");
        vl.Add("notification_get_dailymonthlycardreward_complete");
        return vl;
    }

	public override void handleAction( string action, object data, object sender )
	{
		// The base runs first so its shared actions are handled before the quest-specific switch.
		base.handleAction( action , data , sender ) ;
		
		switch( action )
		{  
			case "ac_display_detail":
                // The data is the task id from DailyQuestView.TaskItemClick, which matches the
                // DailyQuestTaskItem constants: 5 STADIUM, 7 ENLIST_CARDS, 2 to 4 card training,
                // evolving and selling, 8 MONTHLY_CARD; 1 and 6 reach the empty default.
                int id = (int)data;
                switch (id)
                {
                    case 5:
                        SendNotification("sideBarClick", "module_pvp");
                        break;
                    case 7:
                        SendNotification("sideBarClick", "module_gacha");
                        break;
                    case 2:
                    case 3:
                    case 4:
                        SendNotification("sideBarClick", "module_card_enhance");
                        break;
                    case 8:
                        // With no monthly card time left the gem shop opens; with time left and
                        // the reward not yet taken the proxy claims it; once it is taken the click
                        // does nothing.
                        if (innerView.dailyQuestVO.monthltyCardRemainTime <= 0)
                        {
                            ApplicationFacade.Instance.SendNotification("module_buy_gems");
                        }
                        else if (!innerView.dailyQuestVO.hadGetMonthlyCardSpark)
                        {
                            DailyQuestProxy dailyQuestProxy = ApplicationFacade.Instance.RetrieveProxy(DailyQuestProxy.NAME) as DailyQuestProxy;
                            dailyQuestProxy.GetDailyMonthlyCardReward();
                        }
                        break;
                    default:
                        break;
                }
				break;
		}
	}

    public override void HandleNotification(INotification notification)
	{
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "module_dailyquest_new":
                DailyQuestVO vo = notification.Body as DailyQuestVO;
                // A pending refresh or a body that is not a DailyQuestVO only requests the list
                // and returns, so the background is not set and the module is not pushed on this
                // pass.
                if (needRefresh || vo == null)
                {
                    DoRefreshData();
                    needRefresh = false;
                    return;
                }
                else
                {
                    if (vo != null)
                    {
                        innerView.SetContent(vo);
                    }
                }
                MainContainer.SetBackground("Bg/bg_deck");
                if (!isActive)
                {
                    // Pushing only when inactive keeps a repeat notification from pushing the
                    // module twice.
                    Push(false, true);
                }
                break;
            case "refresh_dailyquest_reward":
                // Rewards are redrawn only while the screen is shown, but the seed update below
                // runs either way.
                if (isActive)
                {
                    innerView.RefreshRewards();
                }
                
                ApplicationProxy aProxy = ApplicationFacade.Instance.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("UpdateDaily", "true");
                aProxy.updateSeed(true, dic);
                break;
            case "notification_get_dailymonthlycardreward_complete":
                DoRefreshData();
                break;
            default:
                break;
        }
	}

	/// <summary>
	/// Returns true for any source module, so coming back always asks for a reload.
	/// </summary>
	public override bool NeedRefreshWhenGoBack(string fromModule = null)
	{
		return true;
	}
	
    /// <summary>
    /// Asks the proxy for the quest list; the result reaches the view only through later
    /// notifications, not through a return value.
    /// </summary>
    public override void DoRefreshData()
    {
		DailyQuestProxy dailyQuestProxy = Facade.RetrieveProxy( DailyQuestProxy.NAME ) as DailyQuestProxy ;
        dailyQuestProxy.GetDailyQuestList();
    }
}
