/*
 * Shows the outcome of an evolve: the two source cards and the new card. A notification named
 * after the module pushes the module, fills the view and sends the cards on for the upgrade
 * animation. Asking for card detail opens the card browser and sets popFlag, so when the module
 * stack shows this module again, it pops at once instead of staying on the result.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using System.Collections.Generic;
using ValnoVia.Core;

public class EvolveResultMediator : GameModuleMediator {

    public const string NAME = "evolve_result_mediator";

    protected EvolveResultView resultView;

    protected bool popFlag = false;

    public EvolveResultMediator(EvolveResultView view):base(NAME, view)
    {
        resultView = view;
        view.actionHandler = this;
    }

    public EvolveResultMediator(string name, EvolveResultView view):base(name, view)
    {
        resultView = view;
        view.actionHandler = this;
    }

    override public string GetModuleName()
    {
        return "module_evolve_result";
    }

    override public IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add(GetModuleName());
        return list;
    }

    override public void HandleNotification(INotification notification)
    {
        if (notification.Name == "moduleStackShow")
        {
            string moduleName = notification.Body as string;
            // When this pop happens, the base handler is skipped, and popFlag stays set until the
            // next result arrives.
            if (popFlag && moduleName == GetModuleName())
            {
                Pop();
                return;
            }
        }

        base.HandleNotification(notification);
    
        object data = notification.Body;

        if (notification.Name == GetModuleName())
        {
            popFlag = false;
            Push(false, true);
            // The body must be a list of at least three cards in the order first source, second
            // source, result; a shorter list throws.
            List<DeckItemVO> vos = data as List<DeckItemVO>;
            resultView.showCards(vos[0], vos[1], vos[2], (notification.Name == "module_foil_result") ? "upgrade.Label.FoilResults": string.Empty, notification.Name == "module_foil_result");

			DeckItemVO[] cs = new DeckItemVO[3];
			cs[0] = vos[0];
			cs[1] = vos[1];
			cs[2] = vos[2];
            // Only the foil subclass's module name reaches this branch; it blanks the two source
            // cards, so the animation gets only the result.
            if(notification.Name == "module_foil_result")
            {
				cs[0] = null;
				cs[1] = null;
			}
			SendNotification("module_upgrade_card_anim", cs);
        }
    }

    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();
        MainContainer.SetBackground("Bg/bg_deck");
    }

    override public void handleAction(string action, object data, object sender)
    {
        switch(action)
        {
            case EvolveResultView.AC_CLOSE:
                Pop();
                break;
            case EvolveResultView.AC_DETAIL:
                popFlag = true;
                SendNotification("showCardBrowser", data as DeckItemVO);
                break;
        }
    }

}
