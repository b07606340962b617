/*
 * These tests start the game, set canned server answers from files under
 * stubs/GameServer/variants, drive the screens with clicks and notifications, and then check the
 * requests recorded for GameService and the objects left in MainScene. Each test restores the game
 * in a finally block, forgetting its canned answers and going home, so the next test sees the
 * default answers and the home screen. Ask names the request that fetches an ad and Track the one
 * that reports what the player did with it.
 */
using System.IO;
using Xunit;

namespace Tests
{
	// Interstitial ads (InterstitialAdsMediator, InterstitialAdsProxy, InterstitialAdsView) at the moments the
	// screens name, and their trigger rules.
	public class AdsTests
	{
		const string Ad = "MainScene/InterstitialAdsViewObj";
		const string Ask = "GameService.getInterstitialAd";
		const string Track = "GameService.trackInterstitialAdClick";

		/// <summary>
		/// Reads a whole canned answer file, so a test can swap the server's answer for a single
		/// method.
		/// </summary>
		static string Variant(string file)
		{
			return File.ReadAllText(Path.Combine(Game.Repo, "stubs/GameServer/variants/" + file));
		}

		/// <summary>
		/// Settling after each notification lets the requests and screens it causes happen before
		/// the next assertion.
		/// </summary>
		static void Send(string name, object body)
		{
			ApplicationFacade.Instance.SendNotification(name, body);
			Player.Settle();
		}

		/// <summary>
		/// Forgets each canned answer named, so later tests get the defaults again, then tries the
		/// ad's close button in case an ad is still open, and goes home.
		/// </summary>
		static void End(params string[] answers)
		{
			foreach (string action in answers)
				Game.Forget(action);
			Player.Click(Ad + "/closeObj");
			Game.Home();
		}

		[Fact]
		public void AnAdAtTheFirstLoadShowsItsPictureItsClickIsTrackedAndOpensItsModuleAndClosingItIsTracked()
		{
			Game.Start();
			Game.Answer(Ask, Variant("ad/" + Ask + ".json"));
			try
			{
				Game.Home();
				// The first load of home asks with triggerType=2, and the canned answer names the
				// ad_summer picture.
				Assert.Contains(" triggerType=2 ", Game.Sent(Ask));
				Assert.Equal("ad_summer", Player.Find(Ad).GetComponent<InterstitialAdsView>().AdPicName);
				// A tap on the picture reports justView=0, closes the ad and opens the gacha
				// panel.
				Player.Click(Ad + "/adTexture");
				Assert.Contains(" campaignId=7 creativeId=31 justView=0 ", Game.Sent(Track));
				Assert.Null(Player.Find(Ad));
				Assert.NotNull(Player.Find("MainScene/gachaPanel"));

				// Going home again shows the ad once more with the same answer, so this time the
				// close button is tested, reporting justView=1 and leaving no screen mask.
				Game.Home();
				Player.Click(Ad + "/closeObj");
				Assert.Contains(" campaignId=7 creativeId=31 justView=1 ", Game.Sent(Track));
				Assert.Null(Player.Find(Ad));
				Assert.Null(Player.Find("MainScene/screenMask"));
				Assert.NotNull(Player.Find("MainScene/homePanel"));
			}
			finally
			{
				End(Ask);
			}
		}

		[Fact]
		public void AnAdIsAskedOnceForTheMomentNamedNotWhileTheScreenForbidsItAndAnAnswerWithoutOneShowsNothing()
		{
			Game.Start();
			try
			{
				Game.Home();
				Assert.Contains(" triggerType=2 ", Game.Sent(Ask));
				Assert.Null(Player.Find(Ad));

				// With the recorded requests cleared, a get with no trigger type set sends
				// nothing.
				Game.ClearSent();
				Send(ApplicationFacade.NOTIFICATION_GET_INTERSTITIAL_ADS, null);
				Assert.Null(Game.Sent(Ask));
				// The Star5_Summon type is set, but while the stat is false a get still sends
				// nothing. Once the stat is true, the get asks with triggerType=1.
				Send(ApplicationFacade.NOTIFICATION_INTERSTITIAL_ADS_TYPE, INTERSTITIALADS_TRIGGERTYPE.Star5_Summon);
				Send(ApplicationFacade.NOTIFICATION_INTERSTITIAL_ADS_STAT, false);
				Send(ApplicationFacade.NOTIFICATION_GET_INTERSTITIAL_ADS, null);
				Assert.Null(Game.Sent(Ask));
				Send(ApplicationFacade.NOTIFICATION_INTERSTITIAL_ADS_STAT, true);
				Send(ApplicationFacade.NOTIFICATION_GET_INTERSTITIAL_ADS, null);
				Assert.Contains(" triggerType=1 ", Game.Sent(Ask));

				// A second get without a new type sends nothing, so a type set once is used for
				// one ask only.
				Game.ClearSent();
				Send(ApplicationFacade.NOTIFICATION_GET_INTERSTITIAL_ADS, null);
				Assert.Null(Game.Sent(Ask));
			}
			finally
			{
				End();
			}
		}

		[Fact]
		public void ACompletedCityAndAFiveStarSummonAskForTheirAds()
		{
			Game.Start();
			Game.Answer("QuestService.getAreas", Variant("ad-city/QuestService.getAreas.json"));
			Game.Answer("GachaService.doGacha", Variant("ad/GachaService.doGacha.json"));
			try
			{
				Game.Home();
				// Toolbar button #2 opens the quests, and map_1 with this areas answer asks for
				// the completed-city ad with triggerType=0.
				Player.Click("MainScene/toolBarPanel/train/template(Clone)#2");
				Player.Click("MainScene/questPanel/mapPanel/map_1");
				Assert.Contains(" triggerType=0 ", Game.Sent(Ask));

				Game.Home();
				// Toolbar button #5 opens the gacha, and the canned doGacha answer for item 0006
				// leads, once the new card and the card browser are closed, to an ask with
				// triggerType=1.
				Player.Click("MainScene/toolBarPanel/train/template(Clone)#5");
				Player.Click("MainScene/gachaPanel/itemTable/0006/button");
				Player.Click("MainScene/getNewCardPanel");
				Player.Click("MainScene/cardBrowserPanel/closeButton");
				Assert.Contains(" triggerType=1 ", Game.Sent(Ask));
			}
			finally
			{
				End("QuestService.getAreas", "GachaService.doGacha");
			}
		}

		// The cards the player looked at in the gallery go to BI (BIService.playerAction) when home shows again.
		[Fact]
		public void TheGallerysCardClicksReachBIOnTheWayHome()
		{
			Game.Start();
			Game.Home();
			try
			{
				ApplicationFacade.Instance.SendNotification(ApplicationFacade.SIDE_BAR_CLICK, ApplicationFacade.MODULE_GALLERY);
				Player.Settle();
				// Cleared after the gallery opens, so the Null check shows that a card click alone
				// sends no playerAction. Leaving by toolbar #1 then sends one with a count of 1.
				Game.ClearSent();
				Player.Click("MainScene/GallaryViewObj/picker/pageItemPrefab(Clone)#2");
				Assert.Null(Game.Sent("BIService.playerAction"));
				Player.Click("MainScene/toolBarPanel/train/template(Clone)#1");
				Assert.Contains("\"count\":1", Game.Sent("BIService.playerAction"));
			}
			finally
			{
				Game.Home();
			}
		}
	}
}
