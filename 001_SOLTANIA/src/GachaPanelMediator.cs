/*
 * Connects the gacha panel to GachaProxy through notifications. getGachaOk stores the list, stamps
 * each entry's end time and renders it, and item clicks go back to GachaProxy as draw requests.
 * doGachaOk updates player info, swaps a completed tier for the next one, routes the cards to a
 * summary or the card browser, and re-renders. Extra and final rewards from a draw are parked on
 * GachaProxy and shown as a toaster and a dialog on the next switch-in, after which the app rater
 * may open if a five-star card was drawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class GachaPanelMediator : ModuleMediator
{
    public new const string NAME = "GachaPanelMediator";

    private GachaListVO data;
    private GachaEventsVO eventData;

    /// <summary>
    /// Set when a draw yields a card with star 5 or more; checkAppIRater consumes it.
    /// </summary>
    private bool bShowAppIRater;

    /// <summary>
    /// Becomes true in checkAppIRater and false while an extra-rewards toaster is pending; when it
    /// is true, OnModuleSwitchedIn runs the rater check itself.
    /// </summary>
    private bool shouldCheckAppRater;

    public GachaPanelMediator(GachaPanelView view):base(NAME, view)
    {
    }

    public GachaPanelView gachaPanelView
    {
        get { return (GachaPanelView)ViewComponent; }
    }

	public override string GetModuleName()
	{
		return "module_gacha";
	}

    public override void OnRegister()
    {
        base.OnRegister();

        // Item clicks start draws here, and extra bonus card clicks stop the next refresh from
        // resetting the scroll position.
        gachaPanelView.listItemClickHandler = OnListItemClick;
        gachaPanelView.extraBonusCardClickCallBack = setScrollResetPositionFalse;
    }

    /// <summary>
    /// Runs after the reward popups close or directly on switch-in; it re-arms the extra rewards
    /// popup and opens the app rater once for each pending five-star draw.
    /// </summary>
    public void checkAppIRater()
    {
        havePopedExtraRewards = false;

        shouldCheckAppRater = true;

        if (bShowAppIRater)
        {
            SendNotification("module_app_irater");
            bShowAppIRater = false;
        }

    }

    private bool moduleOnTop = false;

    public override void OnModuleSwitchedIn()
    {
        moduleOnTop = true;

		MainContainer.SetBackground("Bg/bg_deck");

        // Re-renders with data.resetPosition, which switch-out and several callbacks clear so that
        // returning keeps the scroll position.
        if (data != null)
        {
            gachaPanelView.SetContent(data, data.resetPosition);
        }

        QuestRewardNewVO[] extraRewards = ((GachaProxy) ApplicationFacade.Instance.RetrieveProxy("GachaProxy")).extraRewards;
        QuestRewardNewVO[] finalRewards = ((GachaProxy)ApplicationFacade.Instance.RetrieveProxy("GachaProxy")).finalRewards;

        // Extras are shown once: the proxy field is cleared, and the flag stays set until
        // checkAppIRater runs from the toaster callback. When final rewards are pending, the
        // toaster is masked and its callback opens the final reward dialog before checking the
        // rater.
        if (!havePopedExtraRewards && extraRewards != null)
        {
            havePopedExtraRewards = true;

            shouldCheckAppRater = false;
            ((GachaProxy) ApplicationFacade.Instance.RetrieveProxy("GachaProxy")).extraRewards = null;

            System.Action action = checkAppIRater;
            if (finalRewards != null) {
                action = OnExtraRewardsClosed;
            }

            gachaPanelView.showExtraRewards(extraRewards, action, finalRewards != null);
        }

		if (shouldCheckAppRater)
		{
			checkAppIRater();
		}

        AssetPool.Instance.Release(AssetPoolId.CARD_640);

        if (PlayerInfoProxy.GetPlayerInfo().globalPackChanged)
        {
            SendNotification("set_side_bar_tip", new SideButtonTipVO("inventory", SideButtonTipVO.Type.New)); 
        }


        if (FTEProxy.IsStageComplete(0))
        {
            SendNotification("fte_command_msg", "fte_command_currency_gacha");
        }

        SendNotification("notification_get_interstitial_ads");
    }


    public void OnExtraRewardsClosed() {

        QuestRewardNewVO[] finalRewards = ((GachaProxy)ApplicationFacade.Instance.RetrieveProxy("GachaProxy")).finalRewards;

        if (finalRewards != null) {
            gachaPanelView.ShowFinalRewards(finalRewards);
        }

        checkAppIRater();
    }

    public override void OnModuleSwitchedOut()
    {
        moduleOnTop = false;
        base.OnModuleSwitchedOut();
        if (data != null)
        {
            // Clearing this makes the next switch-in keep the scroll position instead of jumping
            // to the focused entry.
            data.resetPosition = false;
        }

        SendNotification("hideSideToolBarTip");
    }


    public override IList<string> ListNotificationInterests()
    {
        IList<string> notificationInterests = base.ListNotificationInterests();
        notificationInterests.Add("getGachaOk");
        notificationInterests.Add("doGachaOk");
        notificationInterests.Add("fte_ping_hint_object");
        notificationInterests.Add("getCachaEvent");
        notificationInterests.Add("item_list_updated");

        return notificationInterests;
    }
    

    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "getGachaOk":
                // Each entry's count is a remaining duration; adding the current UTC time gives
                // the absolute iEndTime that GachaItemView.OnBeat compares against.
                GachaListVO vo = (GachaListVO) notification.Body;
                data = vo;

                foreach (GachaItemVO item in vo.gacha)
                {
                    item.iEndTime = item.count + PrideRo.Utils.getUnixTime_UTC_NOW();
                }

                Push(false, true);

                if (isActive)
                {
                    if (data != null)
                        gachaPanelView.SetContent(data, false);
                }
                SendNotification("fte_command_msg", "fte_command_gacha_list");
                break;
            case "doGachaOk":
                // A result that arrives while another module is on top clears the module stack and
                // pushes this module before the result is shown.
                if (!isActive)
                {
                    ClearStack();
                    Push(false, true);
                }
                GachaResultVO resultVo = (GachaResultVO) notification.Body;

                data.playerInfo = resultVo.playerInfo;
                
                //extra star 5 cards
                if (resultVo.rewardItems != null)
                {
                    ((GachaProxy) ApplicationFacade.Instance.RetrieveProxy("GachaProxy")).extraRewards = resultVo.rewardItems;
                    ((GachaProxy) ApplicationFacade.Instance.RetrieveProxy("GachaProxy")).finalRewards = resultVo.comprewardItems;
                }                
                
                // When the draw completed a tier, the entry whose gachaId matches the drawn id is
                // replaced by the next tier; only the first match is replaced.
                if (resultVo.nextTier != null)
                {
                    for (int i = 0; i < data.gacha.Length; i++)
                    {
                        if (data.gacha[i].gachaId == resultVo.curGachaId)
                        {
                            data.gacha[i] = resultVo.nextTier;
                            break;
                        }
                    }
                }
                // More than one card opens the summary, and exactly one opens the card browser and
                // the new card module, so cardList must not be empty.
                if (resultVo.drop.cardList.Length > 1)
                {
                    SendNotification("module_gacha_summary", resultVo);
                }else{
                    DeckItemVO card = resultVo.drop.cardList[0];
                    SendNotification("showCardBrowserfromGacha", card);
                    //this must be set after SendNotification("showCardBrowserfromGacha", card);or will be covered.
                    SendNotification("module_get_new_card", resultVo.drop.cardList);
                }

                // A single card with star 5 or more is enough to arm the app rater and send one
                // interstitial trigger.
                for (int k = 0; k < resultVo.drop.cardList.Length; k++)
                {
                    if (resultVo.drop.cardList[k].star >= 5)
                    {
                        bShowAppIRater = true;
                        SendNotification("notification_interstitial_ads_type", INTERSTITIALADS_TRIGGERTYPE.Star5_Summon);
                        break;
                    }
                }

                gachaPanelView.SetContent(data, data.resetPosition);
                break;
            case "fte_ping_hint_object":
                // Hints are ignored while the view component is disabled; otherwise the view's
                // hint target is returned and echoed back.
                if (!gachaPanelView.enabled) return;
                string pingObjName = notification.Body as string;
                GameObject go = gachaPanelView.pingFTEObjext(pingObjName);
                if (go != null)
                {
                    SendNotification("fte_pong_hint_no_change_pos", go);
                }
                break;
            case "getCachaEvent":
                if (gachaPanelView.gachaRecentView != null)
                {
                    GachaEventsVO eventsVo = (GachaEventsVO)notification.Body;
                    gachaPanelView.gachaRecentView.gameObject.SetActive(true);
                    gachaPanelView.gachaRecentView.SetContent(eventsVo);
                }
                break;
            case "item_list_updated":
                // Item count changes redraw the list only while this module is on top, and they
                // always keep the scroll position.
                if (moduleOnTop && data != null)
                {
                    data.resetPosition = false;
                    gachaPanelView.SetContent(data, data.resetPosition);
                }
                break;
        }
    }


    /// <summary>
    /// Going back refreshes the data when the origin is unknown or is the summary or card browser
    /// shown after a draw.
    /// </summary>
    public override bool NeedRefreshWhenGoBack(string fromModule)
    {
        if (fromModule == null)
        {
            return true;
        }

        if (fromModule == "module_gacha_summary" || fromModule == "module_card_browser")
        {
            return true;
        }
        return false;
    }


    public override void DoRefreshData()
    {
        GachaProxy gp = (GachaProxy) Facade.RetrieveProxy("GachaProxy");
        gp.GetGacha("-1");
    }
    
    private void setScrollResetPositionFalse(){
        data.resetPosition = false;
    }

    private void OnListItemClick(GachaItemVO gacha)
    {
        GachaProxy gp = (GachaProxy)Facade.RetrieveProxy("GachaProxy");
        // Box entries and normal entries use separate GachaProxy requests, both keyed by gachaId.
        if (gacha.isBoxGacha)
        {
            gp.DoBoxGacha(gacha.gachaId);
        }
        else
        {
            gp.DoGacha(gacha.gachaId);
        }
    }

    /// <summary>
    /// Prevents the extra rewards toaster from showing again before checkAppIRater resets it.
    /// </summary>
    private bool havePopedExtraRewards = false;
}
