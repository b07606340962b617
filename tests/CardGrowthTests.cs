using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Card growth from the tool bar's Upgrade button: enhance (a base card and its materials), evolve (two copies),
	// foil (and its tutorial), sell, the upgrade animation and the results; the material and sell selection rules.
	public class CardGrowthTests
	{
		const string ToolBar = "MainScene/toolBarPanel/train/template(Clone)#";
		const string Dialog = "MainScene/confirmDialogPanel/";
		const string Enhance = "MainScene/EnhanceViewObj/__CARD_PAGE_PARENT/CardPickerPrefab(Clone)";
		const string Evolve = "MainScene/CardEvolveView/__CARD_PAGE_PARENT/CardPickerPrefab(Clone)";
		const string Foil = "MainScene/CardFoilView/__CARD_PAGE_PARENT/CardPickerPrefab(Clone)";
		const string Sell = "MainScene/sellCardView/cardPagePrefab(Clone)";
		const string UpgradeHome = "MainScene/evolveHomeView/";

		static string Name(int id)
		{
			return DataStr.getString("card.name." + id);
		}

		// The card page item that shows the card gid, or null.
		static string Item(string page, int gid)
		{
			int n = 0;
			foreach (Transform t in Player.Find(page).transform)
			{
				if (t.name != "pageItemPrefab(Clone)" || !t.gameObject.activeSelf)
					continue;
				n++;
				if (t.GetComponent<UICardPageItem>().GetInnerData().gid == gid)
					return page + "/pageItemPrefab(Clone)#" + n;
			}
			return null;
		}

		// The card swiped from its page into the slots beside it.
		static void Swipe(string page, int gid)
		{
			Player.Drag(Item(page, gid), -200f, 0f);
		}

		// A swipe the view refuses with a tip, which the player closes.
		static void Refused(string page, int gid, string tip)
		{
			Swipe(page, gid);
			Assert.Equal(DataStr.getString(tip), Game.Label(Dialog + "descLabel"));
			Player.Click(Dialog + "okButton");
		}

		[Fact]
		public void ABaseCardEnhancedWithTwoMaterialsShowsThatCardAtTheAnswersLevel()
		{
			Game.Start();
			Game.Home();
			try
			{
				Player.Click(ToolBar + "4");
				Player.Click(UpgradeHome + "item_enhance");
				foreach (int gid in new[] { 1, 2, 3, 4, 5, 6, 10, 11, 12 })
					Assert.NotNull(Item(Enhance, gid));

				Swipe(Enhance, 3);
				Assert.Equal(Name(1003), Game.Label("MainScene/EnhanceViewObj/BaseCard/slotRoot/template(Clone)/cardPrefab(Clone)/lb_name"));
				Refused(Enhance, 2, "card.status.inParty");
				Refused(Enhance, 5, "card.status.wasLocked");
				Swipe(Enhance, 10);
				Swipe(Enhance, 4);
				Player.Click("MainScene/EnhanceViewObj/EnhanceTrigger");
				Assert.Contains(" enhanced=3 enhancer=10,4 ", Game.Sent("CardService.enhanceCard"));

				Assert.Equal(Name(1003), Game.Label("MainScene/upgradeCardAnimPanel/cardHolder#3/cardPrefab(Clone)/lb_name"));
				Player.Click("MainScene/upgradeCardAnimPanel");
				Assert.Equal(Name(1003), Game.Label("MainScene/cardMergeResultPanel/leftPanel/cardPrefab(Clone)/lb_name"));
				Assert.Equal("1", Game.Label("MainScene/cardMergeResultPanel/originLevel"));
				Assert.Equal("8", Game.Label("MainScene/cardMergeResultPanel/finalLevel"));
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void TwoCopiesEvolveIntoTheAnswersCard()
		{
			Game.Start();
			Game.Home();
			try
			{
				Player.Click(ToolBar + "4");
				Player.Click(UpgradeHome + "item_evolve");
				Assert.Null(Item(Evolve, 3));
				Swipe(Evolve, 11);
				Swipe(Evolve, 12);
				Player.Click("MainScene/CardEvolveView/EvolveTrigger");
				Player.Click("MainScene/CardEvolveView/ConfirmDialog/ContinueButton");
				Assert.Contains(" father=11 mother=12 ", Game.Sent("CardService.evolve"));

				Player.Click("MainScene/upgradeCardAnimPanel");
				Assert.Equal(Name(1010), Game.Label("MainScene/evolveResultView/go_card/cardPrefab(Clone)/lb_name"));
			}
			finally
			{
				Game.Home();
			}
		}

		// A player who got mockingjay cards (variant foil-tutorial) is shown the foil tutorial and the mockingjay tip first.
		[Fact]
		public void TheFoilTutorialThenAFoiledCardAndAnAnswerThatFoilsNothing()
		{
			Game.Start();
			Game.Home();
			try
			{
				Game.Answer("CardService.getCards", System.IO.File.ReadAllText(System.IO.Path.Combine(Game.Repo, "stubs/GameServer/variants/foil-tutorial/CardService.getCards.json")));
				Player.Click(ToolBar + "4");
				Player.Click(UpgradeHome + "item_enhance");
				Player.Click(ToolBar + "4");
				Assert.Contains(" foil=true ", Game.Sent("CardService.getCards"));
				Assert.Equal(Name(7), Game.Label("MainScene/cardFoilFTEView/normalCardHolder/cardPrefab(Clone)/lb_name"));
				Player.Click(ToolBar + "1");
				Assert.Equal(DataStr.getString("item.name.24"), Game.Label("MainScene/CardFoilView/tipContainer/name"));
				Player.Click("MainScene/CardFoilView/tipContainer/closeObj");

				// The level 1 copy, not the level 5 one.
				Swipe(Foil, 10);
				Player.Click("MainScene/CardFoilView/EvolveTrigger");
				Assert.Contains(" target=10 count=1 ", Game.Sent("FoilService.foil"));
				Player.Click("MainScene/upgradeCardAnimPanel");
				Assert.Equal(Name(1008), Game.Label("MainScene/foilResultView/go_card/cardPrefab(Clone)/lb_name"));
				Assert.Equal("1", Game.Label("MainScene/foilResultView/go_card/cardPrefab(Clone)/lb_level"));

				Player.Click(ToolBar + "1");
				Game.Answer("FoilService.foil", "{\"success\": true, \"newCard\": {\"gid\": 1, \"id\": 1001, \"foil\": false}}");
				Swipe(Foil, 1);
				Player.Click("MainScene/CardFoilView/EvolveTrigger");
				Assert.Contains(" target=1 count=1 ", Game.Sent("FoilService.foil"));
				Assert.Null(Player.Find("MainScene/foilResultView"));
				Assert.Null(Player.Find("MainScene/upgradeCardAnimPanel"));
			}
			finally
			{
				Game.Forget("CardService.getCards");
				Game.Forget("FoilService.foil");
				Game.Home();
			}
		}

		// The upgrade home (the home tool bar's Upgrade) leads to the sell screen, whose top bar shows the player's gold
		// and card count; with nothing chosen its sell button and the tool bar's greyed confirm send nothing.
		[Fact]
		public void NothingChosenSellsNothingAndTheChosenCardsAreSold()
		{
			Game.Start();
			Game.Home();
			Game.ClearSent();
			try
			{
				Player.Click(ToolBar + "4");
				Player.Click(UpgradeHome + "item_sell");
				PlayerInfo player = PlayerInfoProxy.GetPlayerInfo();
				Assert.Equal(player.gold.ToString(), Game.Label("MainScene/sellCardView/topStatusBarPrefab(Clone)/ESC_Gold/VisualComponent"));
				Assert.Equal(player.curCard + "/" + player.maxCard, Game.Label("MainScene/sellCardView/topStatusBarPrefab(Clone)/ESC_CardNum/VisualComponent/numLabel"));
				Assert.False(Player.Click("MainScene/sellCardView/button_sell"));
				Assert.False(Player.Click(ToolBar + "8"));
				Assert.Null(Game.Sent("CardService.sellCards"));

				Refused(Sell, 2, "card.status.inParty");
				Refused(Sell, 5, "card.status.wasLocked");
				Swipe(Sell, 3);
				Swipe(Sell, 12);
				Assert.Equal("+1300", Game.Label("MainScene/sellCardView/lb_cost"));
				Player.Click("MainScene/sellCardView/button_sell");
				Assert.Contains(" cards=3,12 ", Game.Sent("CardService.sellCards"));
				Assert.Equal(DataStr.getString("upgrade.Sell.succeed"), Game.Label(Dialog + "descLabel"));
				Player.Click(Dialog + "okButton");
				Assert.Null(Item(Sell, 3));
				Assert.Null(Item(Sell, 12));
				Assert.NotNull(Item(Sell, 11));
			}
			finally
			{
				Game.Home();
			}
		}

		static DeckItemVO Card(int gid, int id, int star)
		{
			return new DeckItemVO { gid = gid, id = id, baseId = id, star = star, evolveLevel = 1, maxEvolveLevel = 2 };
		}

		// Materials to enhance: the cards outside the deck; without bAll, none above two stars.
		[Fact]
		public void EnhanceMaterialsLeaveOutTheDeckAndWithoutAllTheRareCards()
		{
			List<DeckItemVO> cards = MergeProxy.allCards;
			int[] deck = MergeProxy.cardsInDeck;
			try
			{
				MergeProxy proxy = new MergeProxy();
				MergeProxy.allCards = new List<DeckItemVO> { Card(1, 1001, 2), Card(2, 1002, 2), Card(3, 1003, 3), Card(4, 1004, 1) };
				MergeProxy.cardsInDeck = new[] { 1, 2, -1 };

				Assert.True(proxy.IsCardInParty(2));
				Assert.False(proxy.IsCardInParty(3));
				Assert.Equal(new[] { 3, 4 }, proxy.GetTrashCards(true).ConvertAll(c => c.gid).ToArray());
				Assert.Equal(new[] { 4 }, proxy.GetTrashCards(false).ConvertAll(c => c.gid).ToArray());
				Assert.Equal(new[] { 1, 2, 4 }, proxy.GetHeroCards(false).ConvertAll(c => c.gid).ToArray());
			}
			finally
			{
				MergeProxy.allCards = cards;
				MergeProxy.cardsInDeck = deck;
			}
		}

		// Cards to evolve: a card with a next evolution and another copy to give; the copy it takes is of its base card,
		// of no higher evolve level and foiled alike. Cards to foil: those whose card has a foil.
		[Fact]
		public void EvolveTakesACopyOfTheSameCardAndFoilTheCardsThatHaveAFoil()
		{
			Game.Start();
			Dictionary<int, DeckItemVO> cards = new Dictionary<int, DeckItemVO>(DeckProxy.cardMap);
			Dictionary<int, int> copies = new Dictionary<int, int>(DeckProxy.cardBaseIdMap);
			try
			{
				DeckProxy proxy = (DeckProxy)ApplicationFacade.Instance.RetrieveProxy("DeckProxy");
				DeckProxy.cardMap.Clear();
				DeckProxy.cardBaseIdMap.Clear();
				DeckItemVO squire = Card(1, 1001, 2);
				DeckItemVO knight = Card(7, 1007, 3);
				knight.baseId = 1001;
				knight.evolveLevel = 2;
				knight.maxEvolveLevel = 3;
				DeckItemVO foiled = Card(8, 1001, 2);
				foiled.foil = true;
				foreach (DeckItemVO card in new[] { squire, Card(10, 1001, 2), knight, foiled, Card(11, 1009, 4), Card(3, 1003, 3) })
					proxy.EvolveAddCard(card);

				Assert.Equal(new[] { 1, 10 }, proxy.GetEvolveCards(null).ConvertAll(c => c.gid).ToArray());
				Assert.Equal(new[] { 10 }, proxy.GetEvolveCards(squire).ConvertAll(c => c.gid).ToArray());
				Assert.Equal(new[] { 1, 10 }, proxy.GetEvolveCards(knight).ConvertAll(c => c.gid).ToArray());
				Assert.Equal(new[] { 10 }, proxy.GetFoilCards(squire).ConvertAll(c => c.gid).ToArray());
			}
			finally
			{
				DeckProxy.cardMap.Clear();
				DeckProxy.cardBaseIdMap.Clear();
				foreach (KeyValuePair<int, DeckItemVO> kv in cards)
					DeckProxy.cardMap.Add(kv.Key, kv.Value);
				foreach (KeyValuePair<int, int> kv in copies)
					DeckProxy.cardBaseIdMap.Add(kv.Key, kv.Value);
			}
		}
	}
}
