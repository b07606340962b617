/*
 * Fetches the gift box contents and claims either one gift or all gifts through posts to
 * gateway.php, then forwards each reply unchanged as a notification. Each request carries an
 * action entry, and a single claim also carries giftGid. Both claim calls share OnClaimCallBack,
 * so listeners on "module_gift_box_result" cannot tell a single claim from a claim-all by the
 * notification name.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;

//礼品盒 预览和领取的协议

public class GiftBoxProxy : Proxy
{
	public new const string NAME = "GiftBoxProxy";

	public GiftBoxProxy() : base( "GiftBoxProxy" )
	{
	}


    public void GetGiftBox()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GiftBoxService.getGifts");
        // The reply reaches OnReceiveGiftBox as is; no success check is made before it is sent on
        // to the module.
        DServerConnection.instance.Post<GiftBoxVO>("gateway.php", dic, new CompleteCallBack<GiftBoxVO>(OnReceiveGiftBox), null);
    }

    /// <summary>
    /// getGifts 接口的回调需要发送到 giftBoxModule
    /// </summary>
    /// <param name="boxVO"></param>
    public void OnReceiveGiftBox(GiftBoxVO boxVO)
    {
        SendNotification("module_gift_box", boxVO);
    }
    
    /// <summary>
    /// 领取某个礼品，包括 itemuid, 货币， vipPoints, smashPoints, cardId
    /// </summary>
    /// <param name="id"></param>
    public void ClaimItem(int id)
    {
        Dictionary<string, string> parmas = new Dictionary<string, string>();
        parmas.Add("action","GiftBoxService.receiveGift");
        // The gift id is sent as its decimal string, so 42 is posted as "42".
        parmas.Add("giftGid", id.ToString());
        DServerConnection.instance.Post<GiftBoxResultVO>("gateway.php", parmas, new CompleteCallBack<GiftBoxResultVO>(OnClaimCallBack), null);
    }

    public void ClaimAllItem()
    {
        Dictionary<string, string> parmas = new Dictionary<string, string>();
        parmas.Add("action","GiftBoxService.receiveAllGifts");
        DServerConnection.instance.Post<GiftBoxResultVO>("gateway.php", parmas, new CompleteCallBack<GiftBoxResultVO>(OnClaimCallBack), null);
    }

    public void OnClaimCallBack(GiftBoxResultVO result)
    {
        SendNotification("module_gift_box_result", result);
    }
    
}
