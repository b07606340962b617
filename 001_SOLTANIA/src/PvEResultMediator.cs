/*
 * Connects the PvE result view to PureMVC notifications. On "showPvEResult" it pushes the module,
 * fills the view and sends follow-up notifications for card drops and FTE. On
 * "menu_option_pve_result_ok", OkeyButtonClicked runs steps in order: city-event reward, level-up,
 * then the FTE arena start or the loss guide. It stops at the first step that takes over and pops
 * the module otherwise. data holds the last shown result and is read by every later step.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideRo;
using PureMVC.Interfaces;

public class PvEResultMediator : ModuleMediator
{
    private PVEInfoVO data;
    public new const string NAME = "PvEResultMediator";
    /// <summary>
    /// Set only for a raid won by "self", and cleared once the rating prompt is requested, so each
    /// result triggers it at most once.
    /// </summary>
    private bool bShowAppIRater = false;
    int nLostCount;

    public PvEResultMediator(PvEResult view)
        : base(PvEResultMediator.NAME, view)
    {
    }
    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> interests = base.ListNotificationInterests();
        interests.Add("showPvEResult");
        interests.Add("menu_option_pve_result_ok");
        return interests;
    }

    public override string GetModuleName()
    {
        return "MODULE_PVE_RESULT";
    }
    public override void OnModuleSwitchedIn()
    {
        MainContainer.SetBackground("Bg/bg_deck");
        // Requests a rating prompt that showPvEResult held back because a card drop was shown
        // first.
        ShowAppIRater();

		///切到前景
		innerView.OnBecomeForeground();
    }
    public override void OnModuleSwitchedOut()
    {
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "showPvEResult":
                data = notification.Body as PVEInfoVO;
                Push(false, true);
                innerView.SetContent(data);
                // Only a raid won by "self" qualifies for the rating prompt.
                bShowAppIRater = (data.battle.boss.type == "raid") && (data.battle.winner == "self");

                if (data.battle.winner != "self")
                {
                    SendNotification("fte_command_msg", "fte_command_boss_lose");
                }

                // A card drop opens the new-card module and leaves the rating prompt to
                // OnModuleSwitchedIn; otherwise the prompt is requested at once.
                if (data.rewards != null && data.rewards.drop != null && data.rewards.drop.cardList != null && data.rewards.drop.cardList.Length > 0)
                {
                    SendNotification("module_get_new_card", data.rewards.drop.cardList);
                }
                else
                {
                    ShowAppIRater();
                }
                //FTE command to tell fte mediator user finish a battle successfully
                SendNotification("fte_command_msg", "fte_command_battle_result");
                break;

		  case "menu_option_pve_result_ok":
                OkeyButtonClicked();
                break;
        }
    }

    void ShowAppIRater()
    {
        if (bShowAppIRater)
        {
            bShowAppIRater = false;
            SendNotification("module_app_irater");
        }
    }

    void OnCityEventRewardClosed()
    {
        // extraCityEvent is cleared before OkeyButtonClicked runs again, so the city reward is not
        // shown a second time and the flow moves to the next step.
        data.rewards.extraCityEvent = null;
        OkeyButtonClicked();
    }

    private void OkeyButtonClicked()
    {
        // Each early return leaves the module on the stack while another screen or process runs;
        // the city reward comes back through OnCityEventRewardClosed.
        if (data.rewards != null && data.rewards.extraCityEvent != null && data.rewards.extraCityEvent.rewards != null)
        {
            MainContainer.ShowCityEventScoreReward(data.rewards.extraCityEvent.rewards, data.rewards.extraCityEvent.score, data.rewards.extraCityEvent.id, ((PvEResult)(ViewComponent)).gameObject.transform, OnCityEventRewardClosed);            
            return;
        }
        else if((Facade.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy).LevelUpEventProcess())
		{
			return;
		}
		


		if(data.rewards != null && data.rewards.drop != null)
		{
			// Before FTE stage 4 is complete, a drop of item "3" with a count above 0 starts the
			// arena tutorial and clears the stack and QuestingMediator.unCompletedArea before the
			// final Pop.
			bool stage4_done = FTEProxy.IsStageComplete(4);
			if (!stage4_done && data.rewards.drop.itemList != null)
			{
				//通关入门后可选开始一次商场
				if (data.rewards.drop.itemList.ContainsKey(3.ToString()))
				{
					if (data.rewards.drop.itemList[3.ToString()] > 0)
					{
						SendNotification("fte_command_msg", "fte_command_begin_arena");
						ClearStack();  //清除整个堆栈
						QuestingMediator.unCompletedArea.Clear();
					}
				}
			}
		}
		else if(_showGuideOnLost())
		{
			return;
		}

		
		Pop(true);
    }    
    
    private bool _showGuideOnLost()
    {    
        // Shown once FTE stage 0 is complete and the battle was not won by "self".
        if(FTEProxy.IsStageComplete(0) && data.battle.winner != "self")   //第一场 且 第一次输了
        {           
            // Yes pops with false, hides the side bar and opens card enhancement; no pops with
            // true, like the normal exit.
            ConfirmationVO confirm = new ConfirmationVO(DataStr.getString("common.tip.enhance"),
				string.Empty,
                3,  
                delegate(bool yes)
				{
					if (yes)
					{
						Pop(false);
						MainContainer.HideSideBar(true, null);
						SendNotification("sideBarClick", "module_card_enhance");
					}
					else
					{
						Pop(true);
					}
				},
				false
			); 
			ApplicationFacade.Instance.SendNotification("showConfirmation", confirm);             
			return true;
        }
        return false;
    }    
    
    public PvEResult innerView
    {
        // Null if the view component is not a PvEResult.
        get { return ViewComponent as PvEResult; }
    }
}
