/*
 * Shows one shop entry and the quantity to buy. Assigning Data fills in the name, description,
 * owned count, discount rate, total cost and icon, and starts a countdown when the item is on
 * discount. The long-press plus and minus buttons change the quantity, which is kept as text in
 * inputCount and clamped to 1..99, and every change recomputes the price labels. The Buy click
 * passes the item and quantity to buyHandler, which the owning list assigns. Timer beats refresh
 * the countdown and hide the discount badge when it reaches zero.
 */
using System;
using UnityEngine;
using PrideRo;

public class ShopItem : MonoBehaviour
{
	
	public delegate void BuyHandle(ItemVO item,int count);
	public UILabel inputCount;
	public UILabel lb_name;
	public UILabel lb_desc;
	public UILabel lb_own;
	public UILabel lb_price;
	public UILabel lb_finalPrice;
	public UILabel lb_discount;
	public UILabel lb_downcount;
	public UISprite costIcon;
	public GameObject go_ad;
	public EXT_UITexture icon;
	public OTA_UITexture otaIcon;
	public DownCounting go_timer;
	
	private ItemVO mData;
	
	public BuyHandle buyHandler;
	
	private int price;
	private int finalPrice;
	
	/// <summary>
	/// Base for the long-press step: each update adds or removes 1.1 raised to the press value,
	/// truncated to an int.
	/// </summary>
	private float mFactor = 1.1f;

	public UILongPresser btn_plus;
	public UILongPresser btn_minus;
	public GameObject btn_buy;
	
	// Use this for initialization
	public void Awake()
	{
		inputCount.text = "1";
		btn_plus.updateHandler += OnPlusPress;
		btn_minus.updateHandler += OnMinusPress;
		go_timer.updateHandler += OnTimerBeat;
		PrideRo.Utils.BindButtonClickEvent(btn_buy, "Buy", gameObject);
	}
	/// <summary>
	/// The icon texture is unloaded while disabled and reloaded by OnEnable through setIcon, which
	/// does nothing until Data has been set.
	/// </summary>
	void OnDisable()
	{
		TextureHelper.UnloadTexture(icon);
	}
	
	
	public ItemVO Data
	{
		get
		{
			return mData;
		}
		set
		{
			mData = value;
			
			ParsePrice();
			
			lb_name.text = DataStr.getString("item.name." + mData.itemId);
			lb_desc.text = DataStr.getString("item.desc." + mData.itemId);
			bool isPersonal = mData.guild == 0;
			string owndesc = string.Empty;
			if(isPersonal)
			{
				owndesc = DataStr.getString("item.youInventoryHave");
			}
			else
			{
				owndesc = DataStr.getString("item.yourGuildHave");
			}
			lb_own.text = owndesc + " [ff8800]" + mData.itemCount + "[-]";
			
			// The rate is the discount over the normal price, truncated. For example, a discount
			// of 20 on a normal price of 80 gives 25, shown as -25%.
			int rate = (int)(mData.discount * 100f / mData.GetPriceNormal());
			PrideRo.Utils.SetLabel(lb_discount,"-" + rate + "%");
			UpdateCost();
			setIcon();
			bool showAD = mData.AtDiscount();
			go_ad.SetActive(showAD);
			
			// The countdown is started and drawn only for discounted items.
			if(showAD)
			{
				go_timer.timeSecs = mData.discountCountdown;
				_UpdateTimer();
			}
		}
	}
	
	void OnEnable(){
		setIcon();
	}
	
	public void setIcon()
	{
		if(mData == null)
		{
			return;
		}
		// Items flagged as OTA get their resource path from ResourcePathConfig. All others use the
		// item-id path from TextureManager.
		if(ResourcePathConfig.IsOTAItem(mData.itemId))
		{
			string bundleName = string.Empty;
			string assetName = string.Empty;
			string resPath = string.Empty;
			ResourcePathConfig.ItemPathConfig(1, mData.itemId, ref bundleName, ref assetName, ref resPath);
			otaIcon.SetMiscRes(resPath, false, AssetPoolId.DEFAULT);
		}
		else
		{
			icon.setTexturePath(TextureManager.Instance.GetItemPath(mData.itemId.ToString()), false);
		}
	}
	
	private void ParsePrice()
	{
		if(mData != null)
		{
			string costType = mData.GetCostType();
			// Only the "gems" cost type sets a sprite. Any other type keeps the prefab's sprite,
			// which is still resized.
			switch(costType)
			{
			case "gems":
				costIcon.spriteName = "common_icon_gems";
				break;
			}
			costIcon.MakePixelPerfect();
		}
	}
	
	public void OnPlusPress(object sender, SimpleEventArgs args)
	{
		int val = (int)args.data;
		// Values 0 to 7 add 1 (1.1^7 is about 1.95), value 8 adds 2 (about 2.14), and value 25
		// adds 10 (about 10.8).
		int num = System.Convert.ToInt32(inputCount.text) + (int)Mathf.Pow(mFactor,(float)val);
		inputCount.text = Mathf.Clamp(num, 1, 99).ToString();
		UpdateCost();
	}
	
	public void OnMinusPress(object sender, SimpleEventArgs args)
	{
		int val = (int)args.data;
		int num = System.Convert.ToInt32(inputCount.text) - (int)Mathf.Pow(mFactor,(float)val);
		inputCount.text = Mathf.Clamp(num, 1, 99).ToString();
		UpdateCost();
	}
	
	void Buy()
	{
		SoundHelper.PlaySFX ("UI/Button/Tap", 1);
		if(buyHandler != null)
		{
			buyHandler(mData,InputCount);
		}
	}
	
	public int InputCount
	{
		get
		{
			// Reads the quantity text directly. OnSubmit replaces unparseable text with 1 but does
			// not clamp, so a typed 500 stays 500 until plus or minus is used.
			return System.Convert.ToInt32(inputCount.text);
		}
	}
	
	public void OnSubmit()
	{
		int numValue = 1;
		if(!Int32.TryParse(inputCount.text,out numValue))
			numValue = 1;
		inputCount.text = numValue.ToString();
		
		UpdateCost();
	}
	
	public void UpdateCost()
	{
		// Both totals multiply a unit price by the quantity. For example, normal 80, sale 60 and
		// quantity 3 give 240 and 180.
		int c = System.Convert.ToInt32(inputCount.text);
		PrideRo.Utils.SetLabel(lb_price,(object)(mData.GetPriceNormal() * c));
		PrideRo.Utils.SetLabel(lb_finalPrice,(object)(mData.GetPriceSale() * c));
	}
	
	public void OnTimerBeat(object sender, SimpleEventArgs args)
	{
		_UpdateTimer();
		//if time out, stop
		if(go_timer.timeSecs == 0)
		{
			_StopAd();
		}
	}
	
	private void _StopAd()
	{
		UpdateCost();
		go_ad.SetActive(false);
	}
	
	private void _UpdateTimer()
	{
		Utils.SetLabel(lb_downcount,go_timer.GetFormatTimerWithDay());
		// With less than an hour left the countdown turns yellow; otherwise it is cyan.
		lb_downcount.color= go_timer.timeSecs < 3600 ? Color.yellow : Color.cyan;
	}
}
