/*
 * Links the deck editor panel to PureMVC notifications. It opens the editor for a squad index,
 * answers tutorial ping requests for picker items, and routes the sort, back and switch menu
 * options to the view. When the view raises editEndHandler, the mediator pops itself and sends
 * "deckEdirOver", which DeckManagerPanelMediator uses to refresh the deck screen.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

public class DeckEditPanelMediator : ModuleMediator
{
	public const string NAME = "DeckEditPanelMediator";

	public DeckEditPanelMediator(DeckEditPanelView view)
        : base(NAME, view)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister();

		// Subscribed after base registration, so innerView resolves to the registered view
		// component.
		innerView.editEndHandler += OnEditEnd;
	}

    public override string GetModuleName()
    {
        return ModuleName.DECK_EDITOR;
    }

    public override void OnModuleSwitchedIn()
    {
		// The switch icon is grayed when maxSquadIndex is 0, which in the manager view means only
		// the first four slots are unlocked.
		SendNotification(NotificationName.SET_SIDE_BAR_GRAY, new SideButtonGrayVO("switchIcon", DeckProxy.maxSquadIndex == 0));
		AssetPool.Instance.Release(AssetPoolId.CARD_640);
    }

    public override void OnModuleSwitchedOut()
    {

    }

	public override IList<string> ListNotificationInterests()
	{
		IList<string> interests = base.ListNotificationInterests();
		interests.Add("showDeckEditor");
        interests.Add("fte_ping_drag_object");
        interests.Add(NotificationName.MENU_OPTION_DECK_EDITOR_SORT);
        interests.Add(NotificationName.MENU_OPTION_DECK_EDITOR_BACK);
        interests.Add(NotificationName.MENU_OPTION_DECK_EDITOR_SWITCH);
		return interests;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);

        string notificationName = notification.Name;
        switch (notificationName)
        {
            case "showDeckEditor":
                // Body must be an int squad index. After the push, the editor is filled and GetOut
                // starts the slide-in; when that animation ends the view loads the card list.
                Push(false, true);
				innerView.SetEditor((int)notification.Body);
                innerView.GetOut();

                SendNotification(NotificationName.FTE_COMMAND_MSG, "fte_command_deck_edit");
                break;
            case "fte_ping_drag_object":
                string path = notification.Body as string;
                string fte_hint_card_picker = "fte_hint_card_picker_";

                // Only paths starting with the prefix are handled. For example
                // "fte_hint_card_picker_3,5" gives tail "3,5", so items 3 and 5 are pinged and one
                // pong is sent per index. int.Parse throws on a part that is not a number.
                if (path.IndexOf(fte_hint_card_picker) == 0)
                {
                    string tail = path.Substring(fte_hint_card_picker.Length);

                    string[] idxStrs = tail.Split(',');

                    foreach (string idStr in idxStrs)
                    {
                        int idx = int.Parse(idStr);

                        GameObject itemGo = innerView.picker.PingItem(idx);
                        SendNotification("fte_pong_hint_object_drag", itemGo);
                    }
                }
                
                break;
            case NotificationName.MENU_OPTION_DECK_EDITOR_SORT:
                innerView.picker.sortSelector.Toggle();
                break;
            case NotificationName.MENU_OPTION_DECK_EDITOR_BACK:
                // The sidebar moves down with no callback, then the view plays its closing
                // animation; its end raises editEndHandler, which lands in OnEditEnd.
                MainContainer.MoveDownSidebar(null);
                innerView.OnClickGoBack();
                break;
               
            case NotificationName.MENU_OPTION_DECK_EDITOR_SWITCH:
                  innerView.SwitchSquad();
                break;
		}
	}

	public void OnEditEnd(object sender, SimpleEventArgs args)
	{
		// Pops first, then notifies, so the deck manager redraws after the editor has left.
		Pop(true);
		SendNotification("deckEdirOver");
	}

	public DeckEditPanelView innerView
	{
		get
		{
			// Null if the view component is not a DeckEditPanelView.
			return this.ViewComponent as DeckEditPanelView;
		}
	}
}
