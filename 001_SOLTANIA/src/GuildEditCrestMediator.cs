/*
 * PureMVC mediator for the guild crest editor screen. Notifications open the view or reopen it
 * after an in-game OTA download finishes, and they refresh the guild data it holds. Button actions
 * from GuildEditCrestView decide between saving the crest (after a badge-item prompt for premium
 * crests), closing, or finishing the celebration overlay. The static flags carry the first-edit
 * state and the pending-download state across uses. Both the close path and the finishing path
 * release the SMALL_CREST asset pool that the picker items fill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class GuildEditCrestMediator : GuildModuleMediator
{
	public const string NAME = "GuildEditCrestMediator";
	GuildVO vo;
	GuildProxy gp;
    GuildEditCrestView guildEditCrestView;
	/// <summary>
	/// True while the guild's first crest edit is in progress. The view receives it, and save and
	/// close both clear it.
	/// </summary>
	public static bool bFirstTimeEditCrest = false;

	public GuildEditCrestMediator(GuildEditCrestView view) : base(NAME, view)
	{
		view.actionHandler = this;
        guildEditCrestView = view;

		gp = (Facade.RetrieveProxy("GuildProxy")) as GuildProxy;
	}

    /// <summary>
    /// When set, an "ingame_ota_complete_ok" notification reopens the editor; each reopen clears
    /// it.
    /// </summary>
    public static bool bBeginDownloadOTA = false;
    
	public override string GetModuleName()
	{
		return "module_guild_edit_crest";
	}
	
	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests( );
		list.Add("notificaion_open_edit_crest");

        list.Add("ingame_ota_complete_ok");
        list.Add("notification_get_guild_value");
        return list;
	}

	public override void HandleNotification(PureMVC.Interfaces.INotification notification)
	{
		base.HandleNotification(notification);
		
		object data = notification.Body;
		switch (notification.Name)
		{
            // Stores the guild data, pushes the module, clears any pending download state and
            // fills the view.
            case "notificaion_open_edit_crest":
            {
                vo = data as GuildVO;
                Push(false, true);
                bBeginDownloadOTA = false;
                guildEditCrestView.SetContent(vo, bFirstTimeEditCrest);
                break;
            }
            case "ingame_ota_complete_ok":
            {
                // OTA completion is ignored unless a download was flagged. A flagged completion
                // reopens the editor exactly as the open notification does.
                if (bBeginDownloadOTA)
                {
                    Push(false, true);
                    bBeginDownloadOTA = false;
                    guildEditCrestView.SetContent(vo, bFirstTimeEditCrest);
                }
                break;
            }
            case "notification_get_guild_value":
            {
                // Only refreshes the stored guild data; the view is not rebuilt here.
                vo = data as GuildVO;
                break;
            }
		}
	}

	public override void OnModuleSwitchedIn()
	{
		base.OnModuleSwitchedIn();
		MainContainer.SetBackground("Bg/bg_deck");
		MainContainer.HideSideBar(true);
        guildEditCrestView.ResetCrest();
	}

	public override void OnModuleSwitchedOut()
	{
		base.OnModuleSwitchedOut();
	}

	public override void handleAction(string action, object data, object sender)
	{
		GuildEditCrestView view = sender as GuildEditCrestView;
		GuildProxy gp = (Facade.RetrieveProxy("GuildProxy")) as GuildProxy;
        switch (action)
        {
            case "action_save_btn_clicked":
                ItemProxy ip = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
                // A premium crest needs a crest badge item. With none in stock, the player is
                // asked to use one. If ItemProxy cannot be found, saving goes straight ahead.
                if (view.crestItem.IsPremium() && ip != null && ip.GetItemCount( (int)DataLookupsCache.FixItemIdEnum.ITEM_CREST_BADGE) <1 )
                {
					UseItemConfirmationVO useVO = new UseItemConfirmationVO(string.Empty, (int)DataLookupsCache.FixItemIdEnum.ITEM_CREST_BADGE, 1, false, ( bool yes ) => 
                                                                            { 
                        // Yes clears the lists and shows the celebration. No covers the screen
                        // with a mask at 0.6 opacity.
                        if (yes) { view.ClearAllList(); view.ActiveCheers(); } 
                        else { MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f); } ;return; 
                    }, UseItemConfirmationVO.UseItemType.NormalType);
                    SendNotification("module_use_item_prompt", useVO);
                }
                else
                {
                    view.ClearAllList();
                    view.ActiveCheers();    
                }
                bFirstTimeEditCrest = false;
    			break;
            case "action_close_btn_clicked":
                // On a first edit, closing still saves a non-premium crest through editCrest,
                // since it costs nothing.
                if (!view.crestItem.IsPremium() && bFirstTimeEditCrest)
                {
                    gp.editCrest(view.crestItem.Setting);
                }
                view.ClearAllList();
                Pop(true);
                // Outside the first edit, closing asks the server for the guild again rather than
                // saving.
                if (!bFirstTimeEditCrest)
                {
                    gp.getGuild();
                }
                bFirstTimeEditCrest = false;
                // Frees the small crest textures that the picker items loaded into this pool.
                AssetPool.Instance.Release(AssetPoolId.SMALL_CREST);
    			break;
            // Clicking away from the celebration closes everything, then sends the crest setting
            // shown in the cheer to the server.
            case "action_cheer_bg_clicked":
                view.ResetCheers();
                Pop(true);
                gp.editCrest(view.cheer.mCrest.Setting);
                AssetPool.Instance.Release(AssetPoolId.SMALL_CREST);
                break;
		}
	}
}
