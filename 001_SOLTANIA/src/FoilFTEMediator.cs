/*
 * A PureMVC mediator for the foil FTE view. Besides its base interests it listens for
 * "module_foil_fte", which sets the deck background and pushes the module, and for
 * "hide_foil_fte", which pops it.
 */
using PureMVC.Patterns;
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class FoilFTEMediator: GameModuleMediator
{
    /// <summary>
    /// `new` hides the inherited NAME so this mediator registers under its own name.
    /// </summary>
    public new const string NAME = "FoilFTEMediator";

    public FoilFTEMediator(CardFoilFTEView view): base(NAME, view)
    {
    }

    public override string GetModuleName()
    {
        return "module_foil_fte";
    }

    public override IList<string> ListNotificationInterests()
    {
		IList<string> notificationInterests = base.ListNotificationInterests();

        notificationInterests.Add("module_foil_fte");
        notificationInterests.Add("hide_foil_fte");
        return notificationInterests;
    }

    public override void HandleNotification(INotification notification)
    {
		base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "module_foil_fte":
                MainContainer.SetBackground("Bg/bg_deck");
                Push(false, true);
                break;
            case "hide_foil_fte":
                Pop(true);
                break;
        }
    }
}
