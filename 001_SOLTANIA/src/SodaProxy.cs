/*
 * Redeems a reward receipt with the server. When redemption succeeds, it fulfills the reward
 * through SODAImpl, using the transactionId parsed from the receipt JSON.
 */
using System.Collections.Generic;
using PureMVC.Patterns;

public class SodaProxy : Proxy
{
	public new const string NAME = "SodaProxy";

	private Dictionary<string, string> dic;

	public SodaProxy()
		: base("SodaProxy")
	{
	}

	public void Redeem(string signature, string receipt)
	{
		// Kept in a field so that complteHandler can read the receipt again. Each reply sets the
		// field back to its own request before complteHandler runs.
		Dictionary<string, string> requestDic = new Dictionary<string, string>();
		dic = requestDic;
		dic.Add("action", "GameService.redeem");
		dic.Add("signature", signature);
		dic.Add("receipt", receipt);
		DServerConnection.instance.Post<RedeemV0>("api/game/redeem.php", dic, vo => { dic = requestDic; complteHandler(vo); });
	}

	private void complteHandler(RedeemV0 vo)
	{
		if (vo.success && vo.redemptionSucccess)
		{
			// The receipt must be a JSON object with string values that includes transactionId.
			Dictionary<string, string> dictionary = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, string>>(dic["receipt"]);
			SODAImpl.Instance.SODAFulfillReward(dictionary["transactionId"]);
		}
	}
}
