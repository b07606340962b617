using UnityEngine;
using PrideRo;

public class DeckOptionPromote : MonoBehaviour
{
    public UISprite sp_gold;
	public UILabel lb_num;
	public UIImageButton btnBuy;
	
	public int cost;//need cost
	public string costType;//pay cost type. gold or gems.
	public bool canBuy;
	
	public void SetContent()
	{
		int profilesOwned = DeckProxy.deckProfile.nProfile;
		cost = DeckProxy.deckProfile.slotCost[profilesOwned].costNum;
		costType = DeckProxy.deckProfile.slotCost[profilesOwned].costType;
		PlayerInfo playerInfo = PlayerInfoProxy.Instance().data;
		canBuy = (costType == "gold" && (playerInfo.gold>=cost)) || (costType == "gems" && (playerInfo.gems >= cost));
		string costStr = (canBuy?"[00ff00]":"[ff0000]") +  cost + "[-]";
		Utils.SetLabel(lb_num, costStr);
		
		btnBuy.isEnabled = (costType == "gems") || (playerInfo.gold >= cost);
		sp_gold.spriteName = costType=="gold"?"common_icon_gold":"common_icon_gems";
		
		
	}
	
	private void OnCloseClick()
	{
		gameObject.SetActive(false);
	}
	
	private void OnAddClick()
	{
		if(canBuy)//if can buy ,we send notification give  deck num a plus.
		{
			OnCloseClick();
			
			ApplicationFacade.Instance.SendNotification("command_buy_deck_profile");
		}
		else if(costType == "gems")//we don't have enough gems. so pay for more then.
		{
			PaymentProxy paymentProxy = ApplicationFacade.Instance.RetrieveProxy("PaymentProxy") as PaymentProxy;
			paymentProxy.Payouts();
		}
		
	}
}
