/*
 * Supplies VIP pack lists, weekly and monthly gift packs and per-level VIP icon names to the rest
 * of the game through PureMVC notifications. Each Get method either builds sample value objects in
 * place or posts an action to the gateway, as bFakeData chooses. Both paths end in the same
 * private completion handler. That handler forwards the result only when its success flag is set,
 * so listeners hear nothing about a failed reply.
 */
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using UnityEngine;

public class VIPProxy : Proxy
{
		/// <summary>
		/// Hides the base NAME constant. This value goes to the base constructor, so it is the key
		/// the proxy is registered and retrieved under.
		/// </summary>
		public new const string NAME = "VIPProxy";
		
		/// <summary>
		/// Chooses between sample data built in place and server posts for every Get and Buy
		/// method. Nothing in this class changes it after construction.
		/// </summary>
		private bool bFakeData = true;
	
		public VIPProxy () : base (NAME)
		{}

		public void GetVIPPacksList()
		{
				if (bFakeData)
				{
				    // Sample pack i gets id i+1 and cost string "0:" plus (i+1)*1000, so the
				    // second pack is id 2 costing "0:2000".
				    ItemsVO packsList = new ItemsVO();
						packsList.success = true;
				    packsList.items = new ItemVO[3];
				    for (int i = 0; i < 3; i++)
				    {
				        packsList.items[i] = new ItemVO();
				        packsList.items[i].itemId = i+1;
				        packsList.items[i].itemDesc = "fake description for VIP pack " + i;
				        packsList.items[i].itemName = "fake name for VIP pack " + i;
				        packsList.items[i].normalCost = "0"+":"+((i+1) * 1000);
				    }
				    // Calls the completion handler directly, so the reply notification is sent
				    // before GetVIPPacksList returns.
				    OnGetVIPPacksCompleted(packsList);
				}
				else
				{
						// real response from server
					
						var dict = new Dictionary<string, string>();
						dict.Add("action", "GameService.getVIPPacks");
				    // Posts the action name as a form field. The reply is read as an ItemsVO and
				    // handed to the same handler the sample path uses.
				    DServerConnection.instance.Post<ItemsVO>("gateway.php", dict, OnGetVIPPacksCompleted, null);
				}
				
		}
		
    private void OnGetVIPPacksCompleted(ItemsVO packs)
    {
        // Only successful replies reach listeners; a failed reply is dropped without a
        // notification.
        if (packs.success)
        {
            SendNotification("notification_get_vip_packs_reply", packs);
        }
    }

		public void GetVIPGiftsList()
		{
				if (bFakeData)
				{
				    // The monthly sample is a single pack, already claimed, whose one reward is
				    // card definition 39 from the GDS proxy.
				    VIPGiftPacksVO packList = new VIPGiftPacksVO();
				    packList.MonthlyPacks = new VIPGiftPacksData();
				    packList.MonthlyPacks.LeftTimeInSecs = 360000;
				    packList.MonthlyPacks.Packs = new VIPGiftPackData[1];
				    packList.MonthlyPacks.Packs[0] = new VIPGiftPackData();
				    packList.MonthlyPacks.Packs[0].bClaimed = true;
				    packList.MonthlyPacks.Packs[0].Items = new QuestRewardNewVO[1];
				    packList.MonthlyPacks.Packs[0].Items[0] = new QuestRewardNewVO();
				    // The cast result is used without a null check, so gds_proxy must be
				    // registered before this runs.
				    GDSProxy gdsProxy = (ApplicationFacade.Instance.RetrieveProxy ("gds_proxy") as GDSProxy);
				    packList.MonthlyPacks.Packs[0].Items[0].card = gdsProxy.gds_GetDeckItemVO(39);
				
				    packList.WeeklyPacks = new VIPGiftPacksData();
				    packList.WeeklyPacks.LeftTimeInSecs = 100000;
				    // Ten weekly packs with LV 0 to 9; packs 0 to 2 are marked claimed.
				    packList.WeeklyPacks.Packs = new VIPGiftPackData[10];
				    for (int i = 0; i < 10; i++)
				    {
				        packList.WeeklyPacks.Packs[i] = new VIPGiftPackData();
				        VIPGiftPackData pack = packList.WeeklyPacks.Packs[i];
				        pack.LV = i;
				        pack.bClaimed = (i < 3) ? true : false;
				        pack.Items = new QuestRewardNewVO[4];
				        for (int j = 0; j < 4; j++)
				        {
				            pack.Items[j] = new QuestRewardNewVO();
				            // Even slots hold a card with id (j+1)*(i+1) and count 1. Odd slots
				            // hold an extra reward of type 1 with count j+1 and subtype j+i+2. For
				            // pack i=2 that gives card 3, then extra count 2 subtype 5, then card
				            // 9, then extra count 4 subtype 7.
				            if (j % 2 == 0)
				            {
				                gdsProxy = (ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy);
				                pack.Items[j].card = gdsProxy.gds_GetDeckItemVO((j + 1) * (i + 1));
				                pack.Items[j].count = 1;
				            }
				            else
				            {
				                pack.Items[j].extra = new RewardItemVO();
				                pack.Items[j].extra.count = j + 1;
				                pack.Items[j].count = j + 1;
				                pack.Items[j].extra.type = 1;
				                pack.Items[j].extra.subtype = j + 1 + (i + 1);
				            }
				        }
				    }
				    // success is set so the handler below forwards the built list.
				    packList.success = true;
				    OnGetVIPGiftsCompleted(packList);
				}
				else
				{
						var dict = new Dictionary<string, string>();
						dict.Add("action", "VIPService.getVIPGifts");
				    DServerConnection.instance.Post<VIPGiftPacksVO>("gateway.php", dict, OnGetVIPGiftsCompleted, null);
				}
				
		}
		
    private void OnGetVIPGiftsCompleted(VIPGiftPacksVO gifts)
    {
        if (gifts.success)
        {
            SendNotification("notification_get_vip_gifts_reply", gifts);
        }
    }

		public void GetVIPIntrosList()
		{
				if (bFakeData)
				{
						string[] names = new string[10];
				    for (int i = 0; i < names.Length; i++)
				    {
				        // Levels 0 to 4 get empty icon names, and levels 5 to 9 get "item_10005"
				        // to "item_10009".
				        if (i < 5)
				        {
				            names[i] = string.Empty;
				        }
				        else
				        {
				            names[i] = "item_" + (10000 + i);
				        }
				    }
				    VIPIntroVO vip = new VIPIntroVO();
				    vip.success = true;
				    vip.IconNameOfLVs = names;
				    OnGetVIPIntrosListCompleted(vip);
				}
				else
				{
						var dict = new Dictionary<string, string>();
						dict.Add("action", "VIPService.getVIPIntros");
				    DServerConnection.instance.Post<VIPIntroVO>("gateway.php", dict, OnGetVIPIntrosListCompleted, null);
				}
		}
		
    private void OnGetVIPIntrosListCompleted(VIPIntroVO intros)
    {
        if (intros.success)
        {
            // Listeners receive only the icon-name array, indexed by VIP level, not the VO itself.
            SendNotification("notification_get_vip_intros_reply", intros.IconNameOfLVs);
        }
    }

		public void BuyVIPPack(int packId)
		{
				if (bFakeData)
				{
				}
				else
				{
						var dict = new Dictionary<string, string>();
						dict.Add("action", "VIPService.buyVIPPack");
						// The pack id is sent as its decimal string alongside the action name.
						dict.Add("packId", packId.ToString());
				    DServerConnection.instance.Post<ItemsVO>("gateway.php", dict, OnBuyVIPPackCompleted, null);
				}
		}

    private void OnBuyVIPPackCompleted(BaseVO vo)
    {
        if (vo.success)
        {
            SendNotification("notification_buy_vip_pack_reply", vo);
        }
    }

		public void ClaimVIPWeeklyGifts()
		{
		}

		public void CLaimVIPMonthlyGift()
		{
		}
}
