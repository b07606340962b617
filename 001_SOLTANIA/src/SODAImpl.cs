/*
 * Connects the game to an offer-wall service through the inherited SODA base class, using one
 * long-lived component. Startup calls DoInit, which configures test or live access from bDevelop
 * and then initialises the base class. OnBombClick opens the offer wall, and PurchaseVerified
 * turns a store purchase's JSON into a transaction and logs it as revenue. The base class's
 * callbacks pass rewards to SodaProxy for redemption and set the flag behind bombVisual.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SODAImpl : Privetor.PrivetorSODA
{
    /// <summary>
    /// Set either by Instance's lazy creation or by the first Awake to run; later instances never
    /// replace it.
    /// </summary>
    static SODAImpl _instance;
    private string _playerId;
    private bool _bombVisual;
    public static SODAImpl Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("PrivetorSoda");
                // AddComponent runs Awake at once, so Awake has already stored this component
                // before the assignment repeats it.
                _instance = go.AddComponent<SODAImpl>();
            }

            return _instance;
        }

    }

    /// <summary>
    /// Stays false until the first visibility callback arrives and is only changed there.
    /// </summary>
    public bool bombVisual
    {
        get
        {
            return _bombVisual;
        }
        
    }

    public string playerId
    {
        get
        {
            return _playerId;
        }
        set
        {
            _playerId = value;
        }
        
    }

    void Awake()
    {
        UnityEngine.Debug.Log("Soda Awake");
        if (_instance == null)
            _instance = this;
        // Keeps the component alive across scene loads so that callbacks still reach it.
        DontDestroyOnLoad(gameObject);
    }
    public bool bDevelop;
    public void DoInit ()
    {
        // Nothing is configured in the editor; SODAConfig must run before SODAInit.
        if( !Application.isEditor )
        {
                if( bDevelop )
                    IncreaseLogging();
                Debug.Log("bDevelop = " + bDevelop);
                if( bDevelop )
                {
                    SODAConfig("YOUR_APP_ID", "YOUR_SANDBOX_APP_SECRET", "https://api-sandbox.offers-service.example");          
                }
                else
                {
                    SODAConfig("YOUR_APP_ID", "YOUR_LIVE_APP_SECRET", "https://api.offers-service.example");          
                }
                SODAInit();
        }
    }

    public void OnBombClick()
    {
        SODAStartGUI();
    }
    public void IncreaseLogging()
    {
        // Uses JNI to raise the Java loggers for Apache HTTP traffic to FINEST, which works only
        // on Android.
        AndroidJavaClass logClass = new AndroidJavaClass("java.util.logging.Level");
        AndroidJavaObject myLevel = logClass.CallStatic<AndroidJavaObject>("parse", "FINEST");

        AndroidJavaClass loggerClass = new AndroidJavaClass("java.util.logging.Logger");
        AndroidJavaObject logger = loggerClass.CallStatic<AndroidJavaObject>("getLogger", "org.apache.http.wire");
        logger.Call("setLevel", myLevel);
        logger = loggerClass.CallStatic<AndroidJavaObject>("getLogger", "org.apache.http");
        logger.Call("setLevel", myLevel);
    }

    public void PurchaseVerified(ValnoVia.KPay.KPayTransaction transaction)
    {
        // Any of the seven keys missing throws KeyNotFoundException, and then no revenue is
        // logged.
        Dictionary<string, string> dic = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, string>>(transaction.purchaseData);
        Privetor.PrivetorTransactionData kts = new Privetor.PrivetorTransactionData();        
        kts.PackageName = dic["packageName"];
        kts.OrderId = dic["orderId"];
        kts.ProductId = dic["productId"];
        kts.DeveloperPayload = dic["developerPayload"];
        kts.PurchaseTime = dic["purchaseTime"];
        kts.PurchaseState = dic["purchaseState"];
        kts.PurchaseToken = dic["purchaseToken"];
        ValnoVia.Util.KDebug.Log("KPayTransaction jsonString:{0}", dic.toJson());
        SODALogRevenue(kts);
    }

    #region SODA_Callbacks

    protected override void SODAOnReward(string message)
    {
        UnityEngine.Debug.Log("Privetor SODA Reward Redeemed: " + message);
        Dictionary<string, string> dic = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, string>>(message);
        String signature = dic["signature"];
        String receipt = dic["receipt"];

        // If the proxy is not registered, the as-cast gives null and Redeem throws.
        SodaProxy sodaProxy = ApplicationFacade.Instance.RetrieveProxy("SodaProxy") as SodaProxy;
        sodaProxy.Redeem(signature, receipt);   
    }
    protected override void SODAOnVisibilityChange(string message)
    {
        UnityEngine.Debug.Log("Privetor SODA Visibility Changed: " + message);
        // The message must hold a boolean "visible" key.
        Dictionary<string, bool> dic = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, bool>>(message);
        _bombVisual = dic["visible"];
    }
    protected override void SODAOnCertificateExpired(string message)
    {
        UnityEngine.Debug.Log("Privetor SODA Player Certificate Expired: " + message);
    }
    #endregion SODA_Callbacks
}
