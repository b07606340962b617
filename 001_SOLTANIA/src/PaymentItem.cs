/*
 * Displays one purchasable gem pack, with a separate layout for monthly cards. SetContents fills
 * it from a payout record, and UpdatePrice later adds the store product and its formatted price. A
 * click passes the item to onGemsItemClick. SelectedHandler switches the highlight and the
 * background sprite; for monthly cards the sprite also depends on whether the card can still be
 * bought.
 */
using System;
using UnityEngine;
using ValnoVia.KPay;
using PrideRo;

public class PaymentItem : MonoBehaviour
{
    public delegate void clickDelegate(PaymentItem item);
    public UILabel gems;
    public UITexture gemsIcon;
    public UILabel cost;
    public UISprite light;
	public UILabel guildPoint;

    public UILabel special;
    public UISprite specialbg;

    public UISprite sp;

    public clickDelegate onGemsItemClick;

    public KPayProduct storeData;
    public PayoutVO.Payout payoutData;

    public UILabel bonus;

    public UISprite monthlyCardNameBg;
    public UILabel monthlyCardName;
    public UILabel monthlyCardExtraGem;

    //Monthly Card UI background texture
    public UISprite background;
    private string NORMAL_BG = "button_payment_normal";
    private string MONTHLY_CARD_NORMAL = "buuton_payment_monthlycard_normal";
    private string MONTHLY_CARD_SELECTED = "buuton_payment_monthlycard_selected";
    private string MONTHLY_CARD_DISABLE = "buuton_payment_monthlycard_disable";

    void Awake()
    {
    }

    void Start()
    {
        UIEventListener.Get(gameObject).onClick = OnButtonClick;
    }
    public void SetContents(PayoutVO.Payout payout)
	{
        // The guild label is cleared first, so a reused item does not keep a previous payout's
        // points.
        PrideRo.Utils.SetLabel(guildPoint, string.Empty);
        payoutData = payout;
		if (payout.guildGiftPoint > 0)
		{
            string content = DataStr.getString("guild.gift.getPoints",
								   payout.guildGiftPoint);
			PrideRo.Utils.SetLabel(guildPoint, content);
		}
        // The bonus text key is built from the gem amount, for example "gembonus.pack" followed by
        // 300.
        string strBonus = "gembonus.pack" + payout.currency.ToString();
        string content_bonus = DataStr.getString (strBonus);
        PrideRo.Utils.SetLabel(bonus, content_bonus);


        // The background defaults to the normal sprite, and only monthly cards change it below.
        background.spriteName = NORMAL_BG;

        if (!payout.isMonthCard)
        {
            HideMonthlyCard();
            gems.text = payout.currency.ToString();
		} else
        {
            DisplayMonthlyCard();
            // Monthly cards show base plus extra gems; for example, currency 300 and extraGem 30
            // display "300+30".
            gems.text = payout.currency.ToString() + "+" + payout.extraGem.ToString();

            string content_extraGem = DataStr.getString("guild.gift.everyDayGem", payout.day);
            monthlyCardExtraGem.text = content_extraGem;

            if (payout.canBuy)
            {
                background.spriteName = MONTHLY_CARD_NORMAL;
            } else
            {
                background.spriteName = MONTHLY_CARD_DISABLE;
            }
        }
        // The price stays blank until UpdatePrice receives the store product.
        PrideRo.Utils.SetLabel(cost, string.Empty);
        // The icon name is the last dot-separated part of the product id, so an id such as
        // "a.b.gems1" loads "Payment/gems1". An id without a dot leaves the icon unchanged.
        string[] tmp = payout.itunes_productid.Split('.');
        if (tmp.Length > 1)
        {
            string num = tmp[tmp.Length - 1];
            Utils.SetTexture(gemsIcon, "Payment/" + num, false, false);
        }
        if (!String.IsNullOrEmpty(payout.special))
        {
            specialbg.gameObject.SetActive(true);
            special.gameObject.SetActive(true);
            PrideRo.Utils.SetLabel(special, payout.special);
        }
    }

    public void SelectedHandler(bool selected)
    {
        // The background is reset before the monthly-card branch, so ordinary items always end on
        // the normal sprite whatever they showed before.
        background.spriteName = NORMAL_BG;
        light.gameObject.SetActive(selected);
        sp.gameObject.SetActive(selected);

        if (payoutData.isMonthCard)
        {
            // A selected monthly card uses the selected sprite even when it can no longer be
            // bought.
            if (selected)
                background.spriteName = MONTHLY_CARD_SELECTED;
            else if (payoutData.canBuy) {
                background.spriteName = MONTHLY_CARD_NORMAL;
            } else {
                background.spriteName = MONTHLY_CARD_DISABLE;
            }
        }
    }

    private void DisplayMonthlyCard()
    {
        monthlyCardNameBg.gameObject.SetActive(true);
        monthlyCardName.gameObject.SetActive(true);
        monthlyCardExtraGem.gameObject.SetActive(true);
        bonus.gameObject.SetActive(false);
    }

    private void HideMonthlyCard()
    {
        monthlyCardNameBg.gameObject.SetActive(false);
        monthlyCardName.gameObject.SetActive(false);
        monthlyCardExtraGem.gameObject.SetActive(false);
        bonus.gameObject.SetActive(true);
    }

    public void Clean()
	{
		if(gemsIcon != null) 
        {
            TextureHelper.UnloadTexture(gemsIcon);
		}
	}
	
	public void UpdatePrice(KPayProduct product)
	{
		storeData = product;	
		PrideRo.Utils.SetLabel(cost, product.formattedPrice);
	}
	public void OnButtonClick(GameObject go)
	{
		// With no subscriber, the click is ignored.
		if(onGemsItemClick != null)
		{
			onGemsItemClick(this);
		}
	}
	
	public void SetActive(bool bActive)
	{
	}

}
