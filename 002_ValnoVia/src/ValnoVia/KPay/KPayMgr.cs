/*
 * Keeps one static payment manager. InitWithObserver creates a GameObject holding this component
 * and stores the observer; outside the editor it also picks a platform sender, KPayAmazon for
 * KPlat.AMAZON and KPayGoolge for anything else. The static request methods forward to that
 * sender. The instance methods take string results, turn JSON into KPayProduct or KPayTransaction
 * values, and pass them to the observer only when one is set. DestoryAll tears down the sender,
 * clears the static state and destroys the GameObject.
 */
using System;
using JsonFx.Json;

namespace ValnoVia.KPay
{
	using UnityEngine;
	using ValnoVia.Core;

	public class KPayMgr : MonoBehaviour
	{
		
		protected static IKPayObserver payObserver;
		protected static KPayMgr _instance;
		protected static IKPayMgr _paySender;

		public static KPayMgr getInstance(){
			return _instance;
		}
		
		/// <summary>
		/// A second call keeps the first GameObject and observer, but outside the editor it still
		/// builds and initialises a new sender.
		/// </summary>
		public static void InitWithObserver( IKPayObserver _observer, bool dontDestroyOnLoad=true ){
			if( _instance == null  ){
				var __obj = new GameObject();
				_instance = __obj.AddComponent<KPayMgr>();
				payObserver =  _observer;

				if( dontDestroyOnLoad){
					DontDestroyOnLoad(__obj);
				}
			}


			
			// A sender wherever AddPayment and FinishTransaction call one: every player but the editor.
			if( !Application.isEditor ){
				switch( KPlat.curPlat ){
					case KPlat.AMAZON:
						_paySender = new KPayAmazon();
					break;
					default:
						_paySender = new KPayGoolge();
					break;
				}

				// The instance already exists at this point, which KPayAmazon relies on when it
				// attaches its component to the manager's GameObject.
				_paySender.InitWithObserver(_observer, dontDestroyOnLoad);
			}
			
			
			
		}

		public static void DestoryAll(){
			if(_instance != null ){
				GameObject gameObject = _instance.gameObject;
				// This must run before the GameObject is destroyed, because _Destory reads
				// _instance and then clears both the static observer and the instance.
				_instance._Destory();
				DestroyObject(gameObject);
			}
		}


		void Awake(){

			// Gives the host GameObject a fixed name so that lookups by name find it.
			this.gameObject.name = "lab.KPayment";
		
		}
		
		void OnDestory(){
			_Destory();
		}

		void _Destory(){
			
			if(_instance != null ){
				RemoveNativePaymentObserver();
				if(_paySender!=null)
					_paySender.Destory();

				payObserver = null;
				_instance = null;
			}
		}
		
		/***************/
		
		public void productPurchaseAwaitingConfirmation(string json)
		{
			if( payObserver != null ){
				
				// Expects the "signature%=>%purchaseData" format that transactionFromJson splits.
				// The parse only happens when an observer exists.
				KPayTransaction temp = KPayTransaction.transactionFromJson(json);
				payObserver.productPurchaseAwaitingConfirmation( temp );
			}
		}
		
		public void productPurchaseFailedError(string error)
		{
			if( payObserver != null ){
				payObserver.purchaseFailedError( error );
			}
		}


		/// <summary>
		/// Despite the parameter name, the text is parsed as a KPayTransaction JSON object, the
		/// same way purchaseCanceled does.
		/// </summary>
		public void productPurchaseFailed(string error)
		{
			if( payObserver != null ){
				payObserver.purchaseFailed( JsonReader.Deserialize<KPayTransaction>(error) );
			}
		}
		
		public void productsReceived(string json)
		{
			Debug.Log("productsReceived......" + json);
			if( payObserver != null ){
				payObserver.productListReceived( KPayProduct.productsFromJson(json) );
			}
		}
		
		public void productsRequestDidFail(string error)
		{
			if( payObserver != null ){
				payObserver.productListRequestFailed( error );
			}
		}

		public void purchaseCanceled(string error)
		{
			if( payObserver != null ){
				payObserver.purchaseCanceled( JsonReader.Deserialize<KPayTransaction>(error) );
			}
		}
		/*****************/


		// amazon store user id callback
		public void storeUserIdReceived(string param){
			if( payObserver != null ){
				payObserver.storeUserIdReceived( param );
			}

		}

		
		#region interface
		public static void AddNativePaymentObserver()
		{

		}
		
		public static void RemoveNativePaymentObserver()
		{
	
		}
		
		/// <summary>
		/// Requests the products.
		/// </summary>
		public static void RequestProducts(string[] ids)
		{
			// Any exception from the sender, including the case where none was created, is caught
			// and logged rather than reaching the caller.
			try{
			_paySender.RequestProducts( ids );
			}catch(Exception ex){
				Debug.Log("Payment android RequestProducts exception " + ex.ToString());
			}


		}

		//////
		//external id , payout id , app username
		////
		public static void AddPayment(string productid, int quantity, string externalTrkid="",string payoutid="",string appUserName="" )
		{
			// In the editor the purchase is skipped without notice, and appUserName is never
			// forwarded in any case.
			if(!Application.isEditor)
				_paySender.AddPayment(productid, quantity, externalTrkid,  payoutid  );

		}


		public static void FinishTransaction(string transactionId)
		{
			if(!Application.isEditor)
				_paySender.FinishTransaction(transactionId);

		}

		#endregion

		
		
		#region For Unity <-> native Communications
		
		
		protected static void SetGameObjectName(string name){

		}
		

		#endregion
		
	}

}
