/*
 * Mediator for the gallery module. ShowGallary clears the view and fills it again from
 * GalleryCardsVO, and a refresh asks GalleryProxy for the gallery cards. Card-browser
 * notifications are handled only while the module is active; they mark the card read in the proxy
 * and the view and report the click. Player info updates and returns to home refresh the proxy's
 * new-card flags, and leaving the module restores the card browser, picker and cursor settings.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;

public class GalleryMediator : ModuleMediator
{
	public new GalleryView innerView
	{
		get
		{
			return base.ViewComponent as GalleryView;
		}
	}

	public new const string NAME = "GallaryMediator";

	private bool bShowAppIRater;

	public GalleryMediator(GalleryView view) : base("GallaryMediator", view)
	{
	}

	public override string GetModuleName()
	{
		return "module_gallery";
	}

	public override bool NeedRefreshWhenGoBack(string fromModule)
	{
		// A null value means there was no previous module. Returning from gacha or card
		// enhancement also triggers a refresh, while any other module keeps the current data.
		return fromModule == null || fromModule == "module_gacha" || fromModule == "module_card_enhance";
	}

	public override void OnRegister()
	{
		base.OnRegister();
	}

	public override void OnModuleSwitchedIn()
	{
		if (this.bShowAppIRater)
		{
			this.bShowAppIRater = false;
			base.SendNotification("module_app_irater", null, null);
		}
		base.OnModuleSwitchedIn();
		MainContainer.SetBackground("Bg/bg_deck");
		base.RegisterJumpBIEvent("module_gacha");
		base.RegisterJumpBIEvent("module_card_enhance");
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("ShowGallary");
		list.Add("showCardBrowserfromGallery");
		list.Add("showCardBrowserfromGalleryMax");
		list.Add("userInfoUpdate");
		return list;
	}

	public override void DoRefreshData()
	{
		this.GetProxy().GetGalleryCards();
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		string name = notification.Name;
		switch (name)
		{
		case "ShowGallary":
		{
			this.innerView.Clear();
			base.Push(false, true);
			GalleryCardsVO body = notification.Body as GalleryCardsVO;
			this.innerView.SetContent(body);
			break;
		}
		case "moduleStackShow":
			// New-card flags are synced again from player info only when the module stack shows
			// home.
			if ((notification.Body as string) == "module_home")
			{
				PlayerInfoProxy playerInfoProxy = base.Facade.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
				this.GetProxy().SetHasNewCards(playerInfoProxy.data.isNew == 1);
				this.GetProxy().RefreshReadCards();
			}
			break;
		case "userInfoUpdate":
		{
			PlayerInfo playerInfo = notification.Body as PlayerInfo;
			this.GetProxy().SetHasNewCards(playerInfo.isNew == 1);
			this.GetProxy().RefreshChromeNew();
			break;
		}
		case "showCardBrowserfromGallery":
		case "showCardBrowserfromGalleryMax":
			if (this.isActive)
			{
				DeckItemVO deckItemVO = notification.Body as DeckItemVO;
				// Read before isNew is cleared below, so the proxy read and the click event both
				// see the first value.
				bool isNewCard = deckItemVO.isNew == 1;
				if (isNewCard)
				{
					this.GetProxy().ReadCard(deckItemVO.baseId);
				}
				// Cleared locally whether or not the card was new.
				deckItemVO.isNew = 0;
				this.innerView.SetCardRead(deckItemVO.baseId);
				this.GetProxy().ClickCard(new ClickCardBIEvent(deckItemVO.baseId, true, isNewCard, deckItemVO.collected == 0));
			}
			break;
		}
	}

	private GalleryProxy GetProxy()
	{
		return base.Facade.RetrieveProxy("GallaryProxy") as GalleryProxy;
	}

	public override void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut();
		// Restores the exit defaults: the card browser is allowed, vertical dragging is enabled
		// and the cursor depth is 0.
		CardBrowser.bCouldNotBeShown = false;
		this.innerView.picker.canDragY = true;
		KbUICursor.SCursorZ = 0f;
	}
}
