/*
 * Posts the subscription chest request for a gid to the server and rebroadcasts the parsed
 * SubscriptionRewardVO as subscription_reward_data_ready, which SubscriptionRewardMediator
 * handles.
 */
using PrideRo;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;

public class SubscriptionRewardProxy : Proxy
{

    public const string NAME = "SubscriptionRewardProxy";

    public SubscriptionRewardProxy() : base(NAME)
    { }

    // request data from server
    public void getRewardItems(string gId)
    {
        // build vars to post
        Dictionary<string, string> vars = new Dictionary<string, string>();
        // Action name and gid are posted as form variables, and onRewardItemsCallback receives the
        // typed result.
        vars.Add("action", "PackService.viewSubChest");
        vars.Add("gid", gId); 

        // acquire bonuses
        DServerConnection.instance.Post<SubscriptionRewardVO>("api/pack/viewsubchest.php", vars, onRewardItemsCallback);       
    }

    public void onRewardItemsCallback(SubscriptionRewardVO data)
    {
        // call reward data ready        
        ApplicationFacade.Instance.SendNotification("subscription_reward_data_ready", data);
    }

}
