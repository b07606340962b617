/*
 * Mediates the deck manager screen. On switch-in it sets the background, raises the sidebar, frees
 * card images and redraws the team buffs. It reacts to deck loading, the editor closing, party
 * menu options, deck profile load, save, add and buy, and saving the deck. Saving has two steps:
 * SAVE_DECK checks the deck's total cost against the player's maxBP before the view serializes and
 * saves the deck. Then "saveDeckOk" brings the result, with its Type naming the module to open
 * next, or empty to pop back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PureMVC.Interfaces;
using PureMVC.Observer;

public class DeckManagerPanelMediator : ModuleMediator
{
	public const string NAME = "DeckManagerPanelMediator"; 
	

	public DeckManagerPanelMediator(DeckManagerPanelView view)
		: base(NAME, view)
	{
	}
    
	public override void OnRegister()
	{
		base.OnRegister();
	}

    public override string GetModuleName()
    {
        return ModuleName.DECK_MANAGER;
    }


    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();
		MainContainer.SetBackground("Bg/bg_deck");
		MainContainer.MoveUpSideBar("deck_manager");
		// CARD_640 is released on entry and DEFAULT on exit.
		AssetPool.Instance.Release(AssetPoolId.CARD_640);

		panelView.ResetTeamBuff();
    }

    public override void OnModuleSwitchedOut()
    {
		AssetPool.Instance.Release(AssetPoolId.DEFAULT);
    }
	
    public override IList<string> ListNotificationInterests()
	{
		IList<string> interests = base.ListNotificationInterests();

		interests.Add(NotificationName.GETDECK_OK);
		interests.Add(NotificationName.SAVE_DECK);
		interests.Add(NotificationName.SIDE_BAR_HIDDEN);
		// Sent by DeckEditPanelMediator when the editor closes.
		interests.Add("deckEdirOver");
		interests.Add("saveDeckOk");
        interests.Add(NotificationName.MENU_OPTION_SELECT_PARTY);
        interests.Add(NotificationName.MENU_OPTION_EDIT_PARTY);
		interests.Add("command_load_deck_profile");
		interests.Add ("command_save_deck_profile");
		interests.Add ("command_add_deck_profile");
		interests.Add (NotificationName.COMMAND_BUY_DECK_PROFILE);
		interests.Add (NotificationName.COMMAND_BUY_DECK_PROFILE_OK);

		return interests;
	}

	public override void HandleNotification(INotification notification)
	{
        base.HandleNotification(notification);
        
		string notificationName = notification.Name;
		switch(notificationName)
		{
		
            case NotificationName.GETDECK_OK:
                // The module is pushed before the view is filled from the loaded deck.
                Push(false, true);
				panelView.SetContent();
                SendNotification(NotificationName.FTE_COMMAND_MSG, "fte_command_deck");
                break;

            case "deckEdirOver":
                panelView.SetContent();
                // SetContent rebuilds the buff list first, so OnEditBack can compare it with the
                // list saved when editing started and animate buffs that changed.
                panelView.OnEditBack();
                SendNotification(NotificationName.FTE_COMMAND_MSG, "fte_command_deck");
                break;

            case NotificationName.MENU_OPTION_SELECT_PARTY:
				// The selector opens once the player's level reaches the unlock level for 1; below
				// it, a confirmation names the required level.
				int unLockLvl = PlayerInfoProxy.GetUnlockLevel(1);
                if (unLockLvl <= PlayerInfoProxy.Instance().data.level)
                {
                    panelView.ShowSelector();
                }
                else
                {
					string title = DataStr.getString("common.unlock.info", unLockLvl);
					ConfirmationVO cVO  = new ConfirmationVO(title);

					SendNotification("showConfirmation", cVO);
                }
                
                break;
			case "menu_option_save_party":
				panelView.ShowSelector();
				break;
			case NotificationName.COMMAND_BUY_DECK_PROFILE_OK:
				panelView.ShowSelector();
				break;
			case "command_load_deck_profile":
				// Body must be an int profile index; the proxy switches to that profile and the
				// view redraws from it.
				int idxLoad = (int)notification.Body;
				deckProxy.UseProfile(idxLoad);
				panelView.SetContent();
				break;
			case "command_save_deck_profile":
				int idxSave = (int)notification.Body;
				// Writes the current deck into profile idxSave; nothing on screen changes.
				deckProxy.UpdateProfile(idxSave);
				break;
			case "command_add_deck_profile":
				panelView.showAddPromote();
				break;
			case NotificationName.COMMAND_BUY_DECK_PROFILE:
				// buy a new deck slot here
				deckProxy.BuyDeckProfile();
				break;
            case NotificationName.SAVE_DECK:
                {
                    HDebug.Log("to save the deck");

					// Body is the module to show after saving, passed on to OnSave; empty means
					// pop back when the save succeeds.
					string showModule = (string)notification.Body;

					if (bCanSave())
					{
						panelView.OnSave(showModule);
					}
					else
					{
						string text = DataStr.getString("deck.saveTip.exceed");
						// The callback does nothing; the dialog only informs the player.
						ConfirmationVO cfvo = new ConfirmationVO(text, "Failed", ConfirmationVO.BUTTON_OK, delegate(bool ok)
						{
							return;
					});
						ApplicationFacade.Instance.SendNotification("showConfirmation", cfvo);
					}
					break;
				}
            case NotificationName.MENU_OPTION_EDIT_PARTY:
                panelView.OnEdit(0);
                break;

            case "saveDeckOk":
				BaseVO vo = notification.Body as BaseVO;
                // The notification Type carries the module to open after a successful save.
                string nextModule = notification.Type;

				if (vo.success)
				{
                    // In the tutorial screen the HOME side button is clicked as well, before
                    // popping or moving on.
                    if (FTEMediator.bIsInFTEScreen == true)
                    {
                        SendNotification(NotificationName.CLICK_SIDE_BAR, ModuleName.HOME);
                    }

                    if (string.IsNullOrEmpty(nextModule))
                    {
					    Pop(true);
                    }
                    else
                    {
                        SendNotification(nextModule);
                    }
				}
				else
				{
					
					// Shows text such as "error:timeout!" built from the server message.
					ConfirmationVO cfvo = new ConfirmationVO("error:"+vo.message+'!', "Failed", 
						ConfirmationVO.BUTTON_OK, delegate(bool ok){return ;});
					ApplicationFacade.Instance.SendNotification("showConfirmation", cfvo);
				}
				break;
		}
	}

	bool bCanSave()
	{
		DeckProxy dProxy = Facade.RetrieveProxy(DeckProxy.NAME) as DeckProxy;
		int battlePoint = dProxy.CaculateTotalCost();
		
		PlayerInfo info = PlayerInfoProxy.Instance().data;
		
		// Equal cost is allowed; e.g. cost 52 with maxBP 50 returns false, and 50 with 50 returns
		// true.
		return battlePoint <= info.maxBP;
	}

    public DeckProxy deckProxy
    {
      // Fetched from the facade on each access.
      get { return Facade.RetrieveProxy(DeckProxy.NAME) as DeckProxy; }
    }

	public DeckManagerPanelView panelView
	{
		get
		{
			return this.ViewComponent as DeckManagerPanelView;
		}
    }
}
