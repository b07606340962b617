/*
 * A PureMVC mediator for the subscription reward module. A show_module_subscription_reward
 * notification asks SubscriptionRewardProxy to fetch rewards for the id in its body. The proxy
 * answers with subscription_reward_data_ready; its VO is stored and the module is pushed.
 * OnModuleSwitchedIn then hands the stored VO to the view. Closing through the view's callback may
 * offer a quick-buy confirmation and may report item use as complete; it then pops the module and
 * opens the private inventory.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;

using System.Collections.Generic;

public class SubscriptionRewardMediator : ModuleMediator
{
    public const string NAME = "SubscriptionRewardMediator";

    private SubscriptionRewardVO data;

    public SubscriptionRewardMediator(SubscriptionRewardView view) : base(NAME, view) { }


    #region implementation of Mediator

    public override void OnRegister()
    {
        base.OnRegister();

        // The view calls closeCallback directly, so it is wired here before the close button can
        // be used.
        rewardView.closeCallback = closeView;
    }

    public void closeView(){
        // closeView reads data without a null check, so subscription_reward_data_ready must have
        // arrived first.
        if (data.showBuy)
        {
            string title = DataStr.getString("mysteryBox.quickBuy.title");
            RewardItemVO itemData = new RewardItemVO();
            itemData.type = 1;
            itemData.subtype = data.itemId;
            itemData.fixData();
            string desc = DataStr.getString("mysteryBox.quickBuy.desc", itemData.fix_name);
            // Only a yes answer sends show_buy_multi_item for one unit of data.itemId.
            ConfirmationVO confirmation = new ConfirmationVO(desc, title, 3, (bool yes) =>
            {
                if (yes)
                {
                    BuyMultiItemMessageVO buyMessage = new BuyMultiItemMessageVO(data.itemId, 1);
                    ApplicationFacade.Instance.SendNotification("show_buy_multi_item", buyMessage);
                }
            }, false);
            ApplicationFacade.Instance.SendNotification("showConfirmation", confirmation);
        }
        // When no days remain, listeners of useInventoryItemComplete get a successful item-use
        // response.
        if (data.daysLeft == 0)
        {
            ItemUsedResponseVO response = new ItemUsedResponseVO();
            response.success = true;
            SendNotification("useInventoryItemComplete", response);
        }
        // The module closes right after the confirmation is posted, whatever the answer; any
        // purchase happens later in the confirmation callback.
        Pop(true);    
        ApplicationFacade.Instance.SendNotification("module_open_private_inventory");
    }

    public override IList<string> ListNotificationInterests()
    {
        // Extends the base list so the notifications ModuleMediator handles still arrive.
        IList<string> notificationList = base.ListNotificationInterests();
        notificationList.Add("show_module_subscription_reward");
        notificationList.Add("subscription_reward_data_ready");

        return notificationList;
    }

    public SubscriptionRewardView rewardView
    {
        get { return ViewComponent as SubscriptionRewardView; }
    }

    #endregion

    #region abstract method of module mediator

    public override string GetModuleName()
    {
        return "module_subscription_reward";
    }

    public override void OnModuleSwitchedIn()
    {
        // Before any data has arrived, switching in leaves the view as it was.
        if (data != null)
        {
            rewardView.SetContent(data);
        }
    }

    #endregion

    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "show_module_subscription_reward":
                SubscriptionRewardProxy proxy = ApplicationFacade.Instance.RetrieveProxy(SubscriptionRewardProxy.NAME) as SubscriptionRewardProxy;
                // The body is forwarded as the server gid; a body that is not a string becomes
                // null.
                string gId = notification.Body as string;
                proxy.getRewardItems(gId);
                break;
            case "subscription_reward_data_ready":
                SubscriptionRewardVO rewardData = notification.Body as SubscriptionRewardVO;
                // Stored before Push so the data is ready when the module switches in.
                data = rewardData;
                ApplicationFacade.Instance.SendNotification("global_inventory_close_current_red_alert");
                Push(false, true);
                break;
            default:
                break;
        }
    }
}
