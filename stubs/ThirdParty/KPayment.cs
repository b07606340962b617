// Stand-in for the Google Play billing plugin com.privetor.lab.pay.KPayment (outside billing SDK, not rebuilt) that
// KPayGoolge calls through AndroidJavaObject. It answers as the plugin does, by a message to KPayMgr's object
// "lab.KPayment". The store lists each product asked for under its own id, with no price, as it has no price list;
// billing is unavailable, so every purchase fails unpaid (error 3) and nothing is ever bought. Only test code sets
// Paid: a purchase is then awaiting confirmation, its purchase data (the store's fields, no package name) carrying
// the payload it was bought with.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace com.privetor.lab.pay
{
	public static class KPayment
	{
		public const int BILLING_UNAVAILABLE = 3;

		// Set by tests alone.
		public static bool Paid;

		// ids: product ids joined by ','.
		public static void getSkuDetails(string ids)
		{
			List<Dictionary<string, string>> products = new List<Dictionary<string, string>>();
			foreach (string id in ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				products.Add(new Dictionary<string, string> { { "productId", id }, { "title", id }, { "description", string.Empty }, { "price", "-" } });
			Answer("productsReceived", products);
		}

		// payload: externalTrkid@=>@payoutid@=>@productid.
		public static void getBuyIntent(string payload)
		{
			string[] parts = payload.Split(new[] { "@=>@" }, StringSplitOptions.None);
			if (!Paid)
			{
				Answer("productPurchaseFailed", new Dictionary<string, object> { { "productIdentifier", parts[parts.Length - 1] }, { "error_code", BILLING_UNAVAILABLE }, { "error_string", "billing unavailable" } });
				return;
			}
			string token = Guid.NewGuid().ToString("N");
			string purchaseData = JsonConvert.SerializeObject(new Dictionary<string, object> {
				{ "orderId", "stand-in." + token }, { "packageName", string.Empty }, { "productId", parts[parts.Length - 1] },
				{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }, { "purchaseState", 0 },
				{ "developerPayload", payload }, { "purchaseToken", token } });
			// signature%=>%purchase data; unsigned, as the stand-in holds no key.
			Send("productPurchaseAwaitingConfirmation", "%=>%" + purchaseData);
		}

		public static void consumePurchase(string purchaseToken)
		{
			Debug.Log("[KPayment] consumed " + purchaseToken);
		}

		static void Answer(string method, object body)
		{
			Send(method, JsonConvert.SerializeObject(body));
		}

		static void Send(string method, string message)
		{
			GameObject.Find("lab.KPayment").SendMessage(method, message);
		}
	}
}
