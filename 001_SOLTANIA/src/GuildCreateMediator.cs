/*
 * Mediates the guild creation screen and acts as the view's action handler. It pushes and fills
 * the view on "notification_open_guild_create". It pops the view on close, on
 * "notification_creat_succ", or on "notification_create_guild_response", which also sends
 * "notification_open_guild_main" with the returned GuildVO. Switching in shows a screen mask;
 * switching out hides it and clears the view's inputs.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using ValnoVia.Core;
using UnityEngine;
using System;

public class GuildCreateMediator : GuildModuleMediator
{
    public new const string NAME = "GuildCreateMediator";
    private GuildCreateView guildCreateView;

    public GuildCreateMediator(GuildCreateView view)
        : base(NAME, view) {
        // The view reports its clicks through this field, so without it the create and close
        // buttons reach no handler.
        view.actionHandler = this;
        guildCreateView = view;
    }
    public override string GetModuleName()
    {
        return "model_guild_create";
    }
    /// <summary>
    /// Lists the notification interests.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> notifyList = base.ListNotificationInterests();
        notifyList.Add("notification_open_guild_create");
        notifyList.Add("notification_create_guild_response");
		notifyList.Add("notification_creat_succ");
        return notifyList;
    }
    /// <summary>
    /// Handles the notification.
    /// </summary>
    /// <param name="notification">Notification.</param>
    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        System.Object data = notification.Body;
        switch (notification.Name)
        {
            case "notification_open_guild_create":
                GuildVO vo = data as GuildVO;
                Push();
                guildCreateView.SetContent(vo);
                break;
            case "notification_create_guild_response":
                Pop();
                GuildVO getVo = data as GuildVO;
                SendNotification("notification_open_guild_main", getVo);
                break;
			case "notification_creat_succ":
				Pop();
				break;
        }
    }
    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();
        MainContainer.ShowScreenMask(true, false, false, null, null, 1.0f);
    }
    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();
        MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
        guildCreateView.Reset();
    }
    /// <summary>
    /// Handles the action.
    /// </summary>
    /// <param name="action">Action.</param>
    /// <param name="data">Data.</param>
    /// <param name="sender">Sender.</param>
    public override void handleAction(string action, System.Object data, System.Object sender)
    {
        GuildCreateView createView = sender as GuildCreateView;
        GuildProxy pro = Facade.RetrieveProxy("GuildProxy") as GuildProxy;

        switch (action)
        {
            case GuildCreateView.AC_CREATE_BTN_CLICKED:
                // Requires sender to be the GuildCreateView, which passes itself. The join type is
                // sent as a decimal string, so 2 becomes "2".
                pro.createGuild(createView.myInfo.name, createView.myInfo.desc, createView.myInfo.joinType.ToString());
                break;
            case GuildCreateView.AC_CLOSE_BTN_CLICKED:
                Pop();
                break;
        }
    }
}
