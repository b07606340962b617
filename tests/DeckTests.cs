/*
 * Drives the deck screens through the running game, addressing UI objects by path with "#n"
 * positions, then tests DeckProxy and SortingCard directly. The same tool bar slot does different
 * things by screen. From home, 3 opens the deck manager and 2 then opens the editor. In the
 * editor, 1 returns to the manager and 3 opens the sort options. On the manager, 4 saves, which
 * sends CardService.setDeck unless a squad rule refuses. The direct tests overwrite DeckProxy's
 * static slots and squad index, and restore copies of them in finally.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Cards and decks from the tool bar's Deck button: the deck manager, the deck editor (a card swiped from the
	// card page into the squad), saving, the squad rules, sorting, the card browser (lock, detail), gallery, collection.
	public class DeckTests
	{
		const string ToolBar = "MainScene/toolBarPanel/train/template(Clone)#";
		const string Page = "MainScene/newDeckEditPanelView/cardPage";
		const string Squad = "MainScene/deckManagerPanel/deckTable/columnPrefab(Clone)#1/deckItemPrefab(Clone)#";

		// The deck editor's card page item that shows the card gid.
		static string PageItem(int gid)
		{
			// n counts only active children named pageItemPrefab(Clone), and the returned path
			// uses that count as its "#n" position; null means no shown item holds the gid.
			int n = 0;
			foreach (Transform t in Player.Find(Page).transform)
			{
				if (t.name != "pageItemPrefab(Clone)" || !t.gameObject.activeSelf)
					continue;
				n++;
				if (t.GetComponent<UICardPageItem>().GetInnerData().gid == gid)
					return Page + "/pageItemPrefab(Clone)#" + n;
			}
			return null;
		}

		// Deck, Edit party, then each card swiped from the card page into the squad.
		static void EditSquad(params int[] gids)
		{
			Player.Click(ToolBar + "3");
			Player.Click(ToolBar + "2");
			foreach (int gid in gids)
				Player.Drag(PageItem(gid), -200f, 0f);
		}

		[Fact]
		public void ACardPutIntoTheSquadIsSavedWithSetDeck()
		{
			Game.Start();
			Game.Home();
			try
			{
				Player.Click(ToolBar + "3");
				Assert.Equal(DataStr.getString("card.name.1001"), Game.Label(Squad + "1/cardPrefab(Clone)/lb_name"));
				Assert.Equal(DataStr.getString("card.name.1002"), Game.Label(Squad + "2/cardPrefab(Clone)/lb_name"));
				// The third squad slot starts empty, so the swiped card lands there.
				Assert.Null(Player.Find(Squad + "3/cardPrefab(Clone)"));
				Player.Click(ToolBar + "2");
				foreach (int gid in new[] { 3, 4, 5, 6, 10 })
					Assert.NotNull(PageItem(gid));

				Player.Drag(PageItem(3), -200f, 0f);
				Player.Click(ToolBar + "1");
				Assert.Equal(DataStr.getString("card.name.1003"), Game.Label(Squad + "3/cardPrefab(Clone)/lb_name"));
				Player.Click(ToolBar + "4");
				// The deck is sent as all 12 slots in order, with -1 for each empty one: gid 3
				// follows 1 and 2.
				Assert.Contains(" deck=1,2,3,-1,-1,-1,-1,-1,-1,-1,-1,-1 ", Game.Sent("CardService.setDeck"));
			}
			finally
			{
				Game.Home();
			}
		}

		// A card dragged out of the squad leaves it; its dragged copy goes with the drag, and the squad is saved without it.
		[Fact]
		public void ACardDraggedOutOfTheSquadLeavesItAndNothingStaysBehind()
		{
			const string Slot = "MainScene/newDeckEditPanelView/editor/storage/slotRoot/template(Clone)#";
			Game.Start();
			Game.Home();
			try
			{
				EditSquad();
				Assert.Equal(DataStr.getString("card.name.1002"), Game.Label(Slot + "2/cardPrefab(Clone)/lb_name"));
				// A drag of +200 goes the opposite way to the swipe that adds a card, and moves
				// slot 2's card out.
				Assert.True(Player.Drag(Slot + "2", 200f, 0f));

				Assert.Null(Player.Find(Slot + "2/cardPrefab(Clone)"));
				Assert.Equal(DataStr.getString("card.name.1001"), Game.Label(Slot + "1/cardPrefab(Clone)/lb_name"));
				// A leftover dragged copy would be named template(Clone)(Clone) or sit under the
				// cursor root; neither may remain.
				Assert.Null(Player.Find("template(Clone)(Clone)"));
				Assert.Equal(0, Player.Find("MainScene/uiCursor/m_cursorRoot").transform.childCount);
				Player.Click(ToolBar + "1");
				Player.Click(ToolBar + "4");
				// Only gid 1 is left, so every other slot is -1.
				Assert.Contains(" deck=1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1 ", Game.Sent("CardService.setDeck"));
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void ACopyOfASquadCardOrASquadPastTheLeadershipIsRefusedWithTheTip()
		{
			Game.Start();
			Game.Home();
			// Sent messages are cleared first, so the Assert.Null on setDeck shows this test sent
			// none.
			Game.ClearSent();
			try
			{
				// Gid 10 is refused as a copy of a squad card and stays on the page.
				EditSquad(10);
				Assert.Equal(DataStr.getString("deck.editTip.duplicated"), Game.Label("MainScene/confirmDialogPanel/descLabel"));
				Player.Click("MainScene/confirmDialogPanel/okButton");
				Assert.NotNull(PageItem(10));

				// Adding gid 6 is accepted here, but the save on 4 is refused with the exceed tip
				// and no setDeck is sent.
				Player.Drag(PageItem(6), -200f, 0f);
				Player.Click(ToolBar + "1");
				Player.Click(ToolBar + "4");
				Assert.Equal(DataStr.getString("deck.saveTip.exceed"), Game.Label("MainScene/confirmDialogPanel/descLabel"));
				Assert.Null(Game.Sent("CardService.setDeck"));
				Player.Click("MainScene/confirmDialogPanel/okButton");
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void TheCardPageSortsAndABrowsedCardLocksAndShowsItsDetail()
		{
			Game.Start();
			Game.Home();
			try
			{
				EditSquad();
				Player.Click(ToolBar + "3");
				Player.Click(Page + "/sortSelectorPrefab(Clone)/grid/optionPrefab(Clone)#8");
				Assert.Equal(DataStr.getString("card.name.1004"), Game.Label(Page + "/pageItemPrefab(Clone)#1/card/lb_name"));
				Assert.Equal(DataStr.getString("card.name.1006"), Game.Label(Page + "/pageItemPrefab(Clone)#5/card/lb_name"));

				Player.Click(PageItem(3));
				Assert.Equal(DataStr.getString("card.name.1003"), Game.Label("MainScene/cardBrowserPanel/nameLabel"));
				// The lock sprite is absent until the lock button sends the toggle for gid 3.
				Assert.Null(Player.Find("MainScene/cardBrowserPanel/lockSprite"));
				Player.Click("MainScene/cardBrowserPanel/lockButton");
				Assert.Contains(" gid=3 ", Game.Sent("CardService.toogleCardLockState"));
				Assert.NotNull(Player.Find("MainScene/cardBrowserPanel/lockSprite"));

				// Stone Archer's plain border, where Iron Colossus has the gold one.
				Player.Click("MainScene/cardBrowserPanel/detailButton");
				Assert.Contains(" id=1003 ", Game.Sent("CardService.getCardDetail"));
				Assert.Equal("BigCardBorder", Player.Find("MainScene/cardDetailPanel/border").GetComponent<UISprite>().spriteName);
			}
			finally
			{
				Game.Home();
			}
		}

		// The upgrade menu's gallery and collection buttons send these side bar clicks.
		[Fact]
		public void GalleryAndCollectionShowTheirCardsAndPickingTheCopiesOffersTheClaim()
		{
			Game.Start();
			Game.Home();
			try
			{
				ApplicationFacade.Instance.SendNotification(ApplicationFacade.SIDE_BAR_CLICK, ApplicationFacade.MODULE_GALLERY);
				Player.Settle();
				GallaryCardPage gallery = (GallaryCardPage)((GalleryMediator)ApplicationFacade.Instance.RetrieveMediator("GallaryMediator")).innerView.picker;
				Assert.Equal(7, gallery.GetCardCount());
				Assert.Equal(6, gallery.GetUnlockCardCount());

				ApplicationFacade.Instance.SendNotification(ApplicationFacade.SIDE_BAR_CLICK, ApplicationFacade.MODULE_COLLECTION);
				Player.Settle();
				const string Collection = "MainScene/CollectionPanelViewObj/";
				Assert.Equal("Fire and Stone", Game.Label(Collection + "nameLabel"));
				Assert.Equal(DataStr.getString("card.name.1007"), Game.Label(Collection + "rewardCard/lb_name"));
				// The claim button appears only after both targets are picked; after the first it
				// is still absent.
				Assert.Null(Player.Find(Collection + "claimButton"));
				Player.Click(Collection + "targetRoot/targetPrefab(Clone)#1");
				Assert.Null(Player.Find(Collection + "claimButton"));
				Player.Click(Collection + "targetRoot/targetPrefab(Clone)#2");
				Assert.NotNull(Player.Find(Collection + "claimButton"));
			}
			finally
			{
				Game.Home();
			}
		}

		static DeckItemVO Card(int gid, int id, int cost)
		{
			return new DeckItemVO { gid = gid, id = id, baseId = id, cost = cost };
		}

		[Fact]
		public void SquadRulesDuplicateCostAndFull()
		{
			List<DeckItemVO> slots = new List<DeckItemVO>(DeckProxy.cardSlots);
			int maxSquad = DeckProxy.maxSquadIndex;
			try
			{
				DeckProxy proxy = new DeckProxy();
				DeckProxy.maxSquadIndex = 0;
				DeckProxy.cardSlots.Clear();
				// nTeamSize nulls make every slot index assignable; a null slot counts as empty.
				DeckProxy.cardSlots.AddRange(new DeckItemVO[DeckProxy.nTeamSize]);
				DeckProxy.cardSlots[0] = Card(1, 1001, 4);
				DeckProxy.cardSlots[1] = Card(2, 1002, 4);

				Assert.True(proxy.IsDuplicated(1001));
				Assert.False(proxy.IsDuplicated(1003));
				// 4 + 4 = 8; two cards do not fill the squad.
				Assert.Equal(8, proxy.CaculateTotalCost());
				Assert.False(proxy.IsFull());

				// A full squad costs 10 less.
				DeckProxy.cardSlots[2] = Card(3, 1003, 6);
				DeckProxy.cardSlots[3] = Card(6, 1006, 9);
				// 4 + 4 + 6 + 9 = 23, less 10 for the full squad, gives 13.
				Assert.Equal(13, proxy.CaculateTotalCost());
				Assert.True(proxy.IsFull());
				Assert.Equal(1, proxy.GetFullTeamNum());
			}
			finally
			{
				DeckProxy.cardSlots.Clear();
				DeckProxy.cardSlots.AddRange(slots);
				DeckProxy.maxSquadIndex = maxSquad;
			}
		}

		// The card page's sort options: a key, each way; cards alike on the key keep their gid order.
		[Theory]
		[InlineData("timestamp", true, new[] { 4, 2, 3, 1 })]
		[InlineData("clan", true, new[] { 2, 4, 1, 3 })]
		[InlineData("HP", true, new[] { 2, 3, 1, 4 })]
		[InlineData("ATK", true, new[] { 3, 1, 2, 4 })]
		[InlineData("cost", true, new[] { 3, 1, 4, 2 })]
		[InlineData("star", true, new[] { 2, 1, 3, 4 })]
		[InlineData("HP", false, new[] { 4, 1, 3, 2 })]
		[InlineData("ATK", false, new[] { 4, 2, 1, 3 })]
		[InlineData("cost", false, new[] { 2, 1, 4, 3 })]
		[InlineData("star", false, new[] { 4, 1, 3, 2 })]
		public void SortOrdersTheCardsByTheChosenKey(string key, bool desc, int[] gids)
		{
			// Worked case: by cost descending, gid 3 (6) comes first, gids 1 and 4 tie at 4 and
			// keep gid order, then gid 2 (2), giving 3, 1, 4, 2. With desc false the same key runs
			// lowest first: 2, 1, 4, 3.
			List<UICardPageItemVO> cards = new List<UICardPageItemVO> {
				new UICardPageItemVO(new DeckItemVO { gid = 1, timestamp = 10, clan = 1, HP = 500, ATK = 300, cost = 4, star = 2 }),
				new UICardPageItemVO(new DeckItemVO { gid = 2, timestamp = 30, clan = 2, HP = 700, ATK = 200, cost = 2, star = 3 }),
				new UICardPageItemVO(new DeckItemVO { gid = 3, timestamp = 20, clan = 1, HP = 600, ATK = 400, cost = 6, star = 2 }),
				new UICardPageItemVO(new DeckItemVO { gid = 4, timestamp = 40, clan = 2, HP = 400, ATK = 100, cost = 4, star = 1 }) };

			// Sorts the list in place; the assert reads the same list afterwards.
			SortingCard.TwiceSort2(cards, key, desc);

			Assert.Equal(gids, cards.ConvertAll(c => c.data.gid).ToArray());
		}
	}
}
