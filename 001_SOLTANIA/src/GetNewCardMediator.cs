/*
 * Mediates the new-card reveal screen. It subscribes to the view's click, chest-open and card-out
 * events and listens for the module_get_new_card notification. The notification body is either an
 * array of card records or a string item id that is looked up in game data. The cards are queued
 * in cardList, the module is pushed and the first card is shown. Each click shows the next queued
 * card, and when none remain the module is popped and two fte_command_msg notifications are sent.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngineInternal;

public class GetNewCardMediator : ModuleMediator
{
    public new const string NAME = "GetNewCardMediator";

    private List<DeckItemVO> cardList;

    public GetNewCardMediator(GetNewCardView view) : base(
            GetNewCardMediator.NAME, view)
    {
        view.onClick += OnClick;
        view.onChestOpen += OnChestOpen;
        view.onCardOut += OnCardOut;
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }
    
    public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NotificationName.module_get_new_card);
		return list;
	}
    
    public override string GetModuleName()
    {
		return PopupName.module_get_new_card;
	}

    public override void OnModuleSwitchedIn()
    {  
        MainContainer.HideSideBar(true);
        MainContainer.SetBackground(string.Empty);
    }

    public override void OnModuleSwitchedOut()
    {
    }

    public override void HandleNotification( INotification notification )
    {
    	base.HandleNotification(notification);
    	
        switch (notification.Name)
        {
            case NotificationName.module_get_new_card:
            	{
                    // A body that is not a card array is parsed as an item id string, and
                    // int.Parse throws if the body is neither. An unknown id leaves cards null, so
                    // the list is empty and nothing is shown.
                    DeckItemVO[] cards = notification.Body as DeckItemVO[];
                    if (cards == null)
                    {
                        string dataId = notification.Body as string;
                        int itemId = int.Parse(dataId);
                        DeckItemVO card = GDSProxy.Instance.gds_GetDeckItemVO(itemId);
                        if (card != null)
                        {
                            cards = new DeckItemVO[1];
                            cards[0] = card;
                        }
                    }

                    cardList = cards != null ? new List<DeckItemVO>(cards) : new List<DeckItemVO>();
                    
                    if (cardList.Count>0)
					{
						Push(false,true);
						getNewCardView.SetContent(cardList[0]);
					}
                }
                break;
        }
    }
    
    /// <summary>
    /// Drops the card just shown and spins out the next one. It returns false when the current card
    /// is the last one, and that card stays in the list.
    /// </summary>
    public bool ShowNextAnimation()
    {
        if (cardList.Count > 1)
        {
            cardList.RemoveAt(0);
            getNewCardView.SetContent(cardList[0]);
            getNewCardView.SpinOutCard();
            this.SendNotification("fte_command_msg", "fte_command_get_new_card");
            
            return true;
        }
        
        return false;
    }

    public GetNewCardView getNewCardView
    {
        get { return this.ViewComponent as GetNewCardView; }
    }

    /// <summary>
    /// Raised through the view's onClick event after the view has hidden the card.
    /// </summary>
    public void OnClick()
    {
        if (!ShowNextAnimation())
        {
            Pop(true);
            
            this.SendNotification("fte_command_msg", "fte_command_show_card_detail");
            this.SendNotification("fte_command_msg", "fte_command_get_card_close");
            // Blocks touches for half a second so the closing tap does not reach the screen
            // underneath.
            MainContainer.DisableTouchForAWhile(0.5f);
        }
    }

    public void OnChestOpen()
    {
        SoundHelper.PlaySFX("SFX/Summon/ChestOpen", 1);
    }
    public void OnCardOut()
    {
        SoundHelper.PlaySFX("SFX/Summon/Reveal", 1);
    }
}
