/*
 * Connects the inventory module to the PureMVC notification bus. It adds its own notification
 * names to the base ModuleMediator list and, after the base handler runs, turns each one into a
 * call on InventoryView or into a further notification. When the module is switched in, it plays a
 * sound, sets the deck background and resets the view. The private inventory reply replaces any
 * inventory module on top of the module stack before pushing this one.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using PrideRo;

public class InventoryMediator : ModuleMediator
{
    public new const string NAME = "InventoryMediator";
    public InventoryView inventoryView
    {
        // The view component passed to the constructor, cast to InventoryView.
        get { return ViewComponent as InventoryView; }
    }

    public InventoryMediator(InventoryView view) : base(NAME, view) { }
    public override string GetModuleName() { return "module_inventory"; }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnModuleSwitchedIn()
    {
        SoundHelper.PlaySFX("UI/GiftOpen", 1);
        MainContainer.SetBackground("Bg/bg_deck");
        // Each switch-in rebuilds the view from its current content.
        inventoryView.Reset(true);
    }

    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();
    }

    public override IList<string> ListNotificationInterests()
    {
 	    // Starts from the base list so the shared module notifications stay registered.
 	    var notificationList = base.ListNotificationInterests();
        notificationList.Add("module_inventory");
        notificationList.Add("get_private_inventory_reply");
        notificationList.Add("useInventoryItemComplete");
        notificationList.Add("module_open_global_inventory");

        notificationList.Add("module_unlock_new_page");
        notificationList.Add("inventory_unlock_new_page_completed");
        notificationList.Add("module_attachment_from_outside");

        notificationList.Add("global_inventory_close_current_red_alert");
        notificationList.Add("collect_subscription_box_complete");

        notificationList.Add("module_help_inventoryt_private");
        notificationList.Add("buy_item_ok");

        return notificationList;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "get_private_inventory_reply":
                {
                    ModuleStackProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
                    // Pops a global or private inventory module already on top of the stack, so
                    // pushing this module again does not stack two inventory screens.
                    bool needPop = proxy.PeekModule() == "module_global_inventory" || proxy.PeekModule() == "module_inventory";
                    if (needPop)
                    {
                        Pop(false);
                    }

                    InventoryVO vo = notification.Body as InventoryVO;
                    // The reply data is normalized with fixData before the view reads it, and the
                    // module is pushed only after the view has its content.
                    vo.fixData();
                    inventoryView.SetContent(vo);
                    Push(false, true);

                    if (FTEProxy.IsStageComplete(0))
                    {
                        SendNotification("fte_command_msg", "fte_command_frist_inventory_local_version35");
                    }
                }
                break;
            case "buy_item_ok":
                {
                    ModuleStackProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
                    string p = proxy.PeekModule();
                    // After a purchase while this module is on top, the private inventory is
                    // requested again so it shows the new item.
                    if (proxy.PeekModule() == "module_inventory")
                    {
                        ApplicationFacade.Instance.SendNotification("module_open_private_inventory");
                    }
                }
                break;
            case "module_open_global_inventory":
                {
                    ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
                    if (itemProxy != null)
                    {
                        itemProxy.GetGlobalInventory();
                    }
                }
                break;
            case "useInventoryItemComplete":
                // Item-use results and outside attachments are acted on only while the view is
                // active in the scene.
                if (inventoryView.gameObject.activeInHierarchy)
                {
                    ItemUsedResponseVO vo = notification.Body as ItemUsedResponseVO;
                    inventoryView.UseItemCompleted(vo);
                }
                break;
            case "module_unlock_new_page":              
                inventoryView.RequestUnlockPages();
                break;
            case "inventory_unlock_new_page_completed":
                {
                    BaseVO vo = notification.Body as BaseVO;
                    // A page is unlocked locally only when the reply reports success.
                    if (vo != null && vo.success)
                    {
                        inventoryView.UnlockPages(1);
                    }
                }
                break;
            case "module_attachment_from_outside":
                if (inventoryView.gameObject.activeInHierarchy)
                {
                    ApplicationFacade.Instance.SendNotification("module_inbox", (object)5);
                }
                break;
            case "global_inventory_close_current_red_alert":
                CommonReward cr = inventoryView.CurrentSelectedItem;
                // For a selected subscription box, param1 is reset to 0 and the item is refreshed.
                if (cr != null && cr.Data != null && cr.Data.extra != null && cr.Data.extra.specialType == SpecialItemType.SubscriptionBox)
                {
                    cr.Data.extra.param1 = 0;
                    cr.Refresh();
                }
                break;
            case "collect_subscription_box_complete":
                {
                    BaseVO vo = notification.Body as BaseVO;
                    // A successful subscription box collect is handed to the view as a use with no
                    // details.
                    if (vo.success)
                    {
                        inventoryView.UseItem(null);
                    }
                }
                break;
            case "module_help_inventoryt_private":
                SendNotification("fte_command_replay_msg", "fte_command_frist_inventory_local_version35");
                break;
        }
    }
}
