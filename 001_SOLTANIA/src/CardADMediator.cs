/*
 * A PureMVC mediator that shows newly obtained cards one at a time in a GetNewCardView. A
 * "module_card_ad" notification carries either a DeckItemVO array or a string id, which is looked
 * up through GDSProxy. A non-empty result pushes the module and shows the first card. Each click
 * drops the shown card and spins out the next one. A click on the last card pops the module and
 * sends "fte_command_msg" notifications. The view's chest-open and card-out events only play sound
 * effects.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;

public class CardADMediator : ModuleMediator
{ 
    public const string NAME = "CardADMediator";    
		
    List<DeckItemVO> cardList;

    public CardADMediator(GetNewCardView view) : base(NAME, view)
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
        list.Add("module_card_ad");
	    return list;
	}
    public override string GetModuleName()
    {
        return "module_card_ad";
    }


    public override void OnModuleSwitchedIn()
    {
        MainContainer.HideSideBar(true, null);
        MainContainer.SetBackground(string.Empty);
    }

    public override void OnModuleSwitchedOut()
    {
    }

	public override void HandleNotification(INotification notification)
	{
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "module_card_ad":		
                DeckItemVO[] list = notification.Body as DeckItemVO[];

                if (list == null)
                {
                    string tg = notification.Body as string;
					// When the body is not a DeckItemVO array, it has to be a numeric string id,
					// because int.Parse throws on anything else, including a null body.
					int decordID = int.Parse(tg);

					DeckItemVO item = GDSProxy.Instance.gds_GetDeckItemVO(decordID);
					if (item != null)
					{
						list = new DeckItemVO[1];
						list[0] = item;
					}
                }


                // If the id lookup found nothing, the list becomes empty, so no card is shown and
                // the module is not pushed.
                cardList = new List<DeckItemVO>(list ?? new DeckItemVO[0]);
                if (cardList.Count>0)

                {
                    Push(false, true);
                    getNewCardView.SetContent(cardList[0]);
                }
                
                break;
        }
	}

   

    public bool ShowNextAnimation()
    {
        // The last card is never removed here. With 3 cards, the first two clicks advance the
        // display and the third returns false, which lets OnClick close the module.
        if (cardList.Count>1)
        {
            cardList.RemoveAt(0);
            getNewCardView.SetContent(cardList[0]);
            getNewCardView.SpinOutCard();
            //push a notification
           SendNotification("fte_command_msg", "fte_command_get_new_card");
            return true;
        }
        return false;
    }

    public GetNewCardView getNewCardView
    {
        // This uses an `as` cast to CardADPage, so the property is null when the view component is
        // any other GetNewCardView type.
        get { return ViewComponent as CardADPage; }
    }
    public void OnClick()
    {
        if(!ShowNextAnimation())
        {
            Pop(true);
            SendNotification("fte_command_msg", "fte_command_show_card_detail");
            SendNotification("fte_command_msg", "fte_command_get_card_close");

            MainContainer.DisableTouchForAWhile();
        }
    }

    public void OnChestOpen()
    {
        SoundHelper.PlaySFX("SFX/Summon/ChestOpen");
    }

    public void OnCardOut()
    {
        SoundHelper.PlaySFX("SFX/Summon/Reveal");
    }

}
