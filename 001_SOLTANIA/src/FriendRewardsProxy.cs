/*
 * Fetches the friend invite reward state, collects rewards and confirms an inviter's code through
 * the server. Each typed reply is relayed to views as a facade notification. The flag given to the
 * first GetFriendRewardsInfo overload is stored on the proxy and copied onto the reply when it
 * arrives, so the overload without a flag reuses the last value set.
 */
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class FriendRewardsProxy : Proxy
{

    public const string NAME = "FriendRewardsProxy";
    private bool bShowInvite = false;
    public const bool FR_SERVICE_POST = true;//服务器通讯使用GET还是POST 


    #region REQUEST
    public  FriendRewardsProxy() : base(NAME)
    {

    }

    public void GetFriendRewardsInfo(bool bshowinvite)
    {
        this.bShowInvite = bshowinvite;
        GetFriendRewardsInfo();
    }

    public void GetFriendRewardsInfo()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("action", "FriendService.getInviteReward");

        DServerConnection.instance.Post<FriendRewardsVO>("api/friend/getinvitereward.php", data, new CompleteCallBack<FriendRewardsVO>(GetFriendRewardsInfoCompleteHandler));
     }

    private void GetFriendRewardsInfoCompleteHandler(FriendRewardsVO vo)
    {
        vo.bShowInvite = this.bShowInvite;// 将显示可邀请条目的标志带给FriendRewardsMediator
        this.SendNotification("notification_friend_rewards_infos", vo);
		
    }

    //领取指定ID的奖励
    public void CollectRewards(int collectId)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        //collectId<0 表示凑够5个角色的领取
        //8+collectId表示领取1级到8级的任意一项奖励

        data.Add("action", "FriendService.collectReward");
        // The id is sent as decimal text, negative values included.
        data.Add("id", collectId.ToString());

        DServerConnection.instance.Post<FriendRewardsCollectResultVO>("api/friend/collectreward.php", data, new CompleteCallBack<FriendRewardsCollectResultVO>(CollectRewardsRCompleteHandler));
    }

    private void CollectRewardsRCompleteHandler(FriendRewardsCollectResultVO vo)
    {
        this.SendNotification("notification_friend_rewards_collect_ok", vo);
    }


    public void DoConfirmInviterFriendCode(string invitercode)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("action", "FriendService.confirmCode");
        data.Add("code", invitercode);
        // The CompleteCallBack type argument selects the CollectRewardsRCompleteHandler overload
        // that takes FriendRewardsConfirmResultVO, so confirm replies raise the confirm
        // notification, not the collect one.
        DServerConnection.instance.Post<FriendRewardsConfirmResultVO>("api/friend/confirmcode.php", data, new CompleteCallBack<FriendRewardsConfirmResultVO>(CollectRewardsRCompleteHandler));
    }

    private void CollectRewardsRCompleteHandler(FriendRewardsConfirmResultVO vo)
    {
        this.SendNotification("notification_friend_rewards_confirm_ok", vo);
    }



    public void SendFacebookShareBi()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();

        data.Add("action", "BIService.shareInviteCode");
        // Passes null where other requests pass a completion callback, so no reply is handled.
        DServerConnection.instance.Post<FriendRewardsConfirmResultVO>("gateway.php", data, null, null);
    }


    #endregion
}
