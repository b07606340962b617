/*
 * Opens the gacha panel from the tool bar's fifth button and checks summons end to end: the
 * request each item sends, the new-card screen that shows one card per tap, the summary, and the
 * gem balance shown afterwards. One test shows that an unaffordable summon stops in the client
 * without a request. The box tests read the box's card list through its image, and the box item's
 * state after its last card is drawn. A box test also shows the back key reaching the home screen
 * once the box dialog is gone.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests
{
	// The gacha panel from the tool bar's Summon button, summons through GachaProxy and the price check.
	public class GachaTests
	{
		/// <summary>
		/// Items under itemTable are named by number; 0006 sends gachaId=2 and 0007 gachaId=3.
		/// </summary>
		const string Panel = "MainScene/gachaPanel/itemTable/";

		[Fact]
		public void SummonShowsTheNewCardsThenTheSummaryAndTheBalanceTheAnswerGives()
		{
			Game.Start();
			Game.Home();
			try
			{
				Player.Click("MainScene/toolBarPanel/train/template(Clone)#5");
				Assert.Equal("500", Game.Label(Panel + "0005/costAmount"));
				Assert.Equal("30", Game.Label(Panel + "0006/costAmount"));

				Player.Click(Panel + "0006/button");
				Assert.Contains(" gachaId=2 ", Game.Sent("GachaService.doGacha"));
				Assert.Equal(DataStr.getString("card.name.1005"), Game.Label("MainScene/getNewCardPanel/cardHolder/cardPrefab(Clone)/lb_name"));
				// Each tap on the new-card panel moves to the next card, here 1005 then 1004; the
				// tap after the last one leads to the summary.
				Player.Click("MainScene/getNewCardPanel");
				Assert.Equal(DataStr.getString("card.name.1004"), Game.Label("MainScene/getNewCardPanel/cardHolder/cardPrefab(Clone)/lb_name"));
				Player.Click("MainScene/getNewCardPanel");

				// The summary title takes the number of cards drawn, 2.
				Assert.Equal(DataStr.getString("gacha.resultTitle", "2"), Game.Label("MainScene/gachaSummary/topMsg"));
				Assert.Equal(DataStr.getString("card.name.1004"), Game.Label("MainScene/gachaSummary/cardList/dragPanel/cardPrefab(Clone)#2/lb_name"));
				Assert.Equal("90", Game.Label("MainScene/toolBarPanel/userGems"));
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void ASummonThePlayerCannotPayForIsRefusedAndSendsNothing()
		{
			Game.Start();
			Game.Home();
			try
			{
				Player.Click("MainScene/toolBarPanel/train/template(Clone)#5");
				Game.ClearSent();
				// 0005 costs 500 and the refusal happens before any request: Sent is null after
				// the ClearSent, and the dialog gives the friend point message.
				Player.Click(Panel + "0005/button");

				Assert.Null(Game.Sent("GachaService.doGacha"));
				Assert.Equal(DataStr.getString("playerInfo.friendPoint.confirmation"), Game.Label("MainScene/confirmDialogPanel/descLabel"));
				Player.Click("MainScene/confirmDialogPanel/okButton");
			}
			finally
			{
				Game.Home();
			}
		}

		// The box's image opens its cards, the ones drawn already marked.
		[Fact]
		public void TheBoxImageShowsTheBoxsCards()
		{
			Game.Start();
			Game.Home();
			try
			{
				Player.Click("MainScene/toolBarPanel/train/template(Clone)#5");
				// The box image asks for the box's rewards with boxgachaId=3; the three names are
				// gathered first so each expected card is found whatever row holds it.
				Player.Click(Panel + "0007/imageClicker");
				Assert.Contains(" boxgachaId=3 ", Game.Sent("GachaService.getBoxGachaReward"));
				string page = "MainScene/boxGachaCardView/cardPageTransform/boxGachaCardPagePrefab(Clone)/pageItemPrefab(Clone)#";
				List<string> names = new List<string> { Game.Label(page + "1/card/lb_name"), Game.Label(page + "2/card/lb_name"), Game.Label(page + "3/card/lb_name") };
				foreach (int id in new[] { 1004, 1005, 1006 })
					Assert.Contains(DataStr.getString("card.name." + id), names);

				// Gone from the screen, the dialog leaves the back key to the screens after it: at home it asks to leave.
				Game.Home();
				// Setting frameEscape stands for a back key press; running 0.1 s lets it reach the
				// home screen's handler.
				EscapeResponseManager.frameEscape = true;
				Player.Run(0.1f);
				Assert.Equal(DataStr.getString("common.restartGame"), Game.Label("MainScene/confirmDialogPanel/descLabel"));
				Player.Click("MainScene/confirmDialogPanel/cancelButton");
			}
			finally
			{
				Game.Home();
			}
		}

		[Fact]
		public void ABoxDrawTakesTheNextBoxFromTheAnswerAndItsRewards()
		{
			Game.Start();
			Game.Home();
			try
			{
				Player.Click("MainScene/toolBarPanel/train/template(Clone)#5");
				// One card is left before the draw, 0 after it.
				Assert.Equal(DataStr.getString("boxgacha.cardsremaining", 1), Game.Label(Panel + "0007/cardLeftLabel"));

				Player.Click(Panel + "0007/button");
				Assert.Contains(" gachaId=3 ", Game.Sent("GachaService.doBoxGacha"));
				// The box item is read through the mediator to check its hidden draw button and
				// shown all-collected label.
				GachaPanelMediator panel = ApplicationFacade.Instance.RetrieveMediator(GachaPanelMediator.NAME) as GachaPanelMediator;
				GachaItemView box = panel.gachaPanelView.itemTable.transform.Find("0007").GetComponent<GachaItemView>();
				Assert.Equal(DataStr.getString("boxgacha.cardsremaining", 0), box.cardLeftLabel.text);
				Assert.False(box.button.activeSelf);
				Assert.True(box.allCollectedLabel.gameObject.activeSelf);

				// Back on the panel the draw's reward shows, then the box's final reward.
				Player.Click("MainScene/getNewCardPanel");
				// These taps close the new card panel, return through the tool bar and dismiss the
				// toaster before the final reward dialog shows on the panel.
				Player.Click("MainScene/toolBarPanel/train/template(Clone)#1");
				Player.Click("MainScene/toasterView");
				Assert.Equal(DataStr.getString("boxgacha.finalreward.receive"), Game.Label("MainScene/gachaPanel/gachas/finalRewardDialogPrefab(Clone)/title"));
			}
			finally
			{
				Game.Home();
			}
		}
	}
}
