/*
 * Interstitial ads: a screen names the moment ("notification_interstitial_ads_type") and then
 * asks for an ad ("notification_get_interstitial_ads"); when ads are allowed on the current
 * module and no tutorial runs, InterstitialAdsProxy asks the server, and the ad it sends
 * ("module_interstitial_ads") is shown over the current module. Clicking it reports the click and
 * opens the module it names; closing it reports a view.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class InterstitialAdsMediator : GameModuleMediator
{
	public new const string NAME = "InterstitialAdsMediator";

	private int triggerType = -1;
	private bool allowed = true;
	private InterstitialAdsVO ad;

	public InterstitialAdsMediator(InterstitialAdsView view) : base(NAME, view)
	{
		view.actionHandler = OnAction;
	}

	public InterstitialAdsView adsView
	{
		get { return ViewComponent as InterstitialAdsView; }
	}

	InterstitialAdsProxy adsProxy
	{
		get { return Facade.RetrieveProxy(InterstitialAdsProxy.NAME) as InterstitialAdsProxy; }
	}

	public override string GetModuleName()
	{
		return "module_interstitial_ads";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("notification_interstitial_ads_type");
		list.Add("notification_get_interstitial_ads");
		list.Add("notification_get_interstitial_ads_stat");
		list.Add("module_interstitial_ads");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		object body = notification.Body;
		switch (notification.Name)
		{
			case "notification_interstitial_ads_type":
				triggerType = (int)(INTERSTITIALADS_TRIGGERTYPE)body;
				break;

			case "notification_get_interstitial_ads":
				if (triggerType >= 0 && allowed && !isActive && !FTEMediator.bIsInFTEScreen)
				{
					adsProxy.GetInterstitialAdsInfo(triggerType);
					triggerType = -1;
				}
				break;

			case "notification_get_interstitial_ads_stat":
				allowed = (bool)body;
				break;

			case "module_interstitial_ads":
				InterstitialAdsVO vo = body as InterstitialAdsVO;
				if (vo != null && vo.success && !string.IsNullOrEmpty(vo.adPic) && !isActive)
				{
					ad = vo;
					Push(true, true);
					adsView.SetContent(vo, null);
				}
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.ShowScreenMask(true);
	}

	public override void OnModuleSwitchedOut()
	{
		MainContainer.ShowScreenMask(false);
	}

	void OnAction(string action)
	{
		if (!isActive)
		{
			return;
		}
		switch (action)
		{
			case "goto":
				adsProxy.SendInterstitialAdClickBi(ad.campaignId, ad.creativeId, 0);
				Pop(false);
				if (!string.IsNullOrEmpty(ad.adClickAction))
				{
					SendNotification("open_moduld_with_parameter", new OpenModuleWithParameterVO(ad.adClickAction, ad.adActionParam));
				}
				break;

			case "onclose":
				adsProxy.SendInterstitialAdClickBi(ad.campaignId, ad.creativeId, 1);
				Pop(false);
				break;
		}
	}
}
