/*
 * Wraps the guild server API. Each public method builds a form dictionary with an "action" entry
 * and the caller's fields, posts it to one api/guild endpoint, and hands the typed reply to a
 * paired completion handler. The handlers act only on success, and many route by status: status 0
 * sends "notification_leave_guild_success" so the UI drops out of the guild screens, while other
 * statuses open the matching page. A newly created guild is checked for crest bundles missing from
 * the Unity cache, and the crest editor then either opens directly or waits for an OTA download.
 * Static arrays hold crest and chest config shared by all instances.
 */
using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using ValnoVia.Util;

public class GuildProxy : Proxy
{
    public new const string NAME = "GuildProxy";
    public const bool GUILD_SERVICE_POST = true;

    /// <summary>
    /// Static and shared across instances; CheckCrestRes reads the style and emblem arrays and
    /// skips either one when it is null or empty.
    /// </summary>
    public static GDS_CrestStyle[] CrestStyle;
    public static GDS_CrestEmblem[] CrestEmblem;
    public static GDS_CrestColor[] CrestColor;
 	/// <summary>
 	/// Replaced by getGuildGifts_completeHandler whenever a gift list reply carries
 	/// guildGiftLevelConfig; a reply without it keeps the previous value.
 	/// </summary>
 	public static GDS_GuildChest[] GuildChest;

    public GuildProxy() : base( "GuildProxy" )
	{
	}

    #region Getting Guild Info

    /// <summary>
    /// block or not present main page
    /// </summary>

    public void getGuild()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        
        dic.Add("action", "GuildService.getGuild");

        // The reply decides between the gate screen and the guild main screen in
        // getGuild_completedHandler.
        DServerConnection.instance.Post<GuildVO>("api/guild/getguild.php", dic, new CompleteCallBack<GuildVO>(getGuild_completedHandler), null);
    }

    protected void getGuild_completedHandler(GuildVO gvo)
    {
        if (gvo.success)
        {
            // Only status 1 opens the main screen; 0 or any other value opens the gate. A failed
            // reply sends nothing.
            if (gvo.status != 1) /// not is a guild member
            {
                SendNotification("notification_open_guild_gate", gvo);
            }
            else
            {
                SendNotification("notification_open_guild_main", gvo);
            }
        }
    }
  


    #endregion

    #region Create Guild

    public void createGuild(string name, string desc, string joinType)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.createGuild");
        dic.Add("name", name);
        dic.Add("description", desc);
        // joinType is posted as the caller's string, unlike saveGuildOption, which converts
        // setting.joinType with ToString.
        dic.Add("type", joinType);

        DServerConnection.instance.Post<GuildVO>("api/guild/createguild.php", dic, new CompleteCallBack<GuildVO>(createGuild_completedHandler), null);
    }

    protected void createGuild_completedHandler(GuildVO gvo)
    {
        if (gvo.success)
        {
            SendNotification("notification_creat_succ", gvo);
            // Set after the success notification but before CheckCrestRes, which may open the
            // crest editor at once, so the flag is already true at that point.
            GuildEditCrestMediator.bFirstTimeEditCrest = true;
            CheckCrestRes(gvo);
        }
        else
        {
            // A failed create only logs; no notification is sent, so listeners get no failure
            // signal from this proxy.
            UnityEngine.Debug.LogError("crest failed!");
        }
    }

    #endregion

    #region Lookup Guld

	
    public void lookupGuild(string prefix, string page, int count, bool bFirst = false, int searchType=1)
    {
        // With bFirst the caller's page is ignored, so lookupGuild("ab", "3", 10, true) requests
        // page "0".
        if (bFirst)
        {
            //重置第一次的页面
            page = "0";
        }

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.lookupGuild");
        dic.Add("prefix", prefix);
        dic.Add("page", page);
        dic.Add("count", count.ToString());
        dic.Add("searchType", searchType.ToString());
        // The request is the same either way; only the handler differs, so the first search is
        // routed as a full lookup response and later pages are routed as refreshes.
        if (bFirst)
        {
            //加入第一次:只有第一次的点击才需要Guild的info
            DServerConnection.instance.Post<GuildLookupVO>("api/guild/lookupguild.php", dic, new CompleteCallBack<GuildLookupVO>(firstLookupGuild_completedHandler), null);
        }
        else
        {
            //非第一次
            DServerConnection.instance.Post<GuildLookupVO>("api/guild/lookupguild.php", dic, new CompleteCallBack<GuildLookupVO>(lookupGuild_completedHandler), null);
        }
        
    }

    protected void firstLookupGuild_completedHandler(GuildLookupVO gvo)
    {
        if (gvo.success)
        {
			// Sent through the application facade with body false before the lookup response
			// notification.
			ApplicationFacade.Instance.SendNotification("popModuleStack", false);
			
			// only first search should return guild info
            SendNotification("notification_lookup_guild_response", gvo);
        }
    }

    protected void lookupGuild_completedHandler(GuildLookupVO gvo)
    {
        if (gvo.success)
        {
			// not first search just return guilds
            SendNotification("notification_lookup_guild_refresh_response", gvo);
        }
    }

    #endregion


    #region Leaderboard

    /// <summary>
    /// Uses the same action and endpoint as lookupGuild with the same searchType default of 1; only
    /// the handler differs, and it routes the reply to the leaderboard page.
    /// </summary>
    public void getGuildLeaderboard(string prefix, string page, int count, int searchType = 1)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.lookupGuild");
        dic.Add("prefix", prefix);
        dic.Add("page", page);
        dic.Add("count", count.ToString());
        dic.Add("searchType", searchType.ToString());

        DServerConnection.instance.Post<GuildLookupVO>("api/guild/lookupguild.php", dic, new CompleteCallBack<GuildLookupVO>(getGuildLeaderboard_completedHandler), null);

    }

    protected void getGuildLeaderboard_completedHandler(GuildLookupVO gvo)
    {
        if (gvo.success)
        {
            // Status 0 sends the leave notification instead of opening the leaderboard page.
            if (gvo.status == 0)
            {
                SendNotification("notification_leave_guild_success");
            }
            else
            {
                SendNotification("notification_open_guild_leaderboard_page", gvo);
            }
        }
    }

    #endregion

    #region Guild Description

    public void editGuildDesc(string guildId, string desc)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.editDesc");
        dic.Add("guildId", guildId);
        dic.Add("desc", desc);

        DServerConnection.instance.Post<GuildEditDescVO>("api/guild/editdesc.php", dic, new CompleteCallBack<GuildEditDescVO>(editGuildDesc_completedHandler), null);
    }

    protected void editGuildDesc_completedHandler(GuildEditDescVO gvo)
    {
        if (gvo.success)
        {
        }
    }

    #endregion

    #region Guild Announcment
	
	public void editGuildAnnoumcement(string guildId, string annu)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("action", "GuildService.editAnnouncement");
		dic.Add("guildId", guildId);
		dic.Add("announcement", annu);
		
		// The reply is parsed as GuildEditDescVO, the same type the description edit uses.
		DServerConnection.instance.Post<GuildEditDescVO>("api/guild/editannouncement.php", dic, new CompleteCallBack<GuildEditDescVO>(editGuildAnnu_completedHandler), null);
	}

    protected void editGuildAnnu_completedHandler(GuildEditDescVO gvo)
    {
        if (gvo.success)
        {
        }
    }
    #endregion
    #region Guild Members
 

    public void getGuildMembers(string guildId, string page)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.getMembers");
        dic.Add("guildId", guildId);
        dic.Add("page", page);
		// The page size is fixed at 8 members per request; only the page string comes from the
		// caller.
		dic.Add("count","8");

        DServerConnection.instance.Post<GuildMembersVO>("api/guild/getmembers.php", dic, new CompleteCallBack<GuildMembersVO>(getGuildMembers_completedHandler), null);
    }

    protected void getGuildMembers_completedHandler(GuildMembersVO gvo)
    {
        if (gvo.success)
        {
            // Status 0 leaves the guild screens; any other status opens the members page with this
            // reply.
            if (gvo.status == 0)
            {
                SendNotification("notification_leave_guild_success");
            }
            else
            {
                SendNotification("notifcation_open_guild_members_page", gvo);
            }
        }
    }



	/// <summary>
	/// 接受帮会邀请 getguild
	/// </summary>
	public void joinGuild(string guildId)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("action", "GuildService.join");
		dic.Add("guildId", guildId);

		// Posts to join.php, which differs from requestJoinGuild's request.php; both replies are
		// parsed as GuildVO.
		DServerConnection.instance.Post<GuildVO>("api/guild/join.php", dic, new CompleteCallBack<GuildVO>(joinGuild_completedHandler), null);
	}

    protected void joinGuild_completedHandler(GuildVO gvo)
    {
        if (gvo.success)
        {
            // Only status 1 opens the main screen; any other status, even on success, sends
            // nothing.
            if (gvo.status == 1) {
                SendNotification("notification_open_guild_main", gvo);
            }
        }
    }

	
	/// <summary>
	/// request joining a guild
	/// </summary>
	public void requestJoinGuild(string guildId)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("action", "GuildService.request");
		dic.Add("guildId", guildId);

		DServerConnection.instance.Post<GuildVO>("api/guild/request.php", dic, new CompleteCallBack<GuildVO>(requestJoinGuild_completedHandler), null);
	}

    protected void requestJoinGuild_completedHandler(GuildVO gvo)
    {
        if (gvo.success)
        {
        }
    }

	
	/// <summary>
	/// 从该帮会踢人
	/// </summary>
    public void kickGuildMemeber(string playerUid)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.kick");
        // The target player's uid is sent under the key "to", as it is for demote, promote and
        // memberPK.
        dic.Add("to", playerUid);

        DServerConnection.instance.Post<GuildMembersVO>("api/guild/kick.php", dic, new CompleteCallBack<GuildMembersVO>(kickGuildMemeber_completedHandler), null);
    }

    protected void kickGuildMemeber_completedHandler(GuildMembersVO gvo)
    {
        if (gvo.success)
        {
            if (gvo.status == 0)
            {
                SendNotification("notification_leave_guild_success");
            }
            else
            {
                // The members page is reopened with the member data carried in this reply, so the
                // list shown comes from the server's answer to the kick.
                SendNotification("notifcation_open_guild_members_page", gvo);
            }
        }
    }

	public void demoteGuildMemeber(string playerUid)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("action", "GuildService.demote");
		dic.Add("to", playerUid);
		
		// Handled like kick: status 0 leaves the guild screens, and any other status reopens the
		// members page with the reply.
		DServerConnection.instance.Post<GuildMembersVO>("api/guild/demote.php", dic, new CompleteCallBack<GuildMembersVO>(demoteGuildMemeber_completedHandler), null);
	}

    protected void demoteGuildMemeber_completedHandler(GuildMembersVO gvo)
    {
        if (gvo.success)
        {
            if (gvo.status == 0)
            {
                SendNotification("notification_leave_guild_success");
            }
            else
            {
                SendNotification("notifcation_open_guild_members_page", gvo);
            }
        }
    }

	public void promoteGuildMemeber(string playerUid)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("action", "GuildService.promote");
		dic.Add("to", playerUid);
		
		// Same shape as demote, with its own action and endpoint and the same status routing in
		// its handler.
		DServerConnection.instance.Post<GuildMembersVO>("api/guild/promote.php", dic, new CompleteCallBack<GuildMembersVO>(promoteGuildMemeber_completedHandler), null);
	}

    protected void promoteGuildMemeber_completedHandler(GuildMembersVO gvo)
    {
        if (gvo.success)
        {
            if (gvo.status == 0)
            {
                SendNotification("notification_leave_guild_success");
            }
            else
            {
                SendNotification("notifcation_open_guild_members_page", gvo);
            }
        }
    }
    #endregion

    #region Leaving/Disbanding

	/// <summary>
	/// 离开帮会
	/// </summary>
    public void leaveGuild()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.leave");

        DServerConnection.instance.Post<GuildLeaveVO>("api/guild/leave.php", dic, new CompleteCallBack<GuildLeaveVO>(leaveGuild_completedHandler), null);
    }

    protected void leaveGuild_completedHandler(GuildLeaveVO gvo)
    {
        if (gvo.success)
        {
            // A successful leave always sends the leave notification, whatever its status.
            SendNotification("notification_leave_guild_success");
        }
    }

	/// <summary>
	/// 取消解散帮会
	/// </summary>
    public void undisbandGuild()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.undisband");

        DServerConnection.instance.Post<GuildUndisbandVO>("api/guild/undisband.php", dic, new CompleteCallBack<GuildUndisbandVO>(undisbandGuild_completedHandler), null);
    }

    protected void undisbandGuild_completedHandler(GuildUndisbandVO gvo)
    {
        if (gvo.success)
        {
            // The reply is passed on so listeners get its fields along with the success
            // notification.
            SendNotification("notification_undisband_guild_success", gvo);
        }
    }

    public void disbandGuild()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.disband");

        DServerConnection.instance.Post<GuildDisbandVO>("api/guild/disband.php", dic, new CompleteCallBack<GuildDisbandVO>(disbandGuild_completedHandler), null);
    }

    protected void disbandGuild_completedHandler(GuildDisbandVO gvo)
    {
        if (gvo.success)
        {
            // As with undisband, the whole reply is sent with the notification.
            SendNotification("notification_disband_guild_success", gvo);
        }
    }
    #endregion

    #region Options

    /// <summary>
    /// 保存设置
    /// </summary>
    /// <param name="setting"></param>
    public void saveGuildOption(OptionsSetting setting)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.saveOption");
        // joinType is converted with ToString, while the three alias strings are posted as given.
        dic.Add("joinType", setting.joinType.ToString());
        dic.Add("leaderAlias", setting.leaderAlias);
        dic.Add("officerAlias", setting.officerAlias);
        dic.Add("memberAlias", setting.memberAlias);

        DServerConnection.instance.Post<GuildOptionVO>("api/guild/saveoption.php", dic, new CompleteCallBack<GuildOptionVO>(saveGuildOption_completedHandler), null);
    }

    protected void saveGuildOption_completedHandler(GuildOptionVO gvo)
    {
        if (gvo.success)
        {
            // Only status 0 acts; any other status, even on success, sends nothing.
            if (gvo.status == 0)
            {
                SendNotification("notification_leave_guild_success");
            }
        }
    }

    /// <summary>
    /// /获取主界面信息
    /// </summary>
    public void openGuildMainPage()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.getGuild");

        // Uses the same action and endpoint as getGuild, but its handler treats any status other
        // than 1 as a leave and opens "notification_open_guild_main_page" rather than
        // "notification_open_guild_main".
        DServerConnection.instance.Post<GuildVO>("api/guild/getguild.php", dic, new CompleteCallBack<GuildVO>(openGuildMainPage_completedHandler), null);
    }

    protected void openGuildMainPage_completedHandler(GuildVO gvo)
    {
        if (gvo.success)
        {
            if (gvo.status == 1)
            {
				SendNotification("notification_open_guild_main_page", gvo); 
            }
            else
            {
                SendNotification("notification_leave_guild_success");
            }
        }
    }
    #endregion


    #region INVITE

    /// <summary>
    /// 玩家邀请某人进入帮会
    /// </summary>
    /// <param name="playerName"></param>
    public void inviteJoinGuild(string playerName)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.invite");
        // The invitee is identified by name here, not by uid as in kick, demote and promote.
        dic.Add("name", playerName);

        DServerConnection.instance.Post<GuildInviteVO>("api/guild/invite.php", dic, new CompleteCallBack<GuildInviteVO>(inviteJoinGuild_completedHandler), null);
    }

    protected void inviteJoinGuild_completedHandler(GuildInviteVO gvo)
    {
        if (gvo.success)
        {
            // Only status 0 acts; other successful statuses and failures send nothing.
            if (gvo.status == 0)
            {
                SendNotification("notification_leave_guild_success");
            }
        }
        else
        {
        }
    }
    #endregion



    #region GuildOption
    /// <summary>
    /// 帮会设置
    /// </summary>
    public void getGuildOption()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();

        dic.Add("action", "GuildService.getGuild");
        // The same getGuild call as getGuild and openGuildMainPage, but the reply is parsed as
        // GuildOptionVO so its option fields can be read.
        DServerConnection.instance.Post<GuildOptionVO>("api/guild/getguild.php", dic, new CompleteCallBack<GuildOptionVO>(getGuildOption_completedHandler), null);
    }

    protected void getGuildOption_completedHandler(GuildOptionVO gvo)
    {
        if (gvo.success)
        {
            if (gvo.status == 0)
            {
                SendNotification("notification_leave_guild_success");
            }
            else
            {
                SendNotification("notification_open_guild_options_page", gvo);
            }
        }
    }
    #endregion


    #region Guild Edit
    /// <summary>
    /// 帮会属性修改
    /// </summary>
    public void editCrest(CrestSetting setting)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.editCrest");
        // The four crest values are each sent as their ToString form.
        dic.Add("crestStyleId", setting.crestStyleId.ToString());
        dic.Add("crestBaseColor", setting.crestBaseColor.ToString());
        dic.Add("crestPrimaryColor", setting.crestPrimaryColor.ToString());
        dic.Add("crestEmblem", setting.crestEmblem.ToString());

        DServerConnection.instance.Post<GuildVO>("api/guild/editcrest.php", dic, new CompleteCallBack<GuildVO>(editCrest_completedHandler), null);
    }

    protected void editCrest_completedHandler(GuildVO gvo)
    {
        if (gvo.success)
        {
            if (gvo.status == 0)
            {
                SendNotification("notification_leave_guild_success");
            }
            else
            {
                // A successful edit reopens the guild main screen with the guild returned in the
                // reply.
                SendNotification("notification_open_guild_main", gvo);
            }
        }
    }
    #endregion



    #region Guild Member PVPInfo

    //帮派成员挑战
    public void memberPK(string to)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.memberPK");
        dic.Add("to", to);
        DServerConnection.instance.Post<PVPInfoVO>("api/guild/memberpk.php", dic, new CompleteCallBack<PVPInfoVO>(memberPK_completedHandler), null);
    }

    protected void memberPK_completedHandler(PVPInfoVO pvo)
    {
        if (pvo.success)
        {
            // mergeSelfData runs before the notification, so listeners receive the vo after that
            // call.
            pvo.mergeSelfData();
            SendNotification("getPvPBattleInfoOk", pvo);
        }
    }

    /// <summary>
    /// Collects the crest bundles that are not in Unity's cache at their version. Each style and
    /// each emblem can add up to two entries, full size and small, both checked against the item's
    /// single Version, so 3 styles and 2 emblems with nothing cached give 10 entries. An empty list
    /// opens the editor at once; otherwise the download is requested and the editor is not opened
    /// from this method.
    /// </summary>
    public void CheckCrestRes(GuildVO vo)
    {
        List<OTABundleVO> list = new List<OTABundleVO>();

        if (CrestStyle != null && CrestStyle.Length > 0)
        {
            foreach (GDS_CrestStyle item in CrestStyle)
            {
                string url = CrestItemCommonBase.GetCrestResURL(item.CrestStyleImageName);
                int version = item.Version;

                // Caching.IsVersionCached is true when the bundle for this URL and version is
                // already in Unity's cache, so only missing ones are queued.
                if (!UnityEngine.Caching.IsVersionCached(url, version))
                {
                    HDebug.Log("style:" + url);
                    OTABundleVO otaVO = new OTABundleVO();
                    otaVO.url = url;
                    otaVO.version = version;
                    list.Add(otaVO);
                }

                // The small image reuses the full-size item's Version.
                url = CrestItemCommonBase.GetSmallCrestResURL(item.CrestStyleImageName);
                if (!UnityEngine.Caching.IsVersionCached(url, version))
                {
                    HDebug.Log("small style:" + url);
                    OTABundleVO otaVO = new OTABundleVO();
                    otaVO.url = url;
                    otaVO.version = version;
                    list.Add(otaVO);
                }
            }
        }

        if (CrestEmblem != null && CrestEmblem.Length > 0)
        {
            foreach (GDS_CrestEmblem item in CrestEmblem)
            {
                string url = CrestItemCommonBase.GetCrestResURL(item.CrestImageName);
                int version = item.Version;

                if (!UnityEngine.Caching.IsVersionCached(url, version))
                {
                    HDebug.Log("emblem:" + url);
                    OTABundleVO otaVO = new OTABundleVO();
                    otaVO.url = url;
                    otaVO.version = version;
                    list.Add(otaVO);
                }

                url = CrestItemCommonBase.GetSmallCrestResURL(item.CrestImageName);
                if (!UnityEngine.Caching.IsVersionCached(url, version))
                {
                    HDebug.Log("small emblem:" + url);
                    OTABundleVO otaVO = new OTABundleVO();
                    otaVO.url = url;
                    otaVO.version = version;
                    list.Add(otaVO);
                }
            }
        }

        // Nothing to download, so the edit crest notification is sent with vo and the download
        // path is skipped.
        if (list.Count == 0)
        {
            //miss bundle normal open edit crest
            HDebug.Log("miss bundle is 0! direct open menu!");
            SendNotification("notificaion_open_edit_crest", vo);
            return;
        }

        // The download request goes out first, then "notification_get_guild_value" carrying vo,
        // and only then is bBeginDownloadOTA set.
        ApplicationFacade.Instance.SendNotification("game_download_ingame_ota_resource", list);
        ApplicationFacade.Instance.SendNotification("notification_get_guild_value", vo);
        GuildEditCrestMediator.bBeginDownloadOTA = true;
    }
    #endregion

    #region Guild Gift

    //获取帮会宝箱列表
    public void getGuildGifts(string page, string lookCnt)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.getChests");
        dic.Add("page", page);
        // lookCnt is posted as the caller's string, with no conversion.
        dic.Add("count", lookCnt);

        DServerConnection.instance.Post<GuildGiftsVO>("api/guild/getchests.php", dic, new CompleteCallBack<GuildGiftsVO>(getGuildGifts_completeHandler), null);
    }

    public void getGuildGifts_completeHandler(GuildGiftsVO gvo)
    {
        if (gvo.success)
        {
            if (gvo.status == 0)
            {
                SendNotification("notification_leave_guild_success");
            }
            else
            {
                // The shared chest config is only overwritten when the reply includes it.
                if (gvo.guildGiftLevelConfig != null) {
                    GuildChest = gvo.guildGiftLevelConfig;
                }
                SendNotification("notification_open_guild_gift_page", gvo);
            }
        }
    }

	/// <summary>
	/// 领取帮会礼物 GuildService.collectChest
	/// </summary>
    public void CollectChest(string id)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.collectChest");
        dic.Add("id", id);
        DServerConnection.instance.Post<GuildChestItemsVO>("api/guild/collectchest.php", dic, new CompleteCallBack<GuildChestItemsVO>(CollectChest_complectHandler), null);
    }

    public void CollectChest_complectHandler(GuildChestItemsVO gvo)
    {
        if (gvo.success)
        {
            // Status 0 leaves the guild screens; any other status passes the collected chest items
            // on.
            if (gvo.status == 0)
            {
                SendNotification("notification_leave_guild_success");
            }
            else
            {
                SendNotification("notification_collect_guild_gift", gvo);
            }
        }
    }

//	宝箱测试接口
	public void GuildGiftTest()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("action", "GuildService.GuildGiftTest");

		// Posted to gateway.php with a null callback, so no handler in this class runs for the
		// reply.
		DServerConnection.instance.Post<BaseVO>("gateway.php", dic, null, null);
	}
	#endregion
}
