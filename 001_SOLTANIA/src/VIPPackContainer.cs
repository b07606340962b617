/*
 * Holds the fixed VIP pack slots and tracks the selected one and its description. The buy button
 * either opens payment or buys the selected pack by id. Reset selects the first slot, which sets
 * CurrentPack so OnBuy has a pack to read.
 */
using UnityEngine;

public class VIPPackContainer : MonoBehaviour 
{
	// Packs in game
	public VIPPack[] Packs;
	public UILabel PackDescrption;
	public UIEventListener BuyTrigger;
	
	//记录当前选中的
	private VIPPack CurrentPack;

	// Use this for initialization
	void Start () 
	{
		BuyTrigger.onClick = OnBuy;
	}

	public void SetPacks(ItemsVO packs)
	{
		// Set content
		for(int i = 0; i < packs.items.Length; i++)
		{
			Packs[i].SetContent(packs.items[i]);
		}
	}

	public void Reset()
	{
		// 默认设置
		Packs[0].OnSelected(true);
	}

	public void OnSelected(VIPPack pack)
	{
		if(pack != CurrentPack)
		{
			PackDescrption.text = pack.Description;

			if(CurrentPack != null)
			{
				CurrentPack.OnSelected(false);
			}
			
			CurrentPack = pack;
		}
	}

	private void OnBuy(GameObject obj)
	{
		PlayerInfo player = PlayerInfoProxy.GetPlayerInfo();
		if (player != null)
		{
			// Example: with 50 gems and a price of 80, the payment flow opens. With 80 or more
			// gems, the VIPProxy purchase is sent.
			if (player.gems < CurrentPack.Price)
			{
				PaymentProxy pp = ApplicationFacade.Instance.RetrieveProxy("PaymentProxy") as PaymentProxy;
				pp.Payouts();
			}
			else
			{
				VIPProxy vip = ApplicationFacade.Instance.RetrieveProxy("VIPProxy") as VIPProxy;
				vip.BuyVIPPack(CurrentPack.ID);
			}
		}
	}
}
