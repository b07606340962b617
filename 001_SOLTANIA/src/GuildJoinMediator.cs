/*
 * Connects the guild search view to GuildProxy in the PureMVC pattern. View clicks arrive in
 * handleAction and become lookupGuild requests or module pops; lookup responses come back as
 * notifications that fill the view. The first lookup response also pushes the module on screen,
 * while refresh responses only update the list. Switching in shows the screen mask; switching out
 * hides it and releases the pooled crest style and emblem assets.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using ValnoVia.Core;

public class GuildJoinMediator : GuildModuleMediator
{
    public new const string NAME = "GuildJoinMediator";
    private GuildJoinView guildJoinView;
	
    /// <summary>
    /// Registers itself as the view's action handler, so the view's clicks reach handleAction.
    /// </summary>
    public GuildJoinMediator(GuildJoinView view)
        : base ("GuildJoinMediator", view)
	{
        view.actionHandler = this;
		guildJoinView = view;
	}

    public override string GetModuleName()
	{
		return "module_guild_join";
	}

	#region Notification handler

    public override IList<string> ListNotificationInterests()
	{
        // Extends the base class's interests rather than replacing them, so the base
        // HandleNotification still receives its own notifications.
        var result = base.ListNotificationInterests();

        result.Add(ApplicationFacade.NOTIFICATION_LOOKUP_GUILD_RESPONSE);
        result.Add(ApplicationFacade.NOTIFICATION_LOOKUP_GUILD_REFRESH_RESPONSE);

		return result;
	}

	public override void HandleNotification(INotification notification)
	{
        base.HandleNotification(notification);
        object aBody = notification.Body;

        switch (notification.Name)
		{
            case ApplicationFacade.NOTIFICATION_LOOKUP_GUILD_RESPONSE:
                {
                    GuildLookupVO vo = aBody as GuildLookupVO;

                    guildJoinView.SetContent(vo);

                    // The module is pushed only after SetContent, so the view already holds the
                    // search results when it is shown.
                    Push(false, true);
                    break;
                }

            case ApplicationFacade.NOTIFICATION_LOOKUP_GUILD_REFRESH_RESPONSE:
                {
                    GuildLookupVO vo = aBody as GuildLookupVO;
                    guildJoinView.SetContent(vo);
                    break;
                }

            case ApplicationFacade.NOTIFICATION_JOIN_GUILD_RESPONSE:
                {
                    GuildJoinVO vo = aBody as GuildJoinVO;
                    break;
                }
        }
	}
    #endregion

    #region Module handler

	public override void OnModuleSwitchedIn()
	{
		base.OnModuleSwitchedIn();

        MainContainer.ShowScreenMask(true, false, false, null, null, 1.0f);
	}

	public override void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut();

		MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);

        // Releases the pooled textures requested under the crest style and emblem ids, such as
        // those OTA_Crest loads for the listed guilds.
        AssetPool.Instance.Release(AssetPoolId.CREST_STYLE);
        AssetPool.Instance.Release(AssetPoolId.CREST_EMBLEM);
    }

    public override void handleAction(string action, object data, object sender)
	{
        // sender is expected to be the GuildJoinView, since the search and refresh branches read
        // its lastPrefix and vo.
        GuildJoinView realSender = sender as GuildJoinView;
		
        GuildProxy g_proxy = this.Facade.RetrieveProxy(GuildProxy.NAME) as GuildProxy;

		switch (action) 
		{
            case GuildJoinView.AC_SEARCH_BTN_CLICKED:
			{
                    HDebug.Log("AC_SEARCH_BTN_CLICKED");
                    // A new search starts at page "0" with the view's last prefix; a refresh asks
                    // for vo.nextPage with the same prefix.
                    g_proxy.lookupGuild(realSender.lastPrefix, "0", GuildJoinView.LOOKUP_COUNT, false, 1);
				break;
			}
            case GuildJoinView.AC_REFRESH_PAGE:
			{	

                HDebug.Log("AC_REFRESH_PAGE");
                g_proxy.lookupGuild(realSender.lastPrefix, realSender.vo.nextPage.ToString(), GuildJoinView.LOOKUP_COUNT, false, 1);
				break;
			}
            case GuildJoinView.AC_CLOSE_BTN_CLICKED:
			{
                // Close clears the result list before popping; join only pops.
                realSender.ClearJoinList();
                Pop(true);
				break;
			}
            case GuildJoinView.AC_JOIN_BTN_CLICKED:
			{
				Pop(true);
                
				break;
			}
		}
	}

	#endregion
}
