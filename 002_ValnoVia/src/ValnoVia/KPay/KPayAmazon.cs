/*
 * Adapts the AmazonIAPManager plugin to the IKPayMgr interface. Requests go out through static
 * AmazonIAP calls, and answers come back as static AmazonIAPManager events that this object
 * subscribes to. InitWithObserver must run after KPayMgr has created its instance, because it
 * attaches the AmazonIAPManager component to that manager's GameObject. Item lists and receipts
 * are converted with the AmazonExtension helpers and handed to the observer directly, while
 * failures and the user id go through KPayMgr, which checks its own copy of the observer. Destory
 * removes the same eight handlers that InitWithObserver adds.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ValnoVia.KPay
{
	public class KPayAmazon : IKPayMgr
	{
		/// <summary>
		/// Set by InitWithObserver; the success handlers call it directly, while the failure
		/// handlers route through KPayMgr instead.
		/// </summary>
		private IKPayObserver payObserver;
		public KPayAmazon () {
			
		}
		
		public void InitWithObserver( IKPayObserver _observer, bool dontDestroyOnLoad=true ){
			payObserver =  _observer;

			// Each call adds another subscription to every event, and Destory removes only one per
			// handler, so calling this twice delivers each event twice.
			AmazonIAPManager.itemDataRequestFailedEvent += itemDataRequestFailedEvent;
			AmazonIAPManager.itemDataRequestFinishedEvent += itemDataRequestFinishedEvent;
			AmazonIAPManager.purchaseFailedEvent += purchaseFailedEvent;
			AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulEvent;
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent += purchaseUpdatesRequestFailedEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += purchaseUpdatesRequestSuccessfulEvent;
			AmazonIAPManager.onSdkAvailableEvent += onSdkAvailableEvent;
			AmazonIAPManager.onGetUserIdResponseEvent += onGetUserIdResponseEvent;


			// Needs KPayMgr.getInstance() to be non-null, which KPayMgr.InitWithObserver ensures
			// by creating its GameObject before it builds this sender.
			KPayMgr.getInstance().gameObject.AddComponent<AmazonIAPManager>();
		}

		public void Destory(){

			AmazonIAPManager.itemDataRequestFailedEvent -= itemDataRequestFailedEvent;
			AmazonIAPManager.itemDataRequestFinishedEvent -= itemDataRequestFinishedEvent;
			AmazonIAPManager.purchaseFailedEvent -= purchaseFailedEvent;
			AmazonIAPManager.purchaseSuccessfulEvent -= purchaseSuccessfulEvent;
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= purchaseUpdatesRequestFailedEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= purchaseUpdatesRequestSuccessfulEvent;
			AmazonIAPManager.onSdkAvailableEvent -= onSdkAvailableEvent;
			AmazonIAPManager.onGetUserIdResponseEvent -= onGetUserIdResponseEvent;
		}

		public void InitAwake(){

		}

        public void AddNativePaymentObserver()
		{
			// Starts the user id request; the answer arrives later in onGetUserIdResponseEvent.
			AmazonIAP.initiateGetUserIdRequest();
		}

		public void RemoveNativePaymentObserver()
		{

		}


		public  void RequestProducts(string[] ids)
		{
			AmazonIAP.initiateItemDataRequest( ids );
		}

		// Initializes an In-App-Purchase
		public void AddPayment(string productid, int quantity, string externalTrkid, string payoutid) {
			// Only the product id is sent; quantity, externalTrkid and payoutid play no part in an
			// Amazon purchase.
			AmazonIAP.initiatePurchaseRequest(productid);
		}
		
		public void FinishTransaction(string transactionId) {

		}	
		
		#region events
		// Occurs when the item data request failed
		protected void itemDataRequestFailedEvent() 
		{	
			KPayMgr.getInstance().productsRequestDidFail( null );
		}
		
		// Occurs when the item data request returned successful
		protected void itemDataRequestFinishedEvent(List<string> unaviable, List<AmazonItem> list) 
		{
			// One product is built per returned item, in the same order; the list of unavailable
			// SKUs is not reported.
			KPayProduct[] products = new KPayProduct[list.Count];

			for(var i=0;i<list.Count;i++){
				products[i] = list[i].toKPayProduct();
			}

			if( payObserver != null ){
				payObserver.productListReceived( products );
			}
			
		}
		
		// Occurs when an In-App-Purchase fails
		protected void purchaseFailedEvent(string reason) 
		{
			KPayMgr.getInstance().productPurchaseFailedError( reason );
		}
		
		// Occurs when an In-App-Purchase is successful
		protected void purchaseSuccessfulEvent(AmazonReceipt receipt) 
		{
			payObserver.productPurchaseAwaitingConfirmation( receipt.toKPayTransaction() );
		}
		
		// Occurs when the purchase updates request failed.
		protected static void purchaseUpdatesRequestFailedEvent() 
		{			
			// No reason text is available here, so the observer receives null as the error.
			KPayMgr.getInstance().productPurchaseFailedError(null);
		}
		
		// Occurs when the purchase updates request succeeds. Each receipt returned is handed
		// to the observer for confirmation.
		protected void purchaseUpdatesRequestSuccessfulEvent(List<string> skus, List<AmazonReceipt> receipts) 
		{
			// Every returned receipt reaches the observer the same way as a fresh purchase; the
			// skus list is not read.
			foreach( AmazonReceipt receipt in receipts ){
				payObserver.productPurchaseAwaitingConfirmation( receipt.toKPayTransaction() );
			}
		}

		protected void onSdkAvailableEvent( bool param ){
			
		}
		
		protected void onGetUserIdResponseEvent( string param ){
			// Forwards to KPayMgr, which passes the id on only if it holds an observer.
			KPayMgr.getInstance().storeUserIdReceived(param);
		}
		
		#endregion

		
	
	
	}
}
