/*
 * Runs the foil screen by passing notifications between the facade and a CardFoilView. When the
 * deck reply arrives, it clears the view, pushes the module and fills the view. When a foil reply
 * arrives, it fills in a missing image on the new card, forwards the result and clears the
 * requesting flag, which the evolve action notification sets. Tutorial ping notifications are
 * answered with pong notifications that carry the matching game objects. Switching the module in
 * sets the background, records that foil was entered and sends a tutorial command.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using PureMVC.Interfaces;
using PureMVC.Patterns;
using PureMVC.Core;


public class CardFoilMediator : GameModuleMediator
{
	public new const string NAME = "CardFoilMediator";

	public CardFoilMediator(CardFoilView view)
		: base(NAME, view)
	{
		
	}

	public CardFoilView actionView
	{
		get { return this.ViewComponent as CardFoilView; }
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
        get { return this.Facade.RetrieveProxy("EvolveProxy") as EvolveProxy; }
    }

	public override string GetModuleName()
	{
		return "module_evolve_foil";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> ret = base.ListNotificationInterests();
		// The deck reply name matches the one passed to GetDeck in getDeck, so this case receives
		// that request's result.
		ret.Add("evolve_foil_get_deck_ok");
		ret.Add("foil_card_reply");
		return ret;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);

		object body = notification.Body;
		switch (notification.Name)
		{
			case "module_evolve_ac_evolve":
				this.actionView.SaveContent();
                // Stays true until a foil reply arrives, whatever that reply's outcome.
                this.isRequesting = true;
				break;
			case "evolve_foil_get_deck_ok":
				// Clearing comes before Push and SetContent, so the view is rebuilt from reset
				// data.
				this.ResetContent();
				this.Push();
				this.actionView.SetContent();
				GetCardsVO vo = body as GetCardsVO;
				if(vo.ReceiveMockingJay)
				{
					this.actionView.ShowMockingJayAD();
				}
				break;
			case "foil_card_reply":
				EvolveResultVO eVO = body as EvolveResultVO;
				// The view is only told about a successful result whose new card is foil, but the
				// status bar and flag are updated for every reply.
				if (eVO != null && eVO.success && eVO.newCard != null && eVO.newCard.IsFoil)
				{
					if (eVO.newCard != null && eVO.newCard.imgID == 0)
					{
						// An image id of 0 is replaced with the one from the GDS record for the
						// same card id, and the card is marked foil.
						eVO.newCard.imgID = GDSProxy.Instance.gds_GetDeckItemVO(eVO.newCard.id).imgID;
						eVO.newCard.foil = true;
					}
					this.actionView.OnEvolveFinishedReply(eVO);
                }
				this.actionView.UpdateStatusBar();
				this.isRequesting = false;
				break;
			case "fte_ping_drag_object":
				// Returning when the view is inactive means no pong is sent, so the tutorial gets
				// no object from this screen.
				if (!this.actionView.active)
				{
					return;
				}

				var tag = (notification.Body as String);
				var mark = "fte_hint_card_picker_";
				// IndexOf equal to 0 means the tag starts with the mark. For example,
				// "fte_hint_card_picker_12,34" yields the ids 12 and 34, and each found item gets
				// one pong.
				if (tag.IndexOf(mark) == 0)
				{
					var idListStr = tag.Substring(mark.Length);
					var idArr = idListStr.Split(new char[] { ',' });

					foreach (var aIdStr in idArr)
					{
						// int.Parse throws on any part that is not an integer, such as a trailing
						// comma leaving an empty string.
						var aId = int.Parse(aIdStr);
						var aggGo = this.actionView.picker.PintItemFromAll(aId);
						if (aggGo)
						{
							var aPageItem = aggGo.GetComponent<UICardPageItem>();
							if (aPageItem != null)
							{
								// Vertical dragging is turned off on the hinted card before the
								// pong, so the tutorial drag stays horizontal.
								aPageItem.canDragY = false;
							}
							this.SendNotification("fte_pong_hint_object_drag", aggGo);
						}
					}
				}
				break;
            case "fte_ping_hint_object":
                if (!this.actionView.active)
                {
                    return;
                }

			    var objectName = notification.Body as string;
				var go = this.actionView.PingObjectByName(objectName);
				if(go)
				{
					this.SendNotification("fte_pong_hint_object", go);
				}
				break;
		}
	}

    protected void showNewCard(DeckItemVO co1, DeckItemVO co2, DeckItemVO newvo)
    {
        System.Collections.Generic.List<DeckItemVO> list = new System.Collections.Generic.List<DeckItemVO>();
        list.Add(co1);
        list.Add(co2);
        list.Add(newvo);
        this.SendNotification("module_foil_result", list);
    }

	protected void getDeck()
	{
		this.deckProxy.GetDeck("evolve_foil_get_deck_ok", "foil", "true");
	}

	public override void OnModuleSwitchedIn()
	{
		base.OnModuleSwitchedIn();

		MainContainer.SetBackground("bg/bg_deck");

        // @Tutorial // @Newbie @FTE
        var playerPrefabProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        playerPrefabProxy.IsFoilEntered = true;
        
        this.SendNotification("fte_command_msg", "fte_command_foil");
    }

	public override void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut();
        CardBrowser.bCouldNotBeShown = false;
	}

	protected void ResetContent()
	{
		this.actionView.Clear();
		this.actionView.ResetData();
	}

    private DeckProxy GetDeckProxy()
    {
		return Facade.RetrieveProxy("DeckProxy") as DeckProxy;
    }
}
