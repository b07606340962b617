/*
 * Implements IKPayMgr on Android by forwarding each store request as a static call on a Java
 * payment object. That object is created once in InitWithObserver and released in Destory.
 * RequestProducts, AddPayment and FinishTransaction need it to exist before they are called.
 */
namespace ValnoVia.KPay
{
	public class KPayGoolge : IKPayMgr
	{
		protected UnityEngine.AndroidJavaObject androidPayment;
		public KPayGoolge( ) {

		}
		
		public  void InitWithObserver( IKPayObserver _observer, bool dontDestroyOnLoad=true ){
			if(androidPayment==null)
				androidPayment = new UnityEngine.AndroidJavaObject("com.privetor.lab.pay.KPayment");
		}
		
		public void Destory(){
			if(androidPayment!=null)
			{
				androidPayment.Dispose();
				androidPayment = null;
			}
		}
		
		public void InitAwake(){
			
		}

        public void AddNativePaymentObserver()
		{
			
		}
		
		public void RemoveNativePaymentObserver()
		{
			
		}

		public  void RequestProducts(string[] ids)
		{
			// The ids reach Java as one comma-separated string, so {"a","b"} becomes "a,b".
			string temp = string.Join( ",", ids );
			// call the native store function
			
			androidPayment.CallStatic("getSkuDetails",temp );

	
		}
		
		// Initializes an In-App-Purchase
		public void AddPayment(string productid, int quantity,string externalTrkid, string payoutid) {
		
			// Packs externalTrkid, payoutid and productid in that order, separated by "@=>@".
			// KPayTransaction.transactionFromJson splits developerPayload on the same separator
			// and reads the parts back by index 0, 1 and 2.
			androidPayment.CallStatic("getBuyIntent", externalTrkid + "@=>@" + payoutid + "@=>@" + productid );
		}
		
		//finish the transaction by consuming the purchase
		public void FinishTransaction(string transactionId) {
		
			androidPayment.CallStatic("consumePurchase", transactionId);
		}
	}
}
