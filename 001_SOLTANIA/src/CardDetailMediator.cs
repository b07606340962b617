/*
 * Shows the card detail screen as a module. When a "module_card_detail" notification arrives, it
 * pushes this module and passes the notification body, cast to DeckItemVO, to the CardDetailView.
 * The view's close event is wired in the constructor and pops the module again, so the mediator
 * and the view stay linked for the mediator's lifetime.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class CardDetailMediator : ModuleMediator
{
    #region  member variable
    public const string NAME = "CardDetailMediator";

    private DeckItemVO card;
    #endregion

    #region  property
    public CardDetailView cardDetailView
    {
        get { return ViewComponent as CardDetailView; }
    }
    #endregion
    //--------------------------------------------------------------------------
    public CardDetailMediator(CardDetailView view)
        : base(NAME, view)
    {
        // Subscribed once here, and CloseClick is the only place in this class that calls Pop.
        view.closeHandler += this.CloseClick;
    }

    #region override method
    public override void OnRegister()
    {
        base.OnRegister();
    }
    
    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add("module_card_detail");

        return list;
    }

    public override string GetModuleName()
    {
        return "module_card_detail";
    }
    
    public override void OnModuleSwitchedIn()
    {
        MainContainer.HideSideBar();
        MainContainer.SetBackground(null);
    }
    public override void OnModuleSwitchedOut()
    {
    }
    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "module_card_detail":
                {
                    Push(false);

                    // A body that isn't a DeckItemVO becomes null here and is passed to SetContent
                    // as is.
                    card = notification.Body as DeckItemVO;
                    cardDetailView.SetContent(card);
                }
                break;
        }
    }
    #endregion

    public void CloseClick()
    {
        Pop(true);
    }
}
