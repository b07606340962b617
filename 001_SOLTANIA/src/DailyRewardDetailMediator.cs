/*
 * Mediator for the reward detail pop-up of one daily quest tier. "module_daily_quest_detail"
 * pushes the module and fills the view with the tier's VO, and the view's "claim" action asks
 * DailyQuestProxy for that tier's reward by index. The reward-complete notification then shows or
 * hides the claim button, which on success marks the tier claimed. "close" releases the built
 * items, unloads unused assets and pops the module.
 */
using System.Collections;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using ValnoVia.Core;

public class DailyRewardDetailMediator : GameModuleMediator, IActionHandler
{
    public new const string NAME = "DailyRewardDetailMediator" ;

    public DailyQuestRewardDetailView innerView;
	
	public DailyRewardDetailMediator( DailyQuestRewardDetailView view ) : base ( NAME , view )
    {
        innerView = view;
        innerView.actionHandler = this;
    }

    public override string GetModuleName()
    {
        return "module_daily_quest_detail";
    }

    public override IList<string>  ListNotificationInterests()
    {
        IList<string>  vl = base.ListNotificationInterests();
        vl.Add("module_daily_quest_detail");
        vl.Add(ApplicationFacade.NOTIFICATION_GET_REWARD_COMPLETE);
        return vl;
    }

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification( notification ) ;

        switch (notification.Name)
        {
            case "module_daily_quest_detail":
                // Pushed before the content is set; a body that is not a DailyQuestRewardVO
                // reaches SetContent as null, which leaves the view unchanged.
                Push(true, true);
                DailyQuestRewardVO rewardVO = notification.Body as DailyQuestRewardVO;
                innerView.SetContent(rewardVO);
                break;
            case ApplicationFacade.NOTIFICATION_GET_REWARD_COMPLETE:
                BaseVO baseVO = notification.Body as BaseVO;
                // On success the button is hidden and the VO marked claimed; on failure it is
                // shown again so the claim can be retried.
                innerView.SetClaimButtonActive(!baseVO.success);
                break;
            default:
                break;
        }
    }
	
	public override void handleAction (string action, Object data, Object sender)
	{
		switch (action)
		{
            // These literals match the view's AC_CLAIM and AC_CLOSE constants.
            case "claim":
                DailyQuestRewardVO rewardVO = data as DailyQuestRewardVO;
                DailyQuestProxy proxy =  ApplicationFacade.Instance.RetrieveProxy(DailyQuestProxy.NAME) as DailyQuestProxy;
                proxy.GetDailyQuestReward(rewardVO.index);
                break;
			case "close":
				onClose();
				break;
		}
	}

	private void onClose()
    {
        if (innerView != null)
        {
            innerView.ReleaseItems();
            // Run after the items are destroyed so the textures they held can be unloaded.
            UnityEngine.Resources.UnloadUnusedAssets();
        }
        
		Pop(false);
	}

    /// <summary>
    /// Empty overrides, so no base work runs when this module is switched in or out.
    /// </summary>
    public override void OnModuleSwitchedIn()
    {
    }
    
    public override void OnModuleSwitchedOut()
    {
    }


}
