/*
 * Keeps the client's copy of the player's items and sends the item, inventory and card-vault
 * requests through DServerConnection. Each public request method posts an action dictionary. Its
 * private completion handler acts only on a successful reply: it updates local state, then sends a
 * notification for the views. Two arrays are kept. ItemsConfig is filled by the config request,
 * and mItemList is replaced by backpack or shop lists and patched in place by buy, use and collect
 * replies. OpenInventory chains calls: it fetches the config first, and the config reply then
 * picks the private or global inventory request through shared fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ItemProxy : PureMVC.Patterns.Proxy
{
    public new const string NAME = "ItemProxy";

    //This is for repl code only which will use the new backend service in testing
    public const bool ITEM_SERVICE_POST = true;

	/// <summary>
	/// The player's item list with counts. It stays null until the first backpack or shop reply, or
	/// the first merge of added goods; FindItem, GetItemCount and the UserItems setter read it.
	/// </summary>
	ItemVO[] mItemList = null;

	//---------------------------------
	public ItemProxy () : base(NAME)
	{
	}
	
    /// <summary>
    /// Requests the backpack item list (source BACKPACK). A successful reply replaces mItemList
    /// through UpdateItemList.
    /// </summary>
    public void GetItemsManifest( string uid , string worldId )
    {
        Dictionary<string, string> m_dicData = new Dictionary<string, string>();
        m_dicData.Add("action" , "ItemService.getItems");
        m_dicData.Add("from" , Convert.ToString((int)ItemSource.BACKPACK));
        DServerConnection.instance.Post<ItemsVO>("api/item/getitems.php", m_dicData, GetItemsManifest_complete, null);
  }
    
	void GetItemsManifest_complete( ItemsVO vo )
    {
        if (vo.success)
        {
            UpdateItemList(vo.items);
        }
    }

    /// <summary>
    /// Item definitions from the config request. Null until the first successful reply, and kept as
    /// they are when a reply carries no items.
    /// </summary>
    ItemVO[] ItemsConfig = null;
    /// <summary>
    /// Set to 1 by OpenInventory so that the config reply continues into DoOpenInventory; 0 means
    /// the reply only announces getItemsConfigComplete.
    /// </summary>
    int GetItemsConfigSince = 0;
    public void GetItemsConfig()
    {
        Dictionary<string, string> m_dicData = new Dictionary<string, string>();
        m_dicData.Add("action","ItemService.getItemConfig");

        DServerConnection.instance.Post<ItemsVO>("gateway.php",m_dicData, GetItemsConfigCompleted, null);
    }

    void GetItemsConfigCompleted(ItemsVO vo)
    {
        if (vo.success)
        {            
            UpdateItemsConfig(vo.items);            
            switch(GetItemsConfigSince)
            {
                case 1:
                    // Reset before opening, so that a later plain GetItemsConfig call notifies
                    // instead of reopening the inventory.
                    GetItemsConfigSince = 0;
                    DoOpenInventory();
                    break;
                case 0:
                default:
                    SendNotification("getItemsConfigComplete");
                    break;
            }
        }
    }


    void UpdateItemsConfig(ItemVO[] vo)
    {
        if(vo != null)
        {
            ItemsConfig = vo;
            foreach (ItemVO item in ItemsConfig)
            {
                item.FixData();
            }
        }
    }

    /// <summary>
    /// Linear search of ItemsConfig that returns the first entry with the given itemId. Returns
    /// null if the config has not arrived or holds no such id.
    /// </summary>
    public ItemVO GetItemConfig(int id)
    {
        if(ItemsConfig != null)
        {
            for (int i = 0; i < ItemsConfig.Length; i++)
            {
                if(ItemsConfig[i].itemId == id)
                {
                    return ItemsConfig[i];
                }
            }
        }
        return null;
    }

    #region shopping
    /// <summary>
    /// Same endpoint and action as the backpack request, only with source SHOP. The shop reply
    /// therefore also replaces mItemList before getShopListOk carries the items.
    /// </summary>
    public void GetShopList()
    {
        Dictionary<string, string> m_dicData = new Dictionary<string, string>();
        m_dicData.Add("action" , "ItemService.getItems");
        m_dicData.Add("from" , Convert.ToString((int)ItemSource.SHOP));
        DServerConnection.instance.Post<ItemsVO>("api/item/getitems.php", m_dicData, GetShopList_complete, null);
    }
    
    void GetShopList_complete( ItemsVO vo )
    {
        if (vo.success)
        {
            UpdateItemList(vo.items);
            SendNotification("getShopListOk", vo.items);
        }
    }

    /// <summary>
    /// Posts itemId and itemCount. The reply is a UserItemsVO whose counts the UserItems setter
    /// writes into mItemList; buy_item_ok then carries the whole updated mItemList, not the reply.
    /// </summary>
    public void BuyItems( int itemId , int count )
    {
        Dictionary<string, string> m_dicData = new Dictionary<string, string>();
        m_dicData.Add("action" , "ItemService.buyItem");
        m_dicData.Add("itemId" ,  itemId.ToString());
        m_dicData.Add("itemCount",  count.ToString());
        DServerConnection.instance.Post<UserItemsVO>("api/item/buyitem.php", m_dicData, BuyItemsComplete, null);
    }

    void BuyItemsComplete( UserItemsVO vo )
    {
        if (vo.success)
        {
            UserItems = vo;
            SendNotification("buy_item_ok", mItemList);
        }
    }
    #endregion

    #region MapBag

    /// <summary>
    /// Use inventory item
    /// </summary>
    /// <param name="itemId">Item identifier.</param>
    /// <param name="num">Quantity.</param>
    /// <param name="source">Source of the use.</param>
    public void UseItem( int itemId, int num = 1, string source = "" )
    {
        Dictionary<string, string> dataDict = new Dictionary<string, string>();
        dataDict.Add("action", "ItemService.useItem");
        dataDict.Add("itemId", itemId.ToString());
        dataDict.Add("itemCount", num.ToString());
        // The source is posted as given, so with the default it is an empty string. The reply's
        // counts overwrite mItemList through UserItems before useItemComplete is sent.
        dataDict.Add("source", source);

        DServerConnection.instance.Post<UserItemsVO>("api/item/useitem.php", dataDict, UseItemComplete, null);
    }

    void UseItemComplete( UserItemsVO vo )
    {
        if (vo.success)
        {
            UserItems = vo;
            SendNotification("useItemComplete", vo);
        }
    }
    #endregion

    #region Inventory (pack)

    /// <summary>
    /// Uses an item from the inventory screen with the useItemEx action. Unlike UseItem, the source
    /// is not passed in; it is the name on top of the module stack, which PeekModule gives as an
    /// empty string when the stack is empty.
    /// </summary>
    public void UseInventoryItem( int itemId, int num = 1 )
    {
        Dictionary<string, string> dataDict = new Dictionary<string, string>();
        dataDict.Add("action", "ItemService.useItemEx");
        dataDict.Add("itemId", itemId.ToString());
        dataDict.Add("itemCount", num.ToString());

        ModuleStackProxy mp = ApplicationFacade.Instance.RetrieveProxy(ModuleStackProxy.NAME) as ModuleStackProxy;
        string source = mp.PeekModule();
        dataDict["source"] = source;

        // One RewardBaseVO is created once and overwritten on each call, so it holds only the most
        // recent use: type ITEM, the item id as subtype, and the count.
        if (CrtUsedItemInInventory == null)
        {
            CrtUsedItemInInventory = new RewardBaseVO();
        }

        CrtUsedItemInInventory.type = (int)CommonGoodsType.ITEM;
        CrtUsedItemInInventory.subtype = itemId;
        CrtUsedItemInInventory.count = num;

        DServerConnection.instance.Post<ItemUsedResponseVO>("api/item/useitem.php", dataDict, UseInventoryItemComplete, null);
    }
    

    void UseInventoryItemComplete(ItemUsedResponseVO vo)
    {
        if (vo.success)
        {
            // Goods produced by the use are merged into mItemList before the notification, so
            // listeners reading counts see them. Non-item goods are dropped by
            // AddPrivateInventoryItems.
            if (vo.added != null && vo.added.Count > 0)
            {
                AddPrivateInventoryItems(vo.added.ToArray());
            }
            
            SendNotification("useInventoryItemComplete", vo);
        }
    }


    /// <summary>
    /// 0 lets DoOpenInventory choose, 1 forces the global inventory, 2 forces the private one. The
    /// config is fetched first, and the inventory request is only sent from the config reply, and
    /// only if that reply succeeds.
    /// </summary>
    public void OpenInventory( int toGlobalInventoryForcely = 0 )
    {
        GetItemsConfigSince = 1;
        EnterGlobalInventoryForcely = toGlobalInventoryForcely;
        GetItemsConfig();
    }

    void DoOpenInventory()
    {
        PlayerInfoProxy m = ApplicationFacade.Instance.RetrieveProxy(PlayerInfoProxy.NAME) as PlayerInfoProxy;
        // Choice order is forced global, then forced private, then global if the player data flags
        // a changed global pack or the global inventory was opened last, else private. Example:
        // mode 0, no pack change, and the last successful reply came from the global request, so
        // the global inventory opens again.
        if (EnterGlobalInventoryForcely == 1)
        {
            GetGlobalInventory();
        }else if(EnterGlobalInventoryForcely == 2){
            // 2.Forcely Open Private 
            GetPrivateInventory();
        }else if ((m != null && m.data != null && m.data.globalPackChanged) || bEnteredGlobalInventoryRecently)
        {
            GetGlobalInventory();
        }else
        {
            GetPrivateInventory();
        }
        // Cleared so that a forced mode applies to one opening only.
        EnterGlobalInventoryForcely = 0;
    }
    
    public void GetPrivateInventory()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();

        // ITEM_SERVICE_POST is the constant true, so this path posts getPrivateInventoryEx to
        // gateway.php; the other branch posts to a separate PHP endpoint.
        bool repl = ITEM_SERVICE_POST;

        if (repl)
        {
            data.Add("action", "ItemService.getPrivateInventoryEx");
            DServerConnection.instance.Post<InventoryVO>("gateway.php", data, GetPrivateInventoryCompleted, null);
        }
        else
        {
            data.Add("action", "ItemService.getPrivateInventory");
            DServerConnection.instance.Post<InventoryVO>("api/item/getprivateinventory.php", data, GetPrivateInventoryCompleted, null);
        }
    }

    void GetPrivateInventoryCompleted(InventoryVO vo)
    {
        if (vo.success)
        {
            // Records that the private inventory was shown last. DoOpenInventory reads this to
            // pick the screen when nothing forces it.
            bEnteredGlobalInventoryRecently = false;
            SendNotification("get_private_inventory_reply", vo);
        }
    }


    public void GetGlobalInventory()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();

        bool repl = ITEM_SERVICE_POST;

        if (repl)
        {
            // Same switch as the private request; the gateway path asks for the card vault.
            data.Add("action", "PackService.getCardVault");
            DServerConnection.instance.Post<InventoryVO>("gateway.php", data, GetGlobalInventoryCompleted, null);
        }
        else
        {
            data.Add("action", "PackService.getGlobalPack");
            DServerConnection.instance.Post<InventoryVO>("api/pack/getglobalpack.php", data, GetGlobalInventoryCompleted, null);
        }
    }


    void GetGlobalInventoryCompleted(InventoryVO vo)
    {
        if (vo.success)
        {
            bEnteredGlobalInventoryRecently = true;
            SendNotification("get_global_inventory_reply", vo);
        }
    }

    /// <summary>
    /// Forcing mode passed to OpenInventory and read by DoOpenInventory: 0, 1 or 2, as handled
    /// there.
    /// </summary>
    int EnterGlobalInventoryForcely = 0;
    /// <summary>
    /// True after a successful global reply and false after a private one.
    /// </summary>
    bool bEnteredGlobalInventoryRecently = false;

    public void CollectGlobalInventoryItem(int type, int id, int num, int level = 0)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();

        //Store the values so if successful we can give them to the client, and if not then
        //that means a previous version of the data was already added
        CrtCollectedItemInInventory = new CommonGoodsVO();
        // Kept in a local so each request's callback can put its own goods back into the shared
        // field before the completion handler reads it, even if another collect call replaced the
        // field in the meantime.
        CommonGoodsVO collected = CrtCollectedItemInInventory;

        CrtCollectedItemInInventory.type = type;
        CrtCollectedItemInInventory.subtype = id;
        CrtCollectedItemInInventory.count = num;


        //This is temp code to switch over to gateway/repl for the card service
        bool repl = true;

        if (repl)
        {
            //To give card to INV, first we need to put it into a config string to pass up
            string s = type + "_" + id + ":" + level + ":" + num;

            // The content is built as type_id:level:num. For example, type 2, id 15, level 3, num
            // 4 gives "2_15:3:4".
            data.Add("action", "PackService.collectCardtoDeck");
            data.Add("content", s);
            DServerConnection.instance.Post<ItemCollectedResponseVO>("gateway.php", data, r => { CrtCollectedItemInInventory = collected; CollectGlobalInventoryItemCompleted(r); }, null);
       
        }
        else
        {
            data.Add("action", "PackService.moveToPrivate");
            // This path names the goods kind as card or item and sends the level only for cards.
            if (type == (int)CommonGoodsType.CARD)
            {
                data.Add("type", "card");
                data.Add("level", level.ToString());
            }
            else
            {
                data.Add("type", "item");
            }

            data.Add("id", id.ToString());
            data.Add("count", num.ToString());

            DServerConnection.instance.Post<BaseVO>("api/pack/movetoprivate.php", data, r => { CrtCollectedItemInInventory = collected; CollectGlobalInventoryItemCompleted(r); }, null);
        }
    }


    void CollectGlobalInventoryItemCompleted(BaseVO vo)
    {
        if (vo.success)
        {
            // The collected goods go through AddPrivateInventoryItems, which keeps only ITEM
            // goods, so a collected card leaves mItemList unchanged.
            if (CrtCollectedItemInInventory != null)
            {
                CommonGoodsVO[] a = new CommonGoodsVO[1] { CrtCollectedItemInInventory };
                AddPrivateInventoryItems(a);
            }

            SendNotification("collect_global_inventory_single_item_complete", vo);
        }
    }
    

    public void CollectAllGlobalInventoryItems()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();

        // Same action as the single and page collects, but no content field is sent.
        data.Add("action", "PackService.collectCardtoDeck");

        DServerConnection.instance.Post<ItemCollectedResponseVO>("gateway.php", data, CollectAllGlobalInventoryItemsCompleted, null);
    }

    void CollectAllGlobalInventoryItemsCompleted(ItemCollectedResponseVO vo)
    {
        if (vo.success)
        {
            // The reply's added goods are merged into mItemList before the notification.
            if (vo.added != null)
                AddPrivateInventoryItems(vo.added.ToArray());

            SendNotification("collect_global_inventory_all_items_complete", vo);
        }
    }


	/// <summary>
	/// pageContent is posted unchanged as the content field.
	/// </summary>
	public void CollectGlobalInventoryPage(string pageContent)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("action", "PackService.collectCardtoDeck");
        data.Add("content", pageContent);

        DServerConnection.instance.Post<ItemCollectedResponseVO>("gateway.php", data, CollectGlobalInventoryPageCompleted, null);
    }

    void CollectGlobalInventoryPageCompleted(ItemCollectedResponseVO vo)
    {
        if (vo.success)
        {
            if (vo.added != null)
                AddPrivateInventoryItems(vo.added.ToArray());

            SendNotification("collect_glbal_inventory_page_complete", vo);            
        }
    }

    #endregion

	/// <summary>
	/// Replaces mItemList and runs FixData on each entry. A null array keeps the old list, but
	/// item_list_updated is sent through the application facade in both cases.
	/// </summary>
	public void UpdateItemList( ItemVO[] items )
	{
		if(items != null )
		{
			mItemList = items;

			foreach (ItemVO item in mItemList)
			{
				item.FixData();
			}
		}

		ApplicationFacade.Instance.SendNotification("item_list_updated");
	}


    /// <summary>
    /// Last item used from the inventory, written by UseInventoryItem.
    /// </summary>
    RewardBaseVO CrtUsedItemInInventory = null;
    /// <summary>
    /// Goods of the latest collect, restored for each request by the collect callbacks.
    /// </summary>
    CommonGoodsVO CrtCollectedItemInInventory = null;

    /// <summary>
    /// Merges goods granted by the server into mItemList. Only ITEM goods count; their subtype is
    /// the item id, and their count is added to any existing entry. Example: list {id 5 count 2}
    /// plus added [item 5 x3, item 9 x1, a card] gives {5: 5, 9: 1}. Unlike the UserItems setter,
    /// counts are added, not overwritten.
    /// </summary>
    void AddPrivateInventoryItems(CommonGoodsVO[] vo)
    {
        if (vo != null)
        {
            //First put Items in
            List<CommonGoodsVO> listItems = new List<CommonGoodsVO>();
            for (int X = 0; X < vo.Length; X++)
            {
                if (vo[X].type != (int)CommonGoodsType.ITEM)
                    continue;
                
                listItems.Add(vo[X]);
            }
            
            // With no list yet, every item good becomes a new entry without merging.
            if (mItemList == null)
            {
                //This is assumably when we're loading config, and should only happen once
                mItemList = new ItemVO[listItems.Count];
                for (int i = 0; i < mItemList.Length; i++)
                {
                    listItems[i].fixData();

                    ItemVO item = new ItemVO();
                    item.itemId = listItems[i].subtype;
                    item.itemCount = listItems[i].count;
                    mItemList[i] = item;
                }
            }
            else
            {

                // Counts goods merged into existing entries. Those goods are set to null in
                // listItems, so only new ids remain to append.
                int RedundantCount = 0;
                for (int i = 0; i < listItems.Count; i++)
                {
                    CommonGoodsVO v = listItems[i];
                    
                    // Goods are matched only against entries already in mItemList, so each
                    // unmatched good becomes its own new entry.
                    for (int j = 0; j < mItemList.Length; j++)
                    {
                        if (v.subtype == mItemList[j].itemId)
                        {
                            mItemList[j].itemCount += v.count;

                            //Now we have deal with that matter, set it to null
                            //Later on we just concat do.
                            listItems[i] = null;
                            RedundantCount++;
                            break;
                        }
                    }
                }

                //Now the arrays are ready to concat
                int TotalCount = listItems.Count - RedundantCount;
                // The array is rebuilt only if at least one good had no existing entry.
                if(TotalCount > 0)
                {
                    List<ItemVO> ConcatArray = new List<ItemVO>(mItemList);
                    for (int i = 0; i < listItems.Count; i++)
                    {
                        if (listItems[i] != null)
                        {
                            ItemVO item = new ItemVO();
                            CommonGoodsVO v = listItems[i];
                            v.fixData();
                            item.itemId = v.subtype;
                            item.itemCount = v.count;

                            ConcatArray.Add(item);
                        }
                    }
                    mItemList = ConcatArray.ToArray();
                }
            }
        }
    }

    /// <summary>
    /// Returns the first entry with the id. When the list is null or has no match, it writes a log
    /// line and returns null.
    /// </summary>
    public ItemVO FindItem(int id)
    {
        if (mItemList != null)
        {
            for (int X = 0; X < mItemList.Length; X++)
            {
                if (id == mItemList[X].itemId)
                {
                    //we find one
                    return mItemList[X];
                }
            }
        }
        //If you are sure of local data, then this is a serious Exception
        HDebug.Log("Exception: can not find item: " + id);
        return null;
    }

    public int GetItemCount(int id)
    {
        ItemVO p = FindItem(id);
        // Items that can't be found count as 0.
        return p == null ? 0 : p.itemCount;
    }

    //@Shop buy , 
    protected UserItemsVO UserItems
    {
        // Write-only. It overwrites the counts of items already in mItemList with the reply's
        // absolute counts; null values and unknown ids are skipped, and no new items are added.
        set
        {
            if (value != null && value.userItems != null)
            {
                foreach (KeyValuePair<string, UserItem> pair in value.userItems)
                {
                    if (pair.Value != null)
                    {
                        ItemVO item = FindItem(pair.Value.itemId);
                        if (item != null)
                        {
                            item.itemCount = pair.Value.itemCount;
                        }
                    }
                }
            }
        }
    }

    public void UnlockNewPage()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        
        data.Add("action", "ItemService.unLockInventorySlots");
        
        // The notification is only sent on success; a failed reply produces no notification.
        DServerConnection.instance.Post<BaseVO>("gateway.php", data, UnlockNewPageCompleted, null);
    }

    public void UnlockNewPageCompleted(BaseVO vo)
    {
        if (vo.success)
        {
			SendNotification("inventory_unlock_new_page_completed", vo);
		}
	}

    public static bool isSpecialItem(SpecialItemType t)
    {
        // True only for values strictly between SINGLE_PLAYER_END and MULTI_PLAYER_END; both
        // bounds themselves return false.
        if ((int)t > (int)SpecialItemType.SINGLE_PLAYER_END && (int)t < (int)SpecialItemType.MULTI_PLAYER_END)
        {
            return true;
        }
        return false;

    }

}
