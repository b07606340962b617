/*
 * Mediator that answers "show_box_gacha" by pushing the box-gacha module and passing the
 * notification's BoxGachaRewardVO to BoxGachaDialog.SetContent. It is registered under the module
 * name "module_box_gacha".
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using PureMVC.Interfaces;
using UnityEngine;
using PrideRo;

public class BoxGachaMediator : ModuleMediator
{
    public new const string NAME = "BoxGachaMediator";

    public BoxGachaMediator(BoxGachaDialog view)
        : base(NAME, view)
    {
    }

    public override string GetModuleName()
    {
        return "module_box_gacha";
    }

    public override IList<string> ListNotificationInterests()
    {
        // Adds to the base interests, so base notifications still arrive. HandleNotification
        // likewise calls the base first.
        IList<string> interests = base.ListNotificationInterests();
        interests.Add("show_box_gacha");

        return interests;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "show_box_gacha":
                {
                    // The module is pushed before the dialog is filled.
                    Push(false, true);
                    var vo = notification.Body as BoxGachaRewardVO;
                    innerView.SetContent(vo);
                }
                break;
        }
    }

    public BoxGachaDialog innerView
    {
        get { return ViewComponent as BoxGachaDialog; }
    }
}
