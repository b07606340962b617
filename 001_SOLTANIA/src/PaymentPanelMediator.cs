/*
 * Connects payment notifications, the payment panel view and the store purchase call.
 * "payment_manifest" fills the view with payout packs, pushing the module first if it is inactive,
 * and "module_payment" delivers store prices. Other notifications update gems, forward new cards
 * or open the coupon popup. View actions arrive in handleAction, and a buy action goes through
 * OnBuy to start the store payment.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Security.Cryptography;
using ValnoVia.KPay;
using PureMVC.Interfaces;
using PrideRo;

public class PaymentPanelMediator : ModuleMediator, ValnoVia.Core.IActionHandler
{
    private PayoutVO pvo;
    public new const string NAME = "PaymentPanelMediator";
    public PaymentPanelMediator(PaymentPanelView view) : base(PaymentPanelMediator.NAME, view)
    {
        // Registering here is what routes the view's buy, close and card-detail actions to
        // handleAction.
        view.actionHandler = this;
    }

    public override string GetModuleName()
    {
        return "module_payment";
    }

    public PaymentPanelView innerView
    {
        get { return ViewComponent as PaymentPanelView; }
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }
    
    public override void OnModuleSwitchedIn()
    {
        MainContainer.SetBackground("Bg/bg_deck");
        MainContainer.HideSideBar(true, null);
    }

    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();
        PaymentProxy.focusId = "";
    }

    public override IList<string> ListNotificationInterests()
    {
        // Base interests are kept and the payment names appended; HandleNotification likewise lets
        // base handle each notification before its own switch.
        IList<string> notifications = base.ListNotificationInterests();
		notifications.Add("module_payment");
		notifications.Add("payment_manifest");
		notifications.Add("payment_update_gems");
        notifications.Add("payment_show_card");
        notifications.Add("paymentShowCouponRewards");

        return notifications;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
			case "payment_manifest":
				PayoutVO vo = notification.Body as PayoutVO;
				pvo = vo;
				// The module is pushed only when it is inactive, so a repeated manifest refreshes
				// the open panel instead of pushing it again.
				if (!isActive)
				{
					Push(false, true);
				}
				innerView.SetContent(vo);
                pvo = vo;
                innerView.UpdateUserGems(PlayerInfoProxy.Instance().data.gems);
				break;
			case "module_payment":
				List<KPayProduct> priceList = notification.Body as List<KPayProduct>;
                // A null or empty price list is ignored, which leaves any prices already shown.
                if ((priceList != null) && (priceList.Count > 0))
                    innerView.UpdatePrice(priceList);
				break;
			case "payment_update_gems":
                SoundHelper.PlaySFX("UI/BuyGem1", 1);
				// The body must be a boxed int; any other type throws on this cast.
				int value = (int)notification.Body;
				innerView.UpdateUserGems(value);
				break;
            case "payment_show_card":
                DeckItemVO[] data = (DeckItemVO[])notification.Body;
                SendNotification("module_get_new_card", data);
                break;
            case "paymentShowCouponRewards":
                QuestRewardNewVO[] data2 = (QuestRewardNewVO[])notification.Body;
                innerView.couponReward.setContent(data2);
                innerView.couponReward.show();
                break;
        }
    }

    public void OnBuy(KPayProduct item)
    {
        HDebug.Log("buy product");
        if (PaymentProxy.payoutResponse == null)
        {
            return;
        }
        // Without a payout response, or without a payout for this product id, the buy is dropped
        // before the connecting indicator appears.
        PayoutVO.Payout po = PaymentProxy.payoutResponse.PayoutByProductId(item.productIdentifier);
        if (po == null)
        {
            return;
        }

        MainContainer.ShowConnecting(true, null, null);
        string naid_hash = "";
        // The naid is sent as an MD5 hash, or as an empty string when it is absent.
        if (!String.IsNullOrEmpty(ApplicationVO.naid))
        {
            MD5 md5 = MD5.Create();
            naid_hash = Utils.GetMd5Hash(md5, ApplicationVO.naid.ToString());
        }
        HDebug.Log("naidHash = " + naid_hash + "\n"); 
        // The arguments are the product id, a fixed 1, the tracking id from the payout response,
        // the payout id and the hashed naid.
        KPayMgr.AddPayment(item.productIdentifier ,
                 1 ,
                 PaymentProxy.payoutResponse.result.externalTrkid ,
                 po.payoutid.ToString () ,
                 naid_hash
		         );
    }

    #region IActionHandler implementation
    public void handleAction(string action, object data, object sender)
    {
        switch (action) {
        case PaymentConstant.AC_BUY:
            PaymentItem item = data as PaymentItem;
		    // An item whose store price has not arrived yet has no storeData, so its buy action
		    // does nothing.
		    if(item != null && item.storeData != null)
		    {
			    OnBuy(item.storeData);
            }
            break;
        case PaymentConstant.AC_CLOSE_DLG:
            Pop(true);
            break;
        case PaymentConstant.AC_CARD_DETAIL:
            DeckItemVO vo = data as DeckItemVO;
            if (vo != null)
            {
                SendNotification("showCardBrowser", vo);
            }
            break;
        }
    }
    #endregion
}
