/*
 * Mediates the evolve home screen, whose three entry buttons lead to the enhance, evolve and sell
 * modules. The constructor makes this mediator the view's handler, and switching in passes that
 * handler down to the buttons, loads the background art and sends an fte command notification. A
 * button click comes back through handleAction, which turns it into a sideBarClick notification
 * naming the target module.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using ValnoVia.Core;

public class EvolveHomeMediator : GameModuleMediator
{
    public const string NAME = "evolve_home_mediator";

    public EvolveHomeMediator(object view) : base(NAME, view)
    {
        homeView.actionHandler = this;
    }

    public EvolveHomeView homeView
    {
        get { return ViewComponent as EvolveHomeView; }
    }

    public override string GetModuleName()
    {
        return "module_evolve_home";
    }

    override public IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add("module_evolve_home");
        return list;
    }

    override public void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
    }

    public override void OnModuleSwitchedIn()
    {
        homeView.DoEnable();
        // setData ignores the player info and only hands the view's handler to each entry item;
        // until it runs, item clicks send nothing.
        homeView.setData(inforProxy.data);
        MainContainer.SetBackground("Bg/bg_deck");
        SendNotification("fte_command_msg", "fte_command_evolve_home");
    }

    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();
        // Releases the textures that DoEnable loaded on switch-in.
        homeView.DoDisable();
    }

    override public void handleAction(string action, object data, object sender)
    {
        HDebug.Log(action);
        switch (action)
        {
            case "action_enter_enhance":
                SendNotification("sideBarClick", "module_card_enhance");
                break;
            case "action_enter_evolve":
                SendNotification("sideBarClick", "module_evolve_evolve");
                break;
            case "action_enter_sell":
                // This static flag on SellCardMediator picks the older sell module; it starts
                // false, so the newer sell-card module is used by default.
                if (SellCardMediator.useOldSellCard)
                {
                    SendNotification("sideBarClick", "module_evolve_sell");
                }
                else
                {
                    SendNotification("sideBarClick", "module_evolve_sell_card");
                }
                break;
        }
    }
}
