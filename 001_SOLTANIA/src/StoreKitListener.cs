/*
 * Handles KPay store callbacks. OnEnable registers this object as the observer. The product list
 * callback pairs server packages with store products and publishes them. A purchase awaiting
 * confirmation is posted to the server for a receipt check, and rewards are granted once it
 * passes. Each failure hides the connecting indicator and is reported with a numeric code.
 * PaymentProxy holds the shared state: payoutResponse must be filled before products arrive, and
 * the purchase path stops with an error report while PaymentProxy.allProducts is null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using ValnoVia.Adx;
using ValnoVia.KPay;
using ValnoVia.Util;


public class StoreKitListener : MonoBehaviour, IKPayObserver {
    public const string PAY_TYPE_GETLIST_ERROR = "10";
    public static Action<List<PayoutVO.Payout>> payoutListCallback;
    public static Action payoutListFailedCallback;
    /// <summary>
    /// Set to true on every OnEnable and cleared after the first product list, so the native
    /// payment observer is added once per enable.
    /// </summary>
    public static bool firstLoad;
    
    /// <summary>
    /// Keys are store product ids and values are the cents string sent as "cents" in the receipt
    /// check; a purchased id missing here makes the lookup throw before the request is sent.
    /// </summary>
    Dictionary<string, string> centsMap;

    public StoreKitListener() {
        centsMap = new Dictionary<string, string>() { 
           { "com.privetor.thg.tier3", "299" },
           { "com.privetor.thg.tier5", "499" },
           { "com.privetor.thg.tier10", "999" },
           { "com.privetor.thg.tier20", "1999" },
           { "com.privetor.thg.tier30", "2999" },
           { "com.privetor.thg.tier50", "4999" },
           { "com.privetor.thg.tier60", "9999" }
        };
    }

    static void DebugPut(string method, string msg)
    {
        HDebug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@\n"+method+"\n"+msg);
    }

    void OnEnable() {
        firstLoad = true;
        RegisterCallback();
    }


    void RegisterCallback()
    {
        KPayMgr.InitWithObserver(this, false);
    }
    
    void OnDisable() {
         // Native store objects are torn down only on iPhone players; on other platforms disabling
         // leaves them in place.
         if( Application.platform == RuntimePlatform.IPhonePlayer){
            KPayMgr.DestoryAll();
         }
    }
    public void storeUserIdReceived(string param) {

    }
    
    public void purchaseFailedError(string error) {
        MainContainer.ShowConnecting(false);
    }
    
    public void productListReceived(KPayProduct[] allProducts) {
        KDebug.Log("productListReceived:{0}",allProducts);
        
        PaymentProxy.SetProducts(allProducts);
        PaymentProxy.payoutList = new List<PayoutVO.Payout>();
        // Keeps the server's package order: each package whose itunes_productid matches a store
        // product takes the store's formatted price and is added. Packages with no match are left
        // out, and a product id listed twice adds its package twice.
        for(int i = 0;i < PaymentProxy.payoutResponse.result.packages.Count;i++) {
            for(int j = 0;j < allProducts.Length;j++) {
                if(PaymentProxy.payoutResponse.result.packages[i].itunes_productid == allProducts[j].productIdentifier) {
                    PaymentProxy.payoutResponse.result.packages[i].price = allProducts[j].formattedPrice;
                   PaymentProxy.payoutList.Add(PaymentProxy.payoutResponse.result.packages[i]);
                }
            }
        }
        PaymentProxy.CallSendNotification("module_payment", PaymentProxy.allProducts);
        MainContainer.ShowConnecting(false);
        if(firstLoad == true) {
            KPayMgr.AddNativePaymentObserver();
            firstLoad = false;
        }
        HDebug.Log("received total products: " + allProducts.Length);
    }
    
    public void productListRequestFailed(string error) {
        MainContainer.ShowConnecting(false);
        if(payoutListFailedCallback != null) {
            payoutListFailedCallback();
        }
        // List failures are reported under the fixed code "1000", after any registered failure
        // callback has run.
        ServerProxy.ReportClientError(error,"1000",false);
    }
    
    public void purchaseCanceled(KPayTransaction transaction) {
        MainContainer.ShowConnecting(false); 
        // Cancel codes are offset by 2000, so an error_code of 5 is reported as "2005"; the
        // failure path below uses 3000, giving "3005".
        ServerProxy.ReportClientError(transaction.ToString(),(2000+transaction.error_code).ToString(),false);
    }
    
    public void purchaseFailed(KPayTransaction transaction) {
        HDebug.Log("productListRequestFailed: " + transaction.ToString());
        MainContainer.ShowConnecting(false);  
        ServerProxy.ReportClientError(transaction.ToString(),(3000+transaction.error_code).ToString(),false);
    }

    /// <summary>
    /// Picks a fixed dollar amount for the cncardgame tier ids and scales it by 100 when isCents
    /// and by 0.63 when isNet. For tier20 with both flags true, 19.99 * 100 * 0.63 is about
    /// 1259.37; with both flags false it is 19.99. Any other id leaves amount at 0 and returns "0".
    /// </summary>
    public string GetNanigansProductValue(string productid, bool isNet = true, bool isCents = true)
    {
        float amount = 0.0f;
        float net = isNet ? 0.63f : 1;
        float cent = isCents ? 100 : 1;        
        if(productid == "com.privetor.cncardgame.tier20")
        {
            amount = 19.99f;
        }
        else if(productid == "com.privetor.cncardgame.tier30")
        {
            amount = 29.99f;
        }
        else if(productid == "com.privetor.cncardgame.tier50")
        {
            amount = 49.99f;
        }
        else if(productid == "com.privetor.cncardgame.tier5")
        {
            amount = 4.99f;
        }
        else if(productid == "com.privetor.cncardgame.tier60")
        {
            amount = 99.99f;
        }
        else if(productid == "com.privetor.cncardgame.tier10")
        {
            amount = 9.99f;
        }
        if(productid == "com.privetor.cncardgame.tier3")
        {
            amount = 2.99f;
        }
        return (amount*cent*net).ToString();
    }
    
    //服务器验证前返回
    public void productPurchaseAwaitingConfirmation(KPayTransaction transaction) {
        HDebug.Log("Purchase successful:" + transaction.ToString());
        MainContainer.ShowConnecting(false);      
        // Without the product list there is no price to send, so the purchase is reported with
        // code "1000" and the transaction is not finished.
        if(PaymentProxy.allProducts == null)
        {
            ServerProxy.ReportClientError("productPurchaseAwaitingConfirmationEvent failed:  PaymentProxy.allProducts is null","1000",false);
            return;
        }
        KPayProduct product = PaymentProxy.allProducts.Find(p => (p.productIdentifier == transaction.productIdentifier));
        // A transaction for a product not in the list also returns without finishing.
        if(product == null) { return; }
        Dictionary<string, string> param = null;
        decimal d = new decimal(0);
        // A price that does not parse as currency is only logged; the request still sends the raw
        // price string.
        if(!Decimal.TryParse(product.price,NumberStyles.Currency
             ,null,out d))
        {
            HDebug.Log("Payment parse cents error!!!!!!!!!!");
        }
        HDebug.Log("transaction.productIdentifier = "+transaction.productIdentifier);
        param = new Dictionary<string, string>(){
                    {"action","PayService.verifyReceipt"},
                    {"cents",centsMap[transaction.productIdentifier]},
                    {"price",product.price.ToString()},
                    {"response-data",transaction.purchaseData},
                    {"response-signature",transaction.dataSignature},
                    {"externalTrkid",transaction.externalTrkid},
                    {"payoutid",transaction.payoutid},
                    {"productid",transaction.productIdentifier}
                };
        
        // The reply's result["success"] decides the outcome: "true" and "alreadyactivated" finish
        // the transaction and grant rewards, "false" only finishes it, and any other value leaves
        // the transaction open.
        DServerConnection.instance.Post<PayResultVO>("api/pay/verifyreceipt.php", param, delegate(PayResultVO payResponse){
            HDebug.Log("Pay response returned");
            switch (payResponse.result["success"]) {
                case "true":
                case "alreadyactivated":                    
                    if (payResponse.couponReward != null) {
                        ApplicationFacade.Instance.SendNotification("paymentShowCouponRewards", payResponse.couponReward);
                    }
                    KPayMgr.FinishTransaction(transaction.transactionIdentifier);
                    if(transaction.productIdentifier == "com.privetor.thg.tier3") {
                        ApplicationFacade.Instance.SendNotification("module_buy_gems");
                    }
                    PaymentProxy.CallSendNotification("payment_update_gems", payResponse.gems);
                    if(payResponse.card != null) {
                        PaymentProxy.CallSendNotification("payment_show_card", payResponse.card);
                    }
                    //SODA接入
                    try
                    {
                        SODAImpl.Instance.PurchaseVerified(transaction);
                    }
                    catch(Exception e)
                    {
                        ServerProxy.ReportClientError("SODA PurchaseVerify exception"+e.Message,"100002",false);
                    }
                    // Both flags are false, so the sale is sent as the gross dollar amount.
                    ADX.SendAdXEvent("Sale", GetNanigansProductValue(product.productIdentifier, false, false).ToString(), "USD");
                    break;
                case "false":
                    HDebug.Log("Payment Server Return Error");
                    KPayMgr.FinishTransaction(transaction.transactionIdentifier);
                    break;
            }
        }, null);         
    }
}
