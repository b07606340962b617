namespace ValnoVia.KPay
{
	/// <summary>
	/// Receives the results of KPayMgr: products, purchases and the store's user id.
	/// </summary>
	public interface IKPayObserver
	{
		void storeUserIdReceived(string param);
		void productListReceived(KPayProduct[] allProducts);
		void productListRequestFailed(string error);
		void productPurchaseAwaitingConfirmation(KPayTransaction transaction);
		void purchaseFailed(KPayTransaction transaction);
		void purchaseFailedError(string error);
		void purchaseCanceled(KPayTransaction transaction);
	}
}
