/*
 * Defines the store-neutral product and transaction records used by the payment code, and the ways
 * they are built. AmazonExtension copies fields from the Amazon plugin's item and receipt types.
 * The static JSON helpers parse text from the native side: productsFromJson reads an array of
 * objects with fixed keys. transactionFromJson reads a two-level format: a signature and a
 * purchase JSON joined by "%=>%", where the purchase's developerPayload holds three parts joined
 * by "@=>@".
 */
using System.Collections.Generic;
using JsonFx.Json;

namespace ValnoVia.KPay
{
	public static class AmazonExtension {

		public static KPayProduct toKPayProduct(this AmazonItem item){
			// Amazon supplies a single price string, so it fills both price and formattedPrice;
			// currencySymbol and currencyCode stay null.
			KPayProduct product = new KPayProduct(){
				productIdentifier = item.sku,
				title = item.title,
				price = item.price,
				formattedPrice = item.price,
				description = item.description,
				type = item.type
			};

			return product;

		}

		public static KPayTransaction toKPayTransaction(this AmazonReceipt item){
			// The receipt token goes into base64EncodedTransactionReceipt; transactionIdentifier,
			// quantity and the signature fields keep their defaults.
			KPayTransaction transaction = new KPayTransaction(){
				productIdentifier = item.sku,
				type = item.type,
				startDate = item.subscriptionStartDate,
				endDate = item.subscriptionEndDate,
				base64EncodedTransactionReceipt = item.token
			};
		
			return transaction;
			
		}
	}


	public class KPayProduct  {
		public string productIdentifier;
		public string title;
		public string description;
		public string price;
		public string currencySymbol;
		public string currencyCode;
		public string formattedPrice;
		public string type;
	
		public KPayProduct(){
	
		}
	
		public static KPayProduct[] productsFromJson( string json ){
	
			List<KPayProduct> result = new List<KPayProduct>();
			object[] temp = JsonReader.Deserialize<object[]>(json);
	
			// Each array element must be a JSON object with productId, title, description and
			// price keys. A missing key throws KeyNotFoundException, and a non-object element
			// fails the cast.
			foreach( Dictionary<string,object> item in temp){
				KPayProduct product = new KPayProduct();
				product.productIdentifier = item["productId"].ToString();
				product.title = item["title"].ToString();
				product.description = item["description"].ToString();
				product.price = item["price"].ToString();
				product.formattedPrice = item["price"].ToString();
				// Takes the first character of the price text, so "$0.99" gives "$". A symbol
				// placed after the number, as in "0,99 €", yields "0", and an empty price throws
				// IndexOutOfRangeException.
				product.currencySymbol = item["price"].ToString()[0].ToString();
				result.Add(product);
			}
	
			return result.ToArray();
	
		}
	
		public static KPayProduct productFromJson( string json ){
			
			KPayProduct product = JsonReader.Deserialize<KPayProduct>(json);
	
			return product; 
		}
	
	
		public override string ToString()
		{
			return string.Format("<KPayProduct>\n" +
				"ID: {0}\n" +
				"Title: {1}\n" +
				"Description: {2}\n" +
				"Price: {3}\n" +
				"Currency Symbol: {4}\n" +
				"Formatted Price: {5}\n" +
				"Currency Code: {6}", 
				productIdentifier, title, description, price, currencySymbol, formattedPrice, currencyCode
			);
		}
	
	}
	
	
	public class KPayTransaction {
	
		public string productIdentifier;
		public string transactionIdentifier;
		public string base64EncodedTransactionReceipt;
		public int quantity;
		public int error_code;
		public string error_string;

		public string dataSignature;
		public string purchaseData;

		public string externalTrkid;
		public string payoutid;

		public string startDate;
		public string endDate;
	
		public string type;

		public KPayTransaction(){
	
		}
	
		public static KPayTransaction[] transactionsFromJson( string json ){
	
			KPayTransaction[] result = JsonReader.Deserialize<KPayTransaction[]>(json);
	
			return result;
	
		}
	
		public static KPayTransaction transactionFromJson( string json ){
	
			UnityEngine.Debug.Log("KPayTransaction....json...." + json);

			// The input must contain "%=>%": temp[0] becomes the signature and temp[1] the
			// purchase JSON. Without the separator, reading temp[1] throws
			// IndexOutOfRangeException; text after a second separator is ignored.
			string[] temp = json.Split(new string[]{"%=>%"},System.StringSplitOptions.None);
			UnityEngine.Debug.Log("KPayTransaction....dataSignature...." + temp[0]);
			UnityEngine.Debug.Log("KPayTransaction....purchaseData...." + temp[1]);
			KPayTransaction transaction = new KPayTransaction();
			transaction.dataSignature = temp[0];
			transaction.purchaseData = temp[1];

			UnityEngine.Debug.Log("paymnet data:" + transaction.purchaseData );
			// purchaseData must be a flat JSON object whose values read as strings and which has
			// purchaseToken and developerPayload keys; the token becomes transactionIdentifier.
			Dictionary<string,string> dict =  JsonReader.Deserialize<Dictionary<string,string>>( transaction.purchaseData );

			transaction.transactionIdentifier = dict["purchaseToken"];

			// Example: developerPayload "trk1@=>@pay7@=>@coins100" gives externalTrkid "trk1",
			// payoutid "pay7" and productIdentifier "coins100", matching the order
			// KPayGoolge.AddPayment writes. Fewer than three parts throws.
			string[] temp2 = dict["developerPayload"].Split(new string[]{"@=>@"},System.StringSplitOptions.None);
			UnityEngine.Debug.Log("KPayTransaction....productIdentifier...." + temp2[2]);
			UnityEngine.Debug.Log("KPayTransaction....externalTrkid...." + temp2[0]);
			UnityEngine.Debug.Log("KPayTransaction....payoutid...." + temp2[1]);
			transaction.productIdentifier = temp2[2];
			transaction.externalTrkid = temp2[0];
			transaction.payoutid = temp2[1];

			return transaction;
		
		}
	
		public override string ToString()
		{
			return string.Format("<KPayProduct> ID: {0}, quantity: {1}, transactionIdentifier: {2} base64EncodedTransactionReceipt:{3}", 
				productIdentifier, quantity, transactionIdentifier, base64EncodedTransactionReceipt
			);
		}
	
	}
}
