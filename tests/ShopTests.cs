/*
 * Exercises the shop, the payment panel and the offer over the home screen, checking the requests
 * sent and the gem labels. KPayment.Paid decides whether a purchase completes, so the test that
 * sets it resets it in finally. Answers replaced with Game.Answer are dropped there too, and every
 * test ends at the home screen. The purchase tests set answers before clicking buy, so the click
 * receives them.
 */
using com.privetor.lab.pay;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The shop, the payment panel and its purchases through KPayMgr on the billing stand-in (unpaid unless a
	// test sets it to paid).
	public class ShopTests
	{
		/// <summary>
		/// Opens the shop panel; BuyMore opens the payment panel directly.
		/// </summary>
		const string Shop = "MainScene/toolBarPanel/train/template(Clone)#7";
		const string BuyMore = "MainScene/toolBarPanel/btnBuyMore";
		// The shop's second item, the energy refill.
		const string Potion = "MainScene/shopPanel/itemTable/itemPrefab(Clone)#2/";

		[Fact]
		public void BuyingAShopItemSendsItsIdAndCountAndShowsTheNewBalance()
		{
			Game.Start();
			Game.Home();
			try
			{
				Assert.True(Player.Click(Shop));
				Assert.Equal("Energy Potion", Game.Label(Potion + "lb_name"));
				// The count starts at 1, so two Plus clicks give the itemCount=3 checked below.
				Player.Click(Potion + "btn_plus");
				Player.Click(Potion + "btn_plus");
				Assert.True(Player.Click(Potion + "btn_buy"));

				Assert.Contains(" itemId=2 itemCount=3 ", Game.Sent("ItemService.buyItem"));
				// The balance shown comes from the buy answer.
				Assert.Equal("110", Game.Label("MainScene/toolBarPanel/userGems"));
				// The owned count is wrapped in color markup, so it is matched with Contains.
				Assert.Contains("[ff8800]3[-]", Game.Label(Potion + "lb_own"));
				Assert.Contains("[ff8800]2[-]", Game.Label("MainScene/shopPanel/itemTable/itemPrefab(Clone)#1/lb_own"));
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void AnItemBeyondThePlayersGemsOpensThePaymentPanelWhoseBuyIsUnpaid()
		{
			Game.Start();
			Game.Home();
			try
			{
				Player.Click(Shop);
				Game.ClearSent();
				// The third item costs more than the player holds, so no buy is sent and the
				// payment panel opens.
				Assert.True(Player.Click("MainScene/shopPanel/itemTable/itemPrefab(Clone)#3/btn_buy"));

				Assert.Null(Game.Sent("ItemService.buyItem"));
				Assert.Contains(" source=module_shop ", Game.Sent("PayService.payouts"));
				// Only three packages are listed; there is no fourth row.
				Assert.Equal("100+10", Game.Label("MainScene/paymentPanel/table/itemPrefab(Clone)#3/gems"));
				Assert.Null(Player.Find("MainScene/paymentPanel/table/itemPrefab(Clone)#4"));

				string gems = Game.Label("MainScene/paymentPanel/lb_userGems");
				Assert.True(Player.Click("MainScene/paymentPanel/btn_buy"));
				// An unpaid purchase reports a client error instead of verifying a receipt, and
				// the balance stays unchanged.
				Assert.Contains(" type=3003 ", Game.Sent("GameService.clientError"));
				Assert.Null(Game.Sent("PayService.verifyReceipt"));
				Assert.Equal(gems, Game.Label("MainScene/paymentPanel/lb_userGems"));
			}
			finally
			{
				Game.Home();
			}
		}

		// The offer that load info names (variant offer-tool) shows over the home screen; its buy opens the payment panel.
		[Fact]
		public void TheOfferToolShowsItsOfferAndItsBuyOpensThePaymentPanel()
		{
			const string Offer = "MainScene/OfferToolViewObj/";
			Game.Start();
			Game.Answer("UserService.loadInfo", System.IO.File.ReadAllText(System.IO.Path.Combine(Game.Repo, "stubs/GameServer/variants/offer-tool/UserService.loadInfo.json")));
			// Cleared so the offer request read below is the one Home sent.
			Game.ClearSent();
			try
			{
				Game.Home();
				Assert.Contains(" offerId=7 ", Game.Sent("UserService.getOfferInfo"));
				Assert.Equal("Weekend offer", Game.Label(Offer + "l_title"));
				Assert.Equal("More gems for a weekend.", Game.Label(Offer + "l_desc"));
				// Each item is on its own numbered line after a leading newline.
				Assert.Equal("\n  1.   Gems x 110\n  2.   Gold x 2000", Game.Label(Offer + "l_itemName"));
				Assert.Null(Game.Sent("GameService.clientError"));

				// The buy closes the offer and opens the payment panel with the offer's source.
				Assert.True(Player.Click(Offer + "onClick"));
				Assert.Contains(" source=module_offertool ", Game.Sent("PayService.payouts"));
				Assert.Null(Player.Find("MainScene/OfferToolViewObj"));
				Assert.NotNull(Player.Find("MainScene/paymentPanel"));
			}
			finally
			{
				Game.Forget("UserService.loadInfo");
				Game.Home();
			}
		}

		[Fact]
		public void APaidPurchaseIsVerifiedAndOnlyASuccessfulAnswerAddsGems()
		{
			Game.Start();
			Game.Home();
			KPayment.Paid = true;
			try
			{
				Assert.True(Player.Click(BuyMore));
				// The outer success is true but the result's success is the string "false", so the
				// 999 gems must not be applied.
				Game.Answer("PayService.verifyReceipt", "{\"success\": true, \"result\": {\"success\": \"false\"}, \"gems\": 999}");
				Player.Click("MainScene/paymentPanel/table/itemPrefab(Clone)#2");
				string gems = Game.Label("MainScene/paymentPanel/lb_userGems");
				Player.Click("MainScene/paymentPanel/btn_buy");

				string sent = Game.Sent("PayService.verifyReceipt");
				// The package chosen on the second row is sent with its price, tracking id, payout
				// id and product id.
				Assert.Contains(" cents=499 ", sent);
				Assert.Contains(" externalTrkid=trk-10001 payoutid=2 productid=com.privetor.thg.tier5 ", sent);
				Assert.Equal(gems, Game.Label("MainScene/paymentPanel/lb_userGems"));

				Game.Answer("PayService.verifyReceipt", "{\"success\": true, \"result\": {\"success\": \"true\"}, \"gems\": 999}");
				// The same package is bought again; this time the inner success is "true" and the
				// balance becomes 999.
				Player.Click("MainScene/paymentPanel/btn_buy");
				Assert.Equal("999", Game.Label("MainScene/paymentPanel/lb_userGems"));
			}
			finally
			{
				KPayment.Paid = false;
				Game.Forget("PayService.verifyReceipt");
				Game.Home();
			}
		}

		[Fact]
		public void PayoutsAnswerAsksTheStoreForEveryPackageAndListsThoseItSells()
		{
			Game.Start();
			Game.Home();
			// One regular package and one coupon package, so the test can tell what is queried
			// from what is listed.
			Game.Answer("PayService.payouts", "{\"success\": true, \"result\": {\"externalTrkid\": \"trk-2\", " +
				"\"packages\": [{\"payoutid\": 7, \"currency\": 500, \"itunes_productid\": \"com.privetor.thg.tier30\"}], " +
				"\"packagesCoupon\": [{\"payoutid\": 8, \"currency\": 50, \"itunes_productid\": \"com.privetor.thg.tier3\"}]}}");
			try
			{
				Assert.True(Player.Click(BuyMore));

				Assert.Contains(" source=module_home ", Game.Sent("PayService.payouts"));
				Assert.Equal("trk-2", PaymentProxy.payoutResponse.result.externalTrkid);
				// Both packages' product ids go to the store query.
				Assert.Equal(new[] { "com.privetor.thg.tier30", "com.privetor.thg.tier3" }, PaymentProxy.allProducts.ConvertAll(p => p.productIdentifier).ToArray());
				// Only the regular package becomes a listed payout; the coupon package gets no
				// row.
				Assert.Equal(7, Assert.Single(PaymentProxy.payoutList).payoutid);
				Assert.Equal("500", Game.Label("MainScene/paymentPanel/table/itemPrefab(Clone)#1/gems"));
				Assert.Null(Player.Find("MainScene/paymentPanel/table/itemPrefab(Clone)#2"));
			}
			finally
			{
				Game.Forget("PayService.payouts");
				Game.Home();
			}
		}
	}
}
