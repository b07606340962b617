/*
 * Runs the newer sell screen, which the evolve home opens when useOldSellCard is false. It handles
 * the same deck, sell and reply notifications as EvolveSellMediator, with three differences: it
 * can fill the picker from another source, it deletes sold cards from the view after a sale, and
 * it enables or disables the sell button itself as storage fills and empties.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Interfaces;
using ValnoVia.Core;

public class SellCardMediator : GameModuleMediator
{
    public const string NAME = "evolve_sell_card_mediator";

    public SellCardMediator(object view) : base(NAME, view)
    {
        sellView.actionHandler = this;       

    }

    /// <summary>
    /// Read by EvolveHomeMediator to route the sell entry; setting it true sends players to
    /// module_evolve_sell instead.
    /// </summary>
    public static bool useOldSellCard = false;

    public override string GetModuleName()
    {
        return "module_evolve_sell_card";
    }

    public SellCardView sellView
    {
        get { return ViewComponent as SellCardView; }
    }
	
    public DeckProxy deckProxy
    {
        get
        {
            return Facade.RetrieveProxy("DeckProxy") as DeckProxy;
        }
    }

	public EvolveProxy evolveProxy
    {
        get
        {
            return Facade.RetrieveProxy("EvolveProxy") as EvolveProxy;
        }
    }

    override public IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add("evolve_sell_get_deck_ok");
        list.Add("module_evolve_ac_sell");
		list.Add("evolve_sell_reply");
        return list;
    }

    override public void HandleNotification(INotification notification)
    {
		base.HandleNotification(notification);

		object data = notification.Body;
        
        switch (notification.Name)
        {
        case "evolve_sell_get_deck_ok":
            sellView.ResetData();
            Push(false, true);
            GetCardsVO vo = data as GetCardsVO;
            if (vo.playerInfo != null)
            {               
                sellView.setData(vo.playerInfo);
            }
			
            // With card locking enabled, the picker is filled from getCardAll instead of
            // GetCardInList.
            if (CardBrowserMediator.canToogleLockCard) 
            {
                sellView.setCardList (deckProxy.getCardAll ());
            }
            else
            {
                sellView.setCardList(deckProxy.GetCardInList());
            }
            break;
        case "module_evolve_ac_sell":
            // Sends the gids of every card in the storage slots as one sell request.
            evolveProxy.SellCard(sellView.storage.GetDeckItemGidList());
            break;
        case "evolve_sell_reply":
            BaseVO returnVO = notification.Body as BaseVO;
            if (returnVO.success)
            {
                string confirmationString = DataStr.getString("upgrade.Sell.succeed");
                ConfirmationVO confirmation = new ConfirmationVO(confirmationString, "Success", 1, (bool yes) =>
                {
                    SoundHelper.PlaySFX("UI/SellCard");
                    // These steps run in the confirmation callback after a successful reply; a
                    // failed reply leaves storage and the list untouched.
                    sellView.DeleteSelledCards();
                    sellView.ResetData();
                    sellView.setData(inforProxy.data);
                }, false);
                ApplicationFacade.Instance.SendNotification("showConfirmation", confirmation);
                
            }
            break;
        }
    }


    protected void getDeck()
    {
        deckProxy.GetDeck("evolve_sell_get_deck_ok", string.Empty, string.Empty);
    }

    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();
        MainContainer.SetBackground("bg/bg_deck");

        UpdateSidebar();
    }

    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();
    }

    override public void handleAction(string action, object data, object sender)
    {
        switch (action)
        {
            case "action_update_sell_storage":
                UpdateSidebar();
                break;
        }
    }

    public void UpdateSidebar()
    {
        // Empty storage swaps in the disabled sprite, turns off the collider so the button can't
        // be clicked, and shows '-' as the cost; otherwise the cost label is not touched here.
        if (sellView.storage.GetFilledSlotNum() == 0)
        {
			sellView.button_sell.target.spriteName = sellView.button_sell.disabledSprite;
			sellView.button_sell.GetComponent<Collider>().enabled = false;
			sellView.lb_cost.text = "-";
        }
        else
        {
			sellView.button_sell.target.spriteName = sellView.button_sell.normalSprite;
			sellView.button_sell.GetComponent<Collider>().enabled = true;
        }
        // The sidebar sell entry is sent as gray in both branches, unlike in EvolveSellMediator.
        SendNotification("set_side_bar_gray", new SideButtonGrayVO("sell", true));
    }
}
