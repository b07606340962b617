/*
 * Requests an interstitial ad for a trigger type from the game server and forwards the reply to
 * views as module_interstitial_ads. It also reports ad views or clicks, and those replies are not
 * handled.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PrideRo;
using System.Security.Cryptography;

public class InterstitialAdsProxy : Proxy
{
	#region consts

	// 插屏广告
	public const string NAME = "interstitialads_proxy";

	#endregion

	#region instance

	public InterstitialAdsProxy() : base( NAME )
	{
	}

	#endregion
	
	// 获取插屏广告
	public void GetInterstitialAdsInfo(int triggerType)
	{
		// The cast to INTERSTITIALADS_TRIGGERTYPE only makes the log show the enum name; the raw
		// integer is what the request sends.
		UnityEngine.Debug.Log("-----GetInterstitialAdsInfo-----triggerType : " + (INTERSTITIALADS_TRIGGERTYPE)triggerType);
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("action", "GameService.getInterstitialAd");
		param.Add( "ignoreRetry", "true" );
		param.Add("triggerType", triggerType.ToString());

		DServerConnection.instance.Post<InterstitialAdsVO>( "api/game/getinterstitialad.php", param, GetInterstitialAdsCompleteHandler,null );
	}

	private void GetInterstitialAdsCompleteHandler (InterstitialAdsVO vo)
	{
		SendNotification("module_interstitial_ads", vo);
	}

	// 插屏广告Track BI log
	public void SendInterstitialAdClickBi(int campaignId, int creativeId, int justView)
	{
		UnityEngine.Debug.Log("-----SendInterstitialAdClickBi-----campaignId : " + campaignId + "---creativeId : " + creativeId);
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("action", "GameService.trackInterstitialAdClick");
		param.Add( "ignoreRetry", "true" );
		param.Add("campaignId", campaignId.ToString());
		param.Add("creativeId", creativeId.ToString());
		param.Add("justView", justView.ToString());
		
		// No completion handler is passed, so the reply is ignored.
		DServerConnection.instance.Post<InterstitialAdsVO>( "api/game/trackinterstitialadclick.php", param, null, null );
	}
}
