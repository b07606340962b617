/*
 * Shows an item purchase dialog whose quantity lives only in the currentCount label text.
 * SetContent fills name, description and icon from the item id and seeds that count. The plus and
 * minus long-press handlers step the count, clamp it and refresh the total price. Buying raises
 * closeHandler, then starts payment if the player's resource of the item's cost type is below the
 * total, otherwise asks the item proxy to buy the count.
 */
using PrideRo;
using System;
using UnityEngine;

public class BuyMultiItemView : MonoBehaviour {

    public EXT_UITexture icon;
    public OTA_UITexture otaIcon;
    public UILabel name;
    public UILabel desc;
    public UILabel num;
    public GameObject UseButton;
    public GameObject closeObj;
    public UILabel totalPrice;
    public UILabel currentCount;
    public UILongPresser btn_plus;
    public UILongPresser btn_minus;


    ItemVO data;
    /// <summary>
    /// Each press step is the truncated 1.1 raised to the int in args.data, e.g. 0 gives 1, 7 gives
    /// 1 (1.95), 8 gives 2 (2.14).
    /// </summary>
    float mFactor = 1.1f;
    public event EventHandler<System.EventArgs> closeHandler;

	// Use this for initialization
    void Awake()
    {
        UIEventListener.Get(UseButton).onClick = new UIEventListener.VoidDelegate(BuyClick);
        btn_plus.updateHandler += OnPlusPress;
        btn_minus.updateHandler += OnMinusPress;
    }

    public void OnPlusPress(object sender, SimpleEventArgs args)
    {

        int v = (int)args.data;

        // The count is read back from the label, and the clamp keeps it within 1 to 99 even for
        // large steps.
        int val = Convert.ToInt32(currentCount.text) + (int)Mathf.Pow(mFactor,v);
        currentCount.text = Mathf.Clamp(val, 1, 99).ToString();
        UpdateCost();
    }
    public void OnMinusPress(object sender, SimpleEventArgs args)
    {
        int v = (int)args.data;
        int val = Convert.ToInt32(currentCount.text) - (int)Mathf.Pow(mFactor, v);
        currentCount.text = Mathf.Clamp(val, 1, 99).ToString();
        UpdateCost();
    }

    public void UpdateCost()
    {
        int count = Convert.ToInt32(currentCount.text);
        // Needs data from SetContent; the total is unit price times count.
        Utils.SetLabel(totalPrice, data.GetPriceNormal() * count);
    }

	void OnEnable () {
	
	}

    void Update()
    {
    }

    void Start()
    {
    }

    public void onCloseClick()
    {
        if (closeHandler != null)
        {
            closeHandler(this, null);
        }

    }

    public void SetContent(ItemVO item, int defaultCount = 1)
    {
        data = item;
        name.text = DataStr.getString("item.name." + item.itemId);
        desc.text = DataStr.getString("item.desc." + item.itemId);
        num.text = "x1";
        // OTA items load the icon from the url filled by ItemPathConfig; others use a local
        // texture path.
        if (ResourcePathConfig.IsOTAItem(item.itemId))
        {
            string bundle = string.Empty;
            string asset = string.Empty;
            string url = string.Empty;
            ResourcePathConfig.ItemPathConfig(1, item.itemId, ref bundle, ref asset, ref url);
            otaIcon.SetMiscRes(url, false, AssetPoolId.DEFAULT);
        }
        else
        {
            icon.setTexturePath(TextureManager.Instance.GetItemPath(item.itemId.ToString()));
        }

        // defaultCount is shown as given, without the 1 to 99 clamp the buttons apply.
        currentCount.text = defaultCount.ToString();
        UpdateCost();
    }

    public void BuyClick(GameObject obj)
    {

        SoundHelper.PlaySFX("UI/Button/Tap");
        // The dialog closes before the funds check, so it closes on both outcomes.
        this.onCloseClick();
        int count = Convert.ToInt32(currentCount.text);
        int cost = data.GetPriceNormal() * count;
        PlayerInfoProxy playInfoProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
        int userResource = playInfoProxy.GetResourceByName(data.GetCostType());
        // When short, only the payment flow opens and nothing is bought.
        if (userResource < cost)
        {
            PaymentProxy paymentProxy = ApplicationFacade.Instance.RetrieveProxy("PaymentProxy") as PaymentProxy;
            paymentProxy.Payouts();
            return;
        }
        ItemProxy proxy = PureMVC.Patterns.Facade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        proxy.BuyItems(data.itemId, count);

    }

   
}
