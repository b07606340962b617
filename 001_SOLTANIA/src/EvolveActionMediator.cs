/*
 * Connects the card evolve view to deck and evolve notifications. getDeck loads the deck, and its
 * reply comes back as evolve_evolve_get_deck_ok, which clears the view, pushes the module and
 * fills the view. An evolve request saves the view content and sets isRequesting until
 * evolv_action_reply arrives. The two fte_ping notifications find view objects by name or by
 * picker index and answer with matching pong notifications.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using System.Collections;
using PrideRo;
using UnityEngine;

//  Evolve 可进化卡元素替换界面
public class EvolveActionMediator : GameModuleMediator
{
	public new const string NAME = "evolve_action_mediator";
	
	public EvolveActionMediator( object view ) : base( NAME, view )
	{
	}
	
	public CardEvolveView actionView
	{
		get{ return ViewComponent as CardEvolveView;}
	}
	
	public DeckProxy deckProxy
	{
		get {return Facade.RetrieveProxy("DeckProxy") as DeckProxy;}
	}
	
	public EvolveProxy evolveProxy
	{
		get {return Facade.RetrieveProxy("EvolveProxy") as EvolveProxy;}
	}
	
	public override string GetModuleName()
	{
		return "module_evolve_evolve";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> notificationInterests = base.ListNotificationInterests();
		notificationInterests.Add("module_evolve_ac_evolve");
		notificationInterests.Add("evolve_evolve_get_deck_ok");
		notificationInterests.Add("evolv_action_reply");
		notificationInterests.Add("fte_ping_drag_object");
		notificationInterests.Add("fte_ping_hint_object");

		return notificationInterests;
	}

	public override void HandleNotification(INotification notification)
	{		
		base.HandleNotification(notification);
		
		object data = notification.Body;
		
		switch(notification.Name)
		{
			case "module_evolve_ac_evolve" :
			{
				actionView.SaveContent();
				isRequesting = true;
				break;
			}
			case "evolve_evolve_get_deck_ok" :
			{
				ResetContent();
				Push(false, true);
				actionView.SetContent();
                break;
			}
			case "evolv_action_reply" :
			{
				EvolveResultVO result = data as EvolveResultVO;
				if (result != null && result.success)
				{
					actionView.OnEvolveFinishedReply(result);
				}
				// Cleared on every reply, so a failed or empty reply also ends the request.
				isRequesting = false;
				break;
			}
            case "fte_ping_drag_object":
                {
                    // Returning here skips the rest of HandleNotification while the view is
                    // inactive.
                    if (!actionView.active) return;
                    string oName = notification.Body as string;
                    string fteHintCardPrefix = "fte_hint_card_picker_";
                    // IndexOf == 0 means the name starts with the prefix, and the rest is a comma
                    // list of picker indices. For example, "fte_hint_card_picker_0,2" pings items
                    // 0 and 2, and each gets its own reply. int.Parse throws on a non-numeric
                    // entry, and a null body throws at IndexOf.
                    if(oName.IndexOf(fteHintCardPrefix) == 0)
                    {
                        string cardIndexs = oName.Substring(fteHintCardPrefix.Length);
                        string[] csp = cardIndexs.Split(',');
                        foreach (var i in csp)
                        {
                            int j = int.Parse(i);
                            var pGo = actionView.picker.PintItemFromAll(j);
                            if (pGo)
                            {
                                var card = pGo.GetComponent<UICardPageItem>();
                                if (card != null) card.canDragY = false;
                                SendNotification("fte_pong_hint_object_drag", pGo);
                            }
                        }
                    }
                    break;
                }
            case "fte_ping_hint_object":
                {
                    if (!actionView.active) return;
                    string oName = notification.Body as string;
                    var pGo = actionView.PingObjectByName(oName);
                    if (pGo)
                    {
                        SendNotification("fte_pong_hint_object", pGo);
                    }
                    break;
                }

        }
	}

	/// <summary>
	/// The result list always holds the two source cards first and the new card last.
	/// </summary>
	protected void showNewCard(DeckItemVO co1, DeckItemVO co2, DeckItemVO newvo)
	{
		List<DeckItemVO> vol = new List<DeckItemVO>();
		vol.Add(co1);
		vol.Add(co2);
		vol.Add(newvo);
		SendNotification("module_evolve_result", vol);
	}

	protected void getDeck()
	{
		// The first argument is the notification name sent back once the deck arrives.
		deckProxy.GetDeck( "evolve_evolve_get_deck_ok", string.Empty, string.Empty );
	}
	
	public override void OnModuleSwitchedIn()
	{
		base.OnModuleSwitchedIn();
		
		actionView.UpdateEvolveToolbarState();
		MainContainer.SetBackground("bg/bg_deck");
        SendNotification("fte_command_msg", "fte_command_evolve");
		
	}
	
	public override void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut();
		
		// Sets the static CardBrowser.bCouldNotBeShown flag back to false when the module is left.
		CardBrowser.bCouldNotBeShown = false;
	}
	
	protected void ResetContent()
	{
		// Clear and ResetData run before the view is pushed and refilled with the new deck.
		actionView.Clear();
		actionView.ResetData();
	}
	
	public override void handleAction(string action, object data, object sender)
	{
	}
	
	private DeckProxy GetDeckProxy()
	{
		return Facade.RetrieveProxy("DeckProxy") as DeckProxy;
	}
}
