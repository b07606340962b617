/*
 * Defines buff-item data and a PureMVC proxy that posts buff-item actions to the server. Each
 * request builds a parameter map with an action name, adds the item id for use calls, and posts it
 * through DServerConnection with a callback. Only GetBuffItemCallback acts on its reply: on
 * success it sends the module_use_buy_item notification carrying the list.
 */
using System.Collections.Generic;
using PureMVC.Patterns;

public class UseAndBuyItemVO : BaseVO
{
    public int count;
    public ItemVO item;

    /// <summary>
    /// 百分比
    /// </summary>
    public int buffPercent;
    /// <summary>
    /// 时间
    /// </summary>
    public int buffTime;
}

public class UseAndBuyItemListVO : BaseVO
{
    public UseAndBuyItemVO[] itemList;
}

public class UseAndBuyBuffItemProxy : Proxy
{
    public new const string NAME = "UseAndBuyBuffItem_proxy";

    public UseAndBuyItemListVO achievementVO = null;

    public UseAndBuyBuffItemProxy()
        : base(NAME)
    {

    }
    /// <summary>
    /// 购买并使用道具列表
    /// </summary>
    public void UseandBuyBuffItem(int itemid)
    {
        // Sends action BuffItem.useandbuy with itemId as decimal text, so item 7 gives "7".
        Dictionary<string, string> para = new Dictionary<string, string>();
        para.Add("action", "BuffItem.useandbuy");
        para.Add("itemId", itemid.ToString());
        DServerConnection.instance.Post<PlayerInfo>("api/achievement/getAchieve.php", para, UseAndBuysComplteHandler);
    }

    private void UseAndBuysComplteHandler(PlayerInfo achievements)
    {
    }

    public void UseBuffItem(int itemid)
    {
        Dictionary<string, string> para = new Dictionary<string, string>();
        para.Add("action", "BuffItem.use");
        para.Add("itemId", itemid.ToString());
        DServerConnection.instance.Post<PlayerInfo>("api/achievement/getAchieveReward.php", para, UseBuffItemCallback);
    }

    private void UseBuffItemCallback(PlayerInfo vo)
    {
    }

    /// <summary>
    /// 获取道具列表
    /// </summary>
    public void GetBuffItem()
    {
        Dictionary<string, string> para = new Dictionary<string, string>();
        para.Add("action", "BuffItem.getBuffItem");
        DServerConnection.instance.Post<UseAndBuyItemListVO>("api/achievement/getAchieveReward.php", para, GetBuffItemCallback);
    }

    private void GetBuffItemCallback(UseAndBuyItemListVO vo)
    {
        // A reply without success sends no notification.
        if (vo.success)
        {
            SendNotification("module_use_buy_item", vo);


        }

    }
}
