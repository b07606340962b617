/*
 * The card browser module: opened by "showCardBrowser" and its variants with a DeckItemVO,
 * it shows the card, locks or unlocks an owned card through CardProxy and opens the card detail with
 * the server's detail of the card.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Each of the browser's three view events (close, lock, detail) is routed to a handler below, and
/// that handler also serves the matching notification.
/// </summary>
public class CardBrowserMediator : ModuleMediator
{
	public const string NAME = "CardBrowserMediator";

	/// <summary>
	/// When false, CanLock is false for every card, so the lock button is hidden and OnLock sends
	/// nothing.
	/// </summary>
	public static bool canToogleLockCard = true;

	/// <summary>
	/// The card on screen. Lock replies are matched against its gid, and detail requests use its
	/// id. A matching lock reply updates its lock_state in place.
	/// </summary>
	private DeckItemVO card;
	/// <summary>
	/// True only for showCardBrowserfromGalleryMax. SetContent then shows maxPerfectLevel,
	/// maxPerfectHP and maxPerfectATK instead of the card's current values.
	/// </summary>
	private bool showMax;

	public CardBrowserMediator(CardBrowser view) : base(NAME, view)
	{
		view.closeHandler += OnClose;
		view.lockHandler += OnLock;
		view.detailHandler += OnDetail;
	}

	public CardBrowser cardBrowser
	{
		get { return ViewComponent as CardBrowser; }
	}

	public override string GetModuleName()
	{
		return "module_card_browser";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("showCardBrowser");
		list.Add("showCardBrowserfromGacha");
		list.Add("showCardBrowserfromCombo");
		list.Add("showCardBrowserFromCardReward");
		list.Add("showCardBrowserFromDailyQuest");
		list.Add("showCardBrowserfromGallery");
		list.Add("showCardBrowserfromGalleryMax");
		list.Add("module_card_browser_foil");
		list.Add("module_card_browser_base");
		list.Add("card_browser_back");
		list.Add("module_card_lock");
		list.Add("toogleCardLockOk");
		list.Add("getCardDetailOk");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "showCardBrowser":
			case "showCardBrowserfromGacha":
			case "showCardBrowserfromCombo":
			case "showCardBrowserFromCardReward":
			case "showCardBrowserFromDailyQuest":
			case "showCardBrowserfromGallery":
			case "showCardBrowserfromGalleryMax":
			case "module_card_browser_foil":
			case "module_card_browser_base":
				DeckItemVO vo = notification.Body as DeckItemVO;
				// A null body, or a screen that forbids the browser, leaves the stored card and
				// the module state untouched.
				if (vo == null || CardBrowser.bCouldNotBeShown)
				{
					break;
				}
				card = vo;
				showMax = notification.Name == "showCardBrowserfromGalleryMax";
				// Pushes only when closed, so a show notification that arrives while the browser
				// is open replaces the card in place instead of stacking a second module.
				if (!isActive)
				{
					Push();
				}
				Refresh();
				break;

			case "card_browser_back":
				if (isActive)
				{
					OnClose();
				}
				break;

			case "module_card_lock":
				if (isActive)
				{
					OnLock();
				}
				break;

			case "toogleCardLockOk":
				CardLocklVO lockVO = notification.Body as CardLocklVO;
				// The reply is applied only when it succeeded and names the shown card's gid, so a
				// reply for any other card is dropped. The stored card is updated even while
				// inactive, and the view is redrawn only while it is on screen.
				if (lockVO != null && lockVO.success && lockVO.lockcard != null && card != null && lockVO.lockcard.gid == card.gid)
				{
					card.lock_state = lockVO.lockcard.lock_state;
					if (isActive)
					{
						Refresh();
					}
				}
				break;

			case "getCardDetailOk":
				CardDetailVO detailVO = notification.Body as CardDetailVO;
				if (isActive && detailVO != null && detailVO.success && detailVO.detail != null)
				{
					// The card detail module opens only while the browser is active.
					SendNotification("module_card_detail", detailVO.detail);
				}
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground("Bg/bg_deck");
	}

	void Refresh()
	{
		cardBrowser.SetContent(card, showMax, CanLock());
	}

	bool CanLock()
	{
		// A card with gid 0 or less gets no lock button and cannot be toggled.
		return canToogleLockCard && card != null && card.gid > 0;
	}

	void OnClose()
	{
		// The module shown next sees that it comes back from the browser.
		CardProxy.isCardBrowerRepeating = true;
		// The flag is true only during Pop, so only the module that becomes active in this call
		// sees it set.
		Pop();
		CardProxy.isCardBrowerRepeating = false;
	}

	void OnLock()
	{
		if (CanLock())
		{
			CardProxy proxy = Facade.RetrieveProxy("CardProxy") as CardProxy;
			proxy.ToogleCardLock(card.gid);
		}
	}

	void OnDetail()
	{
		CardProxy proxy = Facade.RetrieveProxy("CardProxy") as CardProxy;
		// Looks the card up by id, not gid; the server's answer is handled in the getCardDetailOk
		// case above.
		proxy.GetCardDetail(card.id);
	}
}
