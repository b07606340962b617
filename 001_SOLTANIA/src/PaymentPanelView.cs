/*
 * Runs the gem purchase panel. SetContent rebuilds one PaymentItem per package and selects either
 * the focus product or the first package that offers a card. Selecting an item redraws the right
 * side with month-card figures, or with the free card, tips, offer badge and reward icons. Buy,
 * close and card clicks go to actionHandler as named actions. pvo keeps the last payout, and its
 * package indexes match itemList because the items are created in package order.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ValnoVia.Core;
using ValnoVia.KPay;
using PrideRo;

public class PaymentPanelView : MonoBehaviour
{
	public PaymentItem itemPrefab;
	public ItemObj itemObjPrefab;
	
	public UILabel				lb_userGems;
	public UILabel				lb_titleFree;
	public UIImageButton	        btn_close;
	public UIImageButton			btn_buy;
	public GameObject go_buy_highlight;

	public GameObject go_cardRoot;
	public Card cardPrefab;
	private Card card;

	public UILabel midTip;
	public UILabel bottomTip;
	
	//month card
	public GameObject monthlyCardDescPanel;
	public GameObject normalDescPanel;
	public UILabel monthlycardDesc;
	public UILabel daygemlabel;
	
	public UILabel onceGemslabel;
	public UILabel dailyGemslabel;
	public UILabel totalGemslabel;
	
	public UIDraggablePanel dragPanel;
	public UITable table;

	public UIGrid grid;
	
	public UISprite offerLight;
	public UILabel offerLab;

	public UISprite free;

    public GameObject couponRewardPrefab;
    public CouponReward couponReward;

	public IActionHandler actionHandler;
	
	private List<PaymentItem> itemList = new List<PaymentItem>();
	private List<ItemObj> itemObjList = new List<ItemObj>();

    private PaymentItem mActiveItem;
	public PaymentItem ActiveItem
    {
        get 
        {
            return mActiveItem;
        }
        
        // Walks every item. Each item other than the chosen one gets SetActive(true) and is
        // deselected, while the chosen one gets SetActive(false) and fills the right panel. A
        // value not in the list deselects every item and leaves the panel unchanged.
        set 
        {
            mActiveItem = value;
            foreach (PaymentItem each in itemList)
            {
                each.SetActive(each != value);
                if (mActiveItem != each)
                {
                    each.SelectedHandler(false);
                }
				if (each == value)
				{
					UpdateRightPanel(each);
				}
            }
        }
    }
	
	void Awake()
	{
		// The card is made once and reused for every selection; tapping it asks actionHandler for
		// card details.
		card = Instantiate(cardPrefab) as Card;
		card.transform.parent = go_cardRoot.transform;
		card.transform.localScale = new Vector3(0.55f, 0.55f, 1);
		card.transform.localPosition = Vector3.zero;
		UIEventListener.Get(card.gameObject).onClick = OnClickFreeCard;
	}

	#region event
	void Start ()
	{
		PrideRo.Utils.BindButtonClickEvent(btn_close.gameObject, "OnCloseClick", this.gameObject);
		PrideRo.Utils.BindButtonClickEvent(btn_buy.gameObject, "OnBuyClick", this.gameObject);
        // The coupon reward is created as a child of the panel at z -500 and starts hidden.
        couponReward = (Instantiate(couponRewardPrefab) as GameObject).GetComponent<CouponReward>();
        couponReward.transform.parent = transform;
        couponReward.transform.localScale = Vector3.one;
        couponReward.transform.localPosition = new Vector3(couponReward.transform.localPosition.x,
            couponReward.transform.localPosition.y, -500);
        couponReward.gameObject.SetActive(false);
	}

	public void SetContent(PayoutVO payoutResponse)
	{
        // A null response returns before clearing, so the previous items stay on screen.
        if (payoutResponse == null)
        {
            return;
        }
		MainContainer.ShowScreenMask(false);
		pvo = payoutResponse;
		ClearEventsList();

        if (payoutResponse.result.packages.Count > 0)
        {
            PayoutVO.Payout package = payoutResponse.result.packages[0];
            // When the first package is a month card that can't be bought, swapping each
            // neighbouring pair in turn moves it to the end of the list. For example, [M, A, B]
            // becomes [A, M, B] and then [A, B, M]. The response's own list is reordered in place.
            if (package.isMonthCard && !package.canBuy)
            {
                for (int i = 0; i < payoutResponse.result.packages.Count; i++)
                {
                    int next = i + 1;
                    if (next < payoutResponse.result.packages.Count)
                    {
                        PayoutVO.Payout temp = payoutResponse.result.packages[next];
                        payoutResponse.result.packages[next] = payoutResponse.result.packages[i];
                        payoutResponse.result.packages[i] = temp;
                    }
                }
            }
        }
        foreach (PayoutVO.Payout package in payoutResponse.result.packages)
		{
			PaymentItem item = Instantiate(itemPrefab) as PaymentItem;
            item.transform.parent = table.gameObject.transform;
			item.transform.localPosition = new Vector3(0,0,0);
			item.transform.localScale = new Vector3(1,1,1);
            item.SetContents(package);
            item.onGemsItemClick = OnItemClick;
            itemList.Add(item);
        }

        // With no focus id, the first package with a card is selected, or index 0 if none has one,
        // so at least one package is assumed.
        if (!String.IsNullOrEmpty(PaymentProxy.focusId))
        {
            SetFoucItem(PaymentProxy.focusId);
        }
        else
        {
            OnItemClick(itemList[GetFirstItemIDHaveCard()]);
        }

        // Setting repositionNow lets the table lay out the new items; the scroll panel then goes
        // back to its start.
        table.repositionNow = true;
        dragPanel.ResetPosition();
	}

    public void ClearEventsList()
    {
        table.Reposition();
        dragPanel.ResetPosition();
        foreach (PaymentItem item in itemList)
        {
            item.Clean();
            DestroyImmediate(item.gameObject);
        }
        itemList.Clear();
        dragPanel.ResetPosition();
    }

    IEnumerator ResetPosition()
    {
        // Yielding a plain value waits one frame before the table is laid out again.
        yield return 2;
        table.Reposition();
        dragPanel.ResetPosition();
    }

    public void UpdateUserGems(int gems)
    {
        lb_userGems.SetLabel(gems);
    }
    #endregion event

    #region update
    public void UpdatePrice(List<KPayProduct> products)
    {
        // Each item's store product id is matched against the product list. Matched items are
        // shown and priced, and unmatched ones keep their current active state.
        foreach (PaymentItem item in itemList)
        {
            string productId = item.payoutData.itunes_productid;
            KPayProduct product = products.Find(obj => obj.productIdentifier == productId);
            if (product != null)
            {
                item.gameObject.SetActive(true);
                item.UpdatePrice(product);
            }
        }
    }

	public void UpdateRightPanel(PaymentItem item)
	{
		PayoutVO.Payout package = item.payoutData; 
		string[] names = package.itunes_productid.Split('.');
        if (names.Length < 1)
        {
            return;
        }
		midTip.SetLabel(string.Empty);
		bottomTip.SetLabel(string.Empty);
		// itemId is the last dot-separated part of the product id, e.g. "a.b.gems100" gives
		// "gems100".
		string itemId = names[names.Length - 1];
        string desc = package.bonus_description;

        // Both description panels are hidden and the buy controls shown first, so each branch
        // turns on only what it needs.
        monthlyCardDescPanel.SetActive(false);
        normalDescPanel.SetActive(false);
        btn_buy.gameObject.SetActive(true);
        go_buy_highlight.SetActive(true);
        if (package.isMonthCard)
        {
            // A month card that can't be bought hides the buy button and its highlight.
            btn_buy.gameObject.SetActive(package.canBuy);
            go_buy_highlight.SetActive(package.canBuy);
			monthlyCardDescPanel.SetActive(true);

            free.gameObject.SetActive(false);
            // Total equals the one-time gems plus the daily gems times the days, e.g. 300 + 10 ×
            // 30 = 600.
            int totalsparks = package.currency + package.extraGem * package.day;

//			desc
			string monthlyCardDesc = string.Empty;
		
			monthlyCardDesc = DataStr.getString("payment.monthlycard.desc", package.currency, package.extraGem, package.day);
			
			this.monthlycardDesc.text = monthlyCardDesc;
			
			//dailysparks
			string dailysparks = DataStr.getString("payment.monthlycard.dailysparks", package.day);
			this.daygemlabel.text = dailysparks;
			
			//bonus sparks
			this.onceGemslabel.text = package.currency + string.Empty;
			this.dailyGemslabel.text = package.extraGem + string.Empty;
			this.totalGemslabel.text = totalsparks + string.Empty;
			
			// The month-card branch returns here, so UpdateRewards and UpdateLayout don't run for
			// it.
			return;
        }
        else
        {
            normalDescPanel.SetActive(true);
			// Without a card, the description goes to midTip and the card area is hidden. With a
			// card, it goes to bottomTip under the shown card.
			if (package.card == null)
			{
				go_cardRoot.SetActive(false);
				free.gameObject.SetActive(false);
                midTip.SetLabel(desc);
            }
			else
			{
				go_cardRoot.SetActive(true);
                bottomTip.SetLabel(desc);
				card.SetContent(package.card, null, false);
                free.gameObject.SetActive(true);
            }

            if (package.showOffer)
            {
                offerLight.gameObject.SetActive(true);
                offerLab.gameObject.SetActive(true);
                offerLab.SetLabel(package.offerTitle);
            }
            else
            {
                offerLight.gameObject.SetActive(false);
                offerLab.gameObject.SetActive(false);
            }
        }
		
        UpdateRewards(item);
		UpdateLayout(item);
	}

    public void OnItemClick(PaymentItem item)
    {
        // The setter deselects every other item, and only then is the clicked item marked as
        // selected.
        ActiveItem = item;
        go_buy_highlight.SetActive(true);
        item.SelectedHandler(true);
	}

    public void OnBuyClick()
    {
        // The highlight turns off at once; with no active item, nothing else happens.
        go_buy_highlight.SetActive(false);
        if (ActiveItem != null)
        {
            actionHandler.handleAction("payment_ac_buy", ActiveItem, this);
        }
    }

    public void OnCloseClick()
    {
        actionHandler.handleAction("payment_close_dialog", null, this);
    }

	public void OnClickFreeCard(GameObject obj)
	{
		if (ActiveItem != null && ActiveItem.payoutData.card != null)
		{
			actionHandler.handleAction("payment_card_detail", ActiveItem.payoutData.card, this);
		}
	}

	public void UpdateRewards(PaymentItem item)
	{		
		PayoutVO.Payout package = item.payoutData;
		ClearRewards();
		if (package.items != null && package.items.Length > 0)
		{
			// Null entries are skipped. fixData runs on each reward before its icon is filled.
			foreach (RewardBaseVO each in package.items)
			{
				if (each == null)
				{
					continue;
				}
				
				ItemObj itemobj = Instantiate(itemObjPrefab) as ItemObj; 
				itemobj.gameObject.transform.parent = grid.gameObject.transform;
				itemobj.gameObject.transform.localPosition = new Vector3(0, 0, 0);
				itemobj.gameObject.transform.localScale = new Vector3(1, 1, 1);
				each.fixData();
				itemobj.SetContent(each);
				itemObjList.Add(itemobj);
			}
			// The grid's x comes from rewardCenter at the item count for 1 to 4 items, e.g. 3
			// items give 82; other counts use index 0, which is 46. The count includes null
			// entries.
			int num = package.items.Length;
			if (num > 0 && num <= 4)
			{
                grid.gameObject.transform.localPosition = new Vector3(rewardCenter[num], grid.gameObject.transform.localPosition.y, grid.gameObject.transform.localPosition.z);
			}
			else
			{
                grid.gameObject.transform.localPosition = new Vector3(rewardCenter[0], grid.gameObject.transform.localPosition.y, grid.gameObject.transform.localPosition.z);
			}
			grid.repositionNow = true;
		}
        // Reposition runs even when there are no rewards, so the grid updates after ClearRewards
        // has removed the old icons.
        grid.Reposition();
	}

	public void ClearRewards()
	{
        grid.Reposition();
        foreach (ItemObj item in itemObjList)
		{
            // Each icon's texture is unloaded before its object is destroyed; entries already
            // destroyed are skipped.
            if (item != null && item.gameObject != null)
			{
                item.Clean();
                TextureHelper.UnloadTexture(item.image);
                DestroyImmediate(item.gameObject);
            }
		}
		itemObjList.Clear();
	}
	#endregion update
	
	#region utils
    /// <summary>
    /// Y positions for each content case: layout1 is card only (card, bottom tip), layout2 is items
    /// only (grid, mid tip), and layout3 is card plus items (card, grid, bottom tip).
    /// </summary>
    private float[] rewardCenter =  { 46, 145, 115, 82, 46 };
	private float[] layout1 =  { -150, -310 };
	private float[] layout2 =  { -100, -270 };
	private float[] layout3 =  { -150, -335, -368 };
	public void UpdateLayout(PaymentItem item)
	{
		PayoutVO.Payout package = item.payoutData;
		// An items array that exists but is empty matches none of these branches, so every
		// position stays where it was.
		if (package.card == null && package.items != null && package.items.Length > 0)
		{
			grid.gameObject.transform.localPosition = new Vector3(grid.gameObject.transform.localPosition.x, layout2[0], grid.gameObject.transform.localPosition.z);
			if (midTip.gameObject != null)
			{
				midTip.gameObject.transform.localPosition = new Vector3(midTip.gameObject.transform.localPosition.x, layout2[1], midTip.gameObject.transform.localPosition.z);
			}
		}
		else if (package.card != null && package.items != null && package.items.Length > 0)
		{
			grid.gameObject.transform.localPosition = new Vector3(grid.gameObject.transform.localPosition.x, layout3[1], grid.gameObject.transform.localPosition.z);
			if (bottomTip.gameObject != null)
			{
				bottomTip.gameObject.transform.localPosition = new Vector3(bottomTip.gameObject.transform.localPosition.x, layout3[2], bottomTip.gameObject.transform.localPosition.z);
			}
			go_cardRoot.gameObject.transform.localPosition = new Vector3(go_cardRoot.gameObject.transform.localPosition.x, layout3[0], go_cardRoot.gameObject.transform.localPosition.z);
		}
		else if (package.card == null && package.items == null)
		{
			if (midTip.gameObject != null)
			{
				midTip.gameObject.transform.localPosition = new Vector3(midTip.gameObject.transform.localPosition.x, -200, midTip.gameObject.transform.localPosition.z);
			}
		}
		else if (package.card != null && package.items == null)
		{
			go_cardRoot.gameObject.transform.localPosition = new Vector3(go_cardRoot.gameObject.transform.localPosition.x, layout1[0], go_cardRoot.gameObject.transform.localPosition.z);
			if (bottomTip.gameObject != null)
			{
				bottomTip.gameObject.transform.localPosition = new Vector3(bottomTip.gameObject.transform.localPosition.x, layout1[1], bottomTip.gameObject.transform.localPosition.z);
			}
		}
	}

    public void SetFoucItem(string id)
    {
        // Each package's product id is built as "BuyGems_" plus its currency, e.g. currency 500
        // gives "BuyGems_500". The last match wins, and with no match the first item is selected.
        if (string.IsNullOrEmpty(id))
        {
            return;
        }
        string productId = string.Empty;
        int index = 0;
        foreach (PayoutVO.Payout package in pvo.result.packages)
        {
            productId = "BuyGems_" + package.currency;
            if(productId == id)
            {
                index = pvo.result.packages.IndexOf(package);
            }
        }
        OnItemClick(itemList[index]);
    }

    private PayoutVO pvo;

    /// <summary>
    /// Returns the list index of the first package that has a card, or 0 when none has one. The
    /// same index selects the matching entry in itemList.
    /// </summary>
    private int GetFirstItemIDHaveCard()
    {
        string productId = string.Empty;
        int index = 0;
        foreach (PayoutVO.Payout package in pvo.result.packages)
        {
            productId = "BuyGems_" + package.currency;
            if (package.card != null)
            {
                index = pvo.result.packages.IndexOf(package);
                return index;
            }
        }
        return 0;
    }
    #endregion utils
}
