/*
 * Loads the payment offers for the module currently on top of the module stack. Results are kept
 * in static fields that other code reads without a proxy instance. Payouts posts the source;
 * PayOutCallBack stores the reply, announces it as "payment_manifest", shows the connecting
 * indicator and asks KPayMgr for the details of its product ids. SetProducts is the static entry
 * point that stores a product list.
 */
using System;
using System.Collections.Generic;
using ValnoVia.KPay;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class PaymentProxy : Proxy
{
    /// <summary>
    /// PureMVC name
    /// </summary>
    public new const string NAME         = "PaymentProxy";
    public static string focusId = string.Empty;
    
    /// <summary>
    /// Re-enable pay service to post
    /// </summary>
    public const bool PAY_SERVICE_POST = true;

    /// <summary>
    /// Instance of recieved payout from server
    /// </summary>
    public static PayoutVO payoutResponse ;

    /// <summary>
    /// All products of kpay service
    /// </summary>
    public static List<KPayProduct> allProducts;

    /// <summary>
    /// All payout list of kpay service
    /// </summary>
    public static List<PayoutVO.Payout> payoutList;

    public PaymentProxy() : base(NAME) { }

    /// <summary>
    /// Set all products of kpay service, used to product list command manually.
    /// </summary>
    /// <param name="pds"></param>
    public static void SetProducts(KPayProduct[] pds)
    {
        // A fresh list is created on every call, replacing the previous one. A null array
        // therefore leaves an empty list rather than null.
        allProducts = new List<KPayProduct>();
        if (pds != null)
        {
            for (int i = 0; i < pds.Length; i++)
            {
                allProducts.Add(pds[i]);
            }
        }
    }

    /// <summary>
    /// Post PURE MVC notification to gobal app facade
    /// </summary>
    /// <param name="notification">PURE MVC notification string</param>
    /// <param name="data">PURE MVC notification body</param>
    public static void CallSendNotification(string notification, Object data)
    {
        // This lets static code send notifications through the global ApplicationFacade, since
        // static members have no proxy instance to call SendNotification on.
        ApplicationFacade.Instance.SendNotification(notification, data);
    }

    /// <summary>
    /// Query all payouts from payment service based on the source.
    /// </summary>
    public void Payouts()
    {
        ModuleStackProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
        // The source is whichever module is on top of the stack when the request is sent.
        // ModuleStackProxy must be registered with the facade.
        string source = proxy.PeekModule();
        
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("action", "PayService.payouts");
        postData["source"] = source;
        DServerConnection.instance.Post<PayoutVO>("api/pay/payouts.php", postData, PayOutCallBack);
    }

    /// <summary>
    /// Process payouts callback from kpay payment service
    /// </summary>
    /// <param name="payoutResponse"></param>
    public void PayOutCallBack(PayoutVO payoutResponse)
    {
        // The parameter hides the static field of the same name, which is why the assignment is
        // class-qualified. The field is set before the notification so listeners can already read
        // it.
        PaymentProxy.payoutResponse = payoutResponse;
        SendNotification("payment_manifest", payoutResponse);
        MainContainer.ShowConnecting(true);
        ValnoVia.KPay.KPayMgr.RequestProducts(payoutResponse.ProductIds());
    }
}
