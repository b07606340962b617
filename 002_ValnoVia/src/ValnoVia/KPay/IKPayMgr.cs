namespace ValnoVia.KPay
{
	/// <summary>
	/// A store's payment sender (Google, Amazon) that KPayMgr hands its calls to.
	/// </summary>
	public interface IKPayMgr
	{
		void InitWithObserver(IKPayObserver _observer, bool dontDestroyOnLoad = true);
		void Destory();
		void RequestProducts(string[] ids);
		void AddPayment(string productid, int quantity, string externalTrkid, string payoutid);
		void FinishTransaction(string transactionId);
	}
}
