/*
 * Opens a module that needs an extra value. The body is an OpenModuleWithParameterVO: its
 * moduleKey picks the action, and its parameter string is passed to a proxy, stored in a static
 * field or parsed into a numeric id. Keys not handled here are forwarded as sideBarClick, and so
 * is module_pvp after its arena id is set, so SideBarClickCommand completes those.
 */
using System;
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class OpenModuldWithParameterCommand : SimpleCommand
{
    public OpenModuldWithParameterCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        // A body of another type yields null, and reading moduleKey then throws
        // NullReferenceException.
        OpenModuleWithParameterVO openModuleWithParameterVO = notification.Body as OpenModuleWithParameterVO;
        switch (openModuleWithParameterVO.moduleKey)
        {
            case "module_gacha":
                GachaProxy gachaProxy = Facade.RetrieveProxy("GachaProxy") as GachaProxy;
                gachaProxy.resetPosition = true;
                gachaProxy.GetGacha(openModuleWithParameterVO.parameter);
                break;

            case "focus_city_on_map":
                SendNotification("on_focus_city_on_map", openModuleWithParameterVO);
                break;

            case "module_buy_gems":
                PaymentProxy paymentProxy = Facade.RetrieveProxy("PaymentProxy") as PaymentProxy;
                PaymentProxy.focusId = openModuleWithParameterVO.parameter;
                paymentProxy.Payouts();
                break;

            case "open_minigame":
                MiniGameProxy miniGameProxy = ApplicationFacade.Instance.RetrieveProxy("MiniGameProxy") as MiniGameProxy;
                string miniGameId = openModuleWithParameterVO.parameter;

                // Replace strips every occurrence of the prefix, not only a leading one. For
                // example, "MiniGame_12" becomes "12" and parses to 12. A non-numeric remainder
                // makes int.Parse throw FormatException before GetMiniGame is called.
                string removeStr = "MiniGame_";
                string replaceStr = miniGameId.Replace(removeStr, string.Empty);
                MiniGameProxy.miniGameID = int.Parse(replaceStr);

                miniGameProxy.GetMiniGame();
                break;

            case "module_pvp":
                // When the arena is locked, the parameter is not parsed and the stored id is left
                // as it was. sideBarClick is still sent, and SideBarClickCommand then shows the
                // locked message instead of loading the arena.
                if (!PlayerInfoProxy.Instance().data.arenaLocked)
                {
                    string arenaIdStr = openModuleWithParameterVO.parameter;

                    string removeArenaStr = "Arena_";
                    string replaceArenaStr = arenaIdStr.Replace(removeArenaStr, string.Empty);
                    PVPProxy.eventBigArenaId = int.Parse(replaceArenaStr);
                }

                ApplicationFacade.Instance.SendNotification("sideBarClick", openModuleWithParameterVO.moduleKey);
                break;

            case "module_event_center":
                EventCenterProxy eventCenterProxy = Facade.RetrieveProxy("EventCenterProxy") as EventCenterProxy;
                EventCenterProxy.focusPosId = openModuleWithParameterVO.parameter;
                eventCenterProxy.GetEventCenter();
                break;

            case "module_inbox":
                ApplicationFacade.Instance.SendNotification("module_inbox", 5);
                break;

            default:
                ApplicationFacade.Instance.SendNotification("sideBarClick", openModuleWithParameterVO.moduleKey);
                break;
        }
    }
}
