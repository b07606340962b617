/*
 * Mediates the global inventory screen in a PureMVC setup. It subscribes to inventory, collection,
 * help and tutorial notifications, and routes each one either to InventoryGlobalView or to
 * ItemProxy requests. A global inventory reply fills the view and makes this module the top of the
 * module stack. Successful collect replies ask ItemProxy to open inventory 1 again. Tutorial hint
 * pings are answered with the matching view object.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

using UnityEngine;

using com.ralvimex.proxy;

public class InventoryGlobalMediator : ModuleMediator
{
    public const string NAME = "InventoryGlobalMediator";

    public InventoryGlobalMediator(InventoryGlobalView view) : base(NAME, view)
    {
    }
    
    public override string GetModuleName()
    {
        return "module_global_inventory";
    }
    
    public InventoryGlobalView inventoryGlobalView { get { return ViewComponent as InventoryGlobalView; } }

    public override void OnRegister()
    {
        base.OnRegister();
    }


    public override void OnModuleSwitchedIn()
    {
        // Every time the module becomes active, it resets the shared background and refreshes the
        // status bar.
        MainContainer.SetBackground("Bg/bg_deck");
        inventoryGlobalView.UpdateStatusBar();
    }

    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();
    }

    public override IList<string> ListNotificationInterests()
    {
        // Extends the base subscriptions. HandleNotification only receives names that appear in
        // this list.
        IList<string> list = base.ListNotificationInterests();

        list.Add("get_global_inventory_reply");
        list.Add("module_open_private_inventory");
        list.Add("module_global_inventory_collect_all");
        list.Add("collect_global_inventory_single_item_complete");
        list.Add("collect_global_inventory_all_items_complete");
        list.Add("collect_glbal_inventory_page_complete");
        list.Add("module_help_inventory_global");
        list.Add("module_attachment_from_outside"); //switch the module to inbox module
        list.Add("fte_ping_hint_object");
        return list;
    }

    static private Dictionary<string, int> pg; 

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "get_global_inventory_reply":
                {
                    // The body must be an InventoryVO. fixData runs before the view reads it.
                    InventoryVO vo = notification.Body as InventoryVO;
                    vo.fixData();
                    ModuleStackProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
                    string top = proxy.PeekModule();
                    // If an inventory module is already on top, it is popped before pushing. This
                    // keeps repeated replies from stacking duplicate entries.
                    if (top == "module_inventory" || top == "module_global_inventory")
                    {
                        Pop(false);
                    }
                    Push(false, true);



                    inventoryGlobalView.SetContent(vo);
                    // Reset runs after SetContent, so it acts on the newly loaded data.
                    inventoryGlobalView.Reset();

                    // The two tutorial commands are sent only after the InventoryGlobal guide
                    // stage is complete.
                    if (FTEProxy.IsStageComplete((int)BeginnerGuideProxy.guideType.InventoryGlobal))
                    {
                        SendNotification("fte_command_msg", "fte_command_global_inventory_plusbutton");
                        SendNotification("fte_command_msg", "fte_command_frist_inventory_global_version35");
                    }
                }

                break;


            case "module_open_private_inventory":
                {
                    ItemProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
                    if (proxy != null)
                    {
                        proxy.GetPrivateInventory();
                    }
                }
                break;

            case "collect_global_inventory_single_item_complete":
                {
                    // The body must be a BaseVO. Failed collections leave the view unchanged.
                    BaseVO vo = notification.Body as BaseVO;

                    if (vo.success)
                    {
                        inventoryGlobalView.CollectItemCompleted(true);
                    }
                }
                break;

            case "module_global_inventory_collect_all":
                {
                    // Only starts the view's page collection. The result arrives later as
                    // collect_glbal_inventory_page_complete.
                    inventoryGlobalView.CollectPage(false);
                    break;
                }
                

            case "collect_global_inventory_all_items_complete":
                {
                    BaseVO vo = notification.Body as BaseVO;

                    if (vo.success)
                    {
                        ItemProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
                        // After a successful collect-all, inventory 1 is requested again.
                        proxy.OpenInventory(1);
                    }
                }
                break;

            case "collect_glbal_inventory_page_complete":
                {
                    BaseVO vo = notification.Body as BaseVO;

                    if (vo.success)
                    {
                        ItemProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
                        // Same reload as collect-all, but after a single page has been collected.
                        proxy.OpenInventory(1);
                    }
                }
                break;

            case "global_inventory_close_current_red_alert":
                {

                }
                break;

            case "module_attachment_from_outside":
                {
                    // Forwards to the inbox only while this view is active in the hierarchy.
                    // Otherwise the notification is ignored.
                    if (inventoryGlobalView.gameObject.activeInHierarchy)
                        ApplicationFacade.Instance.SendNotification("module_inbox", 5);
                }
                break;

            case "fte_ping_hint_object":
                // Hint pings are ignored while the view is inactive, so no pong is sent.
                if(!inventoryGlobalView.active) return;
               
                string prefix = "module_global_inventory_plus_button_";
                // The body must be a string. IndexOf equal to 0 means it starts with the prefix.
                // For example, "module_global_inventory_plus_button_1024" pings card "1024".
                if ((notification.Body as string).IndexOf(prefix) == 0)
                {
                    string cardId = (notification.Body as string).Substring(prefix.Length);
                    inventoryGlobalView.PingCard(cardId);
                }

                // The full ping name is also looked up as an object name, and a pong is sent only
                // when a GameObject is found.
                GameObject go = inventoryGlobalView.GetPingObjectByName(notification.Body as string);
                if (go)
                {
                    SendNotification("fte_pong_hint_object", go);
                }
                break;

            case "module_help_inventory_global":
                // Help replays the same tutorial message sent after the guide stage completes.
                SendNotification("fte_command_replay_msg", "fte_command_frist_inventory_global_version35");
                break;
		}
	}

	
}
