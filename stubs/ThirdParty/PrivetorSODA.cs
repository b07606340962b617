// Stand-in for the offer-wall (SODA) SDK's Unity base class (an outside ad/offers service, not rebuilt):
// the offer wall never opens and sends no callbacks; revenue reports are only logged.
using UnityEngine;

namespace Privetor
{
	public class PrivetorTransactionData
	{
		public string PackageName, OrderId, ProductId, DeveloperPayload, PurchaseTime, PurchaseState, PurchaseToken;
	}

	public abstract class PrivetorSODA : MonoBehaviour
	{
		protected void SODAConfig(string appId, string appSecret, string serverUrl)
		{
			Debug.Log("SODA stand-in: config " + serverUrl);
		}

		protected void SODAInit()
		{
		}

		protected void SODAStartGUI()
		{
			Debug.Log("SODA stand-in: no offer wall");
		}

		protected void SODALogRevenue(PrivetorTransactionData data)
		{
			Debug.Log("SODA stand-in: revenue " + data.ProductId);
		}

		public void SODAFulfillReward(string transactionId)
		{
			Debug.Log("SODA stand-in: reward fulfilled " + transactionId);
		}

		protected abstract void SODAOnReward(string message);
		protected abstract void SODAOnVisibilityChange(string message);
		protected abstract void SODAOnCertificateExpired(string message);
	}
}
