/*
 * Reacts when a module becomes current. It looks the module name from the body up in two static
 * tables: one decides which side toolbar menu to show, the other whether the ApBp bar is shown. It
 * then sends a series of notifications about chat visibility, the offer tool and interstitial ad
 * status, always in the same order, and finally clears the UI cursor. A closing check can hide
 * chat again for players who have no player data or have not finished FTE stage 0. Because that
 * check comes last, it overrides the earlier chat choice.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class ModuleSwitchedCommad : SimpleCommand
{
    /// <summary>
    /// Maps a module name to a side toolbar menu name. Keys use the default ordinal, case-sensitive
    /// comparer, so "MODULE_PVE_RESULT" matches only that exact upper-case spelling. Several
    /// modules share a value: both home modules give "home", and the evolve and foil results both
    /// give "evolve_result". The value "empty" is an ordinary non-empty string and still triggers
    /// the toolbar notification. Modules missing here send no toolbar notification at all.
    /// </summary>
    public static Dictionary<string, string> menuMap = new Dictionary<string, string>()
                                                                                            {
                                                                                                {"module_home", "home"},
                                                                                                {"module_evolve_home", "home"},
                                                                                                {"module_quest", "quest_map"},
                                                                                                {"module_questing", "questing"},
                                                                                                {"module_gacha", "gacha"},
                                                                                                {"module_gacha_summary", "back_pop_stack"},
                                                                                                {"module_gacha_event", "gacha_event"},
                                                                                                {"module_deck_manager", "deck_manager"},
                                                                                                {"module_deck_editor", "deck_edit"},
                                                                                                {"module_new_deck_editor", "new_deck_edit"},
                                                                                                {"module_card_merge_result", "merge_result"},
                                                                                                {"module_shop", "shop"},
                                                                                                {"module_boss_list", "boss_list"},
                                                                                                {"module_card_browser", "card_browser"},
                                                                                                {"module_boss_show", "boss_show"},
                                                                                                {"module_player_info", "player_info"},
                                                                                                {"module_pvp", "pvp"},
                                                                                      			{"module_pvp_player", "pvp_player"},
                                                                                                {"module_pvp_result", "pvp_result"},
                                                                                                {"module_big_arena", "arena"},
																								{"module_small_arena", "arena_small"},
																								{"module_arena_lobby", "arena_lobby"},
                                                                                                {"module_points_dispatch", "level_up"},
                                                                                                {"MODULE_PVE_RESULT", "pve_result"},
                                                                                                {"module_gift_box", "giftbox"},
                                                                                                {"module_faction_desc", "factionDesc"},
                                                                                                {"module_evolve_sell_card", "upgrade_sell"},
                                                                                                {"module_evolve_evolve", "upgrade_evolve"},
                                                                                                {"module_card_enhance", "upgrade_enhance"},
                                                                                                {"module_evolve_foil", "upgrade_foil"},
                                                                                                {"module_versus_anim", "versus"},
                                                                                                {"module_setting","settings"},
                                                                                                {"module_setting_lang","setting_lang"},
                                                                                                {"module_castle_marching", "castlesiege_marching"},
                                                                                                {"module_castle_enter_state", "castle_enter_state"},
																								{"module_castle_enter_select_difficulty", "castle_enter_select_difficulty"},
																								{"module_achievement", "achievement"},
																								{"module_dailyquest_new", "dailyquest"},
                                                                                                {"module_foil_fte", "card_foil_fte"},
                                                                                                {"notification_item_browser", "item_browser"},
                                                                                                {"module_castle_story", "castle_story"},
                                                                                                {"module_friend_rewards_input", "friend_rewards_input"},
                                                                                                {"module_friend_rewards_invite", "friend_rewards_invite"},
                                                                                                {"module_friend_rewards_introduce", "friend_rewards_introduce"},
                                                                                                {"module_help", "help"},
                                                                                                {"module_inventory", "private_inventory"},
                                                                                                {"module_global_inventory", "global_inventory"},
                                                                                                {"module_subscription_reward", "empty"},
																								{"module_evolve_result", "evolve_result"},
																								{"module_foil_result", "evolve_result"},
																								{"module_box_gacha", "box_gacha"},
																								{"module_gallery", "gallery"},
																								{"module_collection", "collection"}
                                                                                            };

    /// <summary>
    /// Maps a module name to an ApBp mode. Execute shows the bar for 1 and hides it for 0. Any
    /// other value, such as the 3 used by the confirm dialog, use item prompt and castle enter
    /// state modules, leaves the bar as it was. A module not listed here hides the bar, which
    /// differs from a listed module with value 3.
    /// </summary>
    public static Dictionary<string, int> abpMap = new Dictionary<string, int>()
                                                                                            {
                                                                                                {"module_home", 0},
																								{"module_player_info", 1},
                                                                                                {"module_quest", 1},
                                                                                                {"module_questing", 1},
                                                                                                {"module_boss_show", 1},
                                                                                                {"module_confirm_dialog", 3},
                                                                                                {"module_use_item_prompt", 3},
                                                                                                {"module_castle_enter_state", 3},
																								{"module_castle_world_map", 1},
                                                                                                {"module_castle_marching", 1}
                                                                                            };

    public ModuleSwitchedCommad()
    {
    }

    public override void Execute(INotification notification)
    {
        // The body must be a non-null string. A null name makes ContainsKey throw
        // ArgumentNullException before anything is sent.
        string moduleName = notification.Body as string;
        // Stays empty when the module has no menu entry, which suppresses the toolbar notification
        // below.
        string menuName = string.Empty;

        if (menuMap.ContainsKey(moduleName))
        {
            menuName = menuMap[moduleName];
        }

        // Worked example: module_quest maps to 1 and calls ActiveApBp(true). module_shop is not
        // listed, so it falls to the else branch and calls ActiveApBp(false).
        // module_confirm_dialog maps to 3, matches neither test and leaves the bar untouched.
        if (abpMap.ContainsKey(moduleName))
        {
            int value;
            value = abpMap[moduleName];
            if (value == 1)
            {
                MainContainer.ActiveApBp(true);
            }
            else if (value == 0)
            {
                MainContainer.ActiveApBp(false);
            }
        }
        else
        {
            MainContainer.ActiveApBp(false);
        }

        HDebug.Log("moduleName = " + moduleName + " and menuName =" + menuName + "\n");
        // IsNullOrEmpty is the only gate, so any mapped value, including "empty", is forwarded as
        // the menu to show. For example, module_quest sends showSideToolBar with "quest_map".
        if (!string.IsNullOrEmpty(menuName))
        {
            SendNotification("showSideToolBar", menuName);
        }

        // Chat visibility: the two overlay modules send nothing, so the current chat state is
        // kept. Home and the two quest modules show chat, and every other module hides it.
        switch (moduleName)
        {
            case "module_confirm_dialog":
            case "module_use_item_prompt":
                break;

            case "module_home":
            case "module_quest":
            case "module_questing":               
                SendNotification("show_chat", true);
                break;

            default:
                SendNotification("show_chat", false);
                break;
        }

        // Only module_home and module_offertool apply the offer tool; every other module, overlays
        // included, sends false.
        switch (moduleName)
        {
            case "module_home":
            case "module_offertool":               
                SendNotification("notification_apply_offertool", true);
                break;

            default:
                SendNotification("notification_apply_offertool", false);
                break;
        }

        // Interstitial ad status is false for these three exact names and true for any other
        // string.
        switch (moduleName)
        {
            case "module_begginer_offer":
            case "module_offertool":
            case "module_level_up_anim":
                SendNotification("notification_get_interstitial_ads_stat", false);
                break;

            default:
                SendNotification("notification_get_interstitial_ads_stat", true);
                break;
        }

        // This runs after the chat switch. So for home or quest, the earlier show_chat true is
        // followed by this false whenever the player proxy or its data is null or FTE stage 0 is
        // incomplete, and the last notification hides chat.
        PlayerInfoProxy playerInfoProxy = PlayerInfoProxy.Instance();
        if (playerInfoProxy == null || playerInfoProxy.data == null || !FTEProxy.IsStageComplete(0))
        {
            SendNotification("show_chat", false);
        }

        // The cursor is cleared on every module switch, whatever the module.
        KbUICursor.ClearCursor();
    }
}
