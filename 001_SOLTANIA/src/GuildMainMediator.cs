/*
 * Connects the guild screen to the rest of the app through PureMVC notifications.
 * HandleNotification casts each guild payload to its VO type and hands it to the matching
 * GuildMainView method; the main-open notification also pushes the module. handleAction runs the
 * other way, turning view clicks into GuildProxy requests, a trip home, or a pop for crest
 * editing. Switching in sets the background and hides the side bar, and switching out releases the
 * crest style and emblem assets.
 */
using PrideRo;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildMainMediator : GameModuleMediator {

    /// <summary>
    /// Set to true just before this module pops for crest editing; no code in this class sets it
    /// back to false.
    /// </summary>
    public static bool bGuildOpen = false;
	
	// mediator名
	public new const string NAME = "GuildMainMediator";

    private static Dictionary<string, int> mapGuildScrollView = null; //position for each tab's scrollview
    private static Dictionary<string, int> mapMaxScrollSlots = null;  //max items per scrollview
    
    GuildMainView guildMainView;

    public GuildMainMediator(GuildMainView view) : base(NAME, view) {
        // The view sends its clicks back through actionHandler, and handleAction below receives
        // them.
        view.actionHandler = this;
        guildMainView = view;
    }

    public override string GetModuleName() {
        return "module_guild_main";
    }

    // 返回值设定mediator获取消息的事件
    public override IList<string> ListNotificationInterests() {
        // Starts from the base class's list so inherited notifications stay subscribed.
        IList<string> notificationInterests = base.ListNotificationInterests();
        notificationInterests.Add("notification_open_guild_main");
        notificationInterests.Add("notification_open_guild_main_page");
        notificationInterests.Add("notifcation_open_guild_members_page");
        notificationInterests.Add("notification_open_guild_leaderboard_page");
        notificationInterests.Add("notification_open_guild_options_page");
        notificationInterests.Add("notification_open_guild_gift_page");
        notificationInterests.Add("notification_undisband_guild_success");
        notificationInterests.Add("notification_disband_guild_success");
        notificationInterests.Add("notification_leave_guild_success");
        notificationInterests.Add("notification_collect_guild_gift");
        return notificationInterests;
    }

    // mediator从外界proxy或者command获取的消息都会在这里处理
    public override void HandleNotification(PureMVC.Interfaces.INotification notification) {
        base.HandleNotification(notification);

        // 通过notification.Body拿到消息，用于处理
        object msg = notification.Body;
        // 这里用名称来判断要处理哪种消息，用于管理多个消息

        switch (notification.Name) {
            case ("notification_open_guild_main"):
                // Each payload is cast with as, so a body of the wrong type reaches the view as
                // null.
                GuildVO vo = msg as GuildVO;
                guildMainView.SetContent(vo);
                // Only the main-open notification pushes this module; the other cases update the
                // already open view.
                Push(false, true);
                break;

            case ("notification_open_guild_main_page"):
                GuildVO mainPageVO = msg as GuildVO;
                guildMainView.ActiveMainPage(mainPageVO);
                break;

            case ("notifcation_open_guild_members_page"):
                GuildMembersVO membersPageVO = msg as GuildMembersVO;
                guildMainView.AcitveMembersPage(membersPageVO);
                break;

            case ("notification_open_guild_leaderboard_page"):
                GuildLookupVO leaderboardPageVO = msg as GuildLookupVO;
                guildMainView.ActiveLeaderboardPage(leaderboardPageVO);
                break;

            case ("notification_open_guild_options_page"):
                GuildOptionVO optionVO = msg as GuildOptionVO;
                guildMainView.ActiveOptionsPage(optionVO);
                break;

            case ("notification_undisband_guild_success"):
                GuildUndisbandVO undisbandVO = msg as GuildUndisbandVO;
                guildMainView.UndisbandSuccess(undisbandVO);
                break;

            case ("notification_disband_guild_success"):
                GuildDisbandVO disbandVO = msg as GuildDisbandVO;
                guildMainView.DisbandSuccess(disbandVO);
                break;

            case ("notification_leave_guild_success"):
                // After leaving the guild, the module pops without updating the view.
                Pop(true);
                break;
            case ("notification_open_guild_gift_page"):
                GuildGiftsVO giftVo = msg as GuildGiftsVO;
                guildMainView.ActiveGiftPage(giftVo);
                break;
            case ("notification_collect_guild_gift"):
                GuildChestItemsVO collectVo = msg as GuildChestItemsVO;
                guildMainView.ActiveGiftChestView(collectVo);
                break;
        }
    }

	public override void OnModuleSwitchedIn() {
        MainContainer.SetBackground("Bg/bg_deck");
        MainContainer.HideSideBar(true, null);
	}

	public override void OnModuleSwitchedOut() {
        AssetPool.Instance.Release(AssetPoolId.CREST_STYLE);
        AssetPool.Instance.Release(AssetPoolId.CREST_EMBLEM);
	}

    public override void handleAction(string action, object data, object sender) {
        // Looked up on every action rather than cached.
        GuildProxy gp = Facade.RetrieveProxy("GuildProxy") as GuildProxy;

        switch (action) {
            case ("action_main_page_clicked"):
                HDebug.Log("AC_MAIN_PAGE_CLICKED");
                gp.openGuildMainPage();
                break;

            case ("action_members_page_clicked"):
                HDebug.Log("AC_MEMBERS_PAGE_CLICKED");
                // Members are requested for the guild id held in the view's mGetVO, starting at
                // page "0", so that VO must already carry guildInfo.
                gp.getGuildMembers(guildMainView.mGetVO.guildInfo.id.ToString(), "0");
                break;

            case ("action_leaderboard_page_clicked"):
                HDebug.Log("AC_LEADERBOARD_PAGE_CLICKED");
                // The leaderboard tab always opens on the total ranking (type 1) from page "0",
                // matching the view's default rankType.
                gp.getGuildLeaderboard(String.Empty, "0", GuildLeaderboardPageView.LOOKUP_COUNT, 1);
                break;

            case ("action_options_page_clicked"):
                HDebug.Log("AC_OPTIONS_PAGE_CLICKED");
                gp.getGuildOption();
                break;

            case ("action_close_btn_clicked"):
                // The view is reset before the home notification is sent.
                guildMainView.Reset();
                SendNotification("menu_option_go_home");
                break;

            case ("action_main_page_edit_crest_clicked"):
                // sender must be the main page view: its guildVO is passed to CheckCrestRes after
                // bGuildOpen is set and the module pops.
                GuildMainPageView tempView = sender as GuildMainPageView;
                bGuildOpen = true;
                Pop(true);
                gp.CheckCrestRes(tempView.guildVO);
                break;
            case ("action_gift_page_clicked"):
                gp.getGuildGifts("0", GuildGiftPageView.LOOKUP_COUNT.ToString());
                break;
        }
    }
}
