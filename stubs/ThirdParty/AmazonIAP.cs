// Stand-in for the Amazon In-App Purchasing plugin (outside billing SDK, not rebuilt): billing is unavailable, so no
// purchase ever succeeds; each request is answered on the manager's next frame with its failed/unavailable event.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AmazonIAP
{
	/// <summary>
	/// The user-id request only raises onSdkAvailableEvent(false). This stub never raises
	/// onGetUserIdResponseEvent, purchaseSuccessfulEvent or either purchase-updates event.
	/// </summary>
	public static void initiateGetUserIdRequest()
	{
		AmazonIAPManager.Answer(AmazonIAPManager.SdkUnavailable);
	}

	public static void initiateItemDataRequest(string[] skus)
	{
		AmazonIAPManager.Answer(AmazonIAPManager.ItemDataRequestFailed);
	}

	public static void initiatePurchaseRequest(string sku)
	{
		AmazonIAPManager.Answer(AmazonIAPManager.PurchaseFailed);
	}
}

public class AmazonIAPManager : MonoBehaviour
{
	public static event Action itemDataRequestFailedEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action purchaseUpdatesRequestFailedEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
	public static event Action<bool> onSdkAvailableEvent;
	public static event Action<string> onGetUserIdResponseEvent;

	private static readonly Queue<Action> answers = new Queue<Action>();

	internal static void Answer(Action answer)
	{
		lock (answers)
			answers.Enqueue(answer);
	}

	internal static void SdkUnavailable()
	{
		if (onSdkAvailableEvent != null)
			onSdkAvailableEvent(false);
	}

	internal static void ItemDataRequestFailed()
	{
		if (itemDataRequestFailedEvent != null)
			itemDataRequestFailedEvent();
	}

	internal static void PurchaseFailed()
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent("billing unavailable");
	}

	/// <summary>
	/// Answers are raised only when an active AmazonIAPManager's Update runs, in the order they
	/// were queued. An answer queued by a handler during the drain is raised in the same loop.
	/// </summary>
	void Update()
	{
		while (true)
		{
			Action answer;
			lock (answers)
			{
				if (answers.Count == 0)
					return;
				answer = answers.Dequeue();
			}
			answer();
		}
	}
}

public class AmazonItem
{
	public string sku;
	public string title;
	public string description;
	public string price;
	public string type;
}

public class AmazonReceipt
{
	public string sku;
	public string type;
	public string token;
	public string subscriptionStartDate;
	public string subscriptionEndDate;
}
