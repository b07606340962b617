/*
 * Turns a side bar click, given as a module name string in the body, into the action that opens
 * that module. Most cases fetch data through a registered proxy, some send a follow-up
 * notification, and one pushes the evolve home mediator directly. Any name not listed is re-sent
 * as a notification named by the module name itself, so unlisted modules still reach whatever
 * handles that name. OpenModuldWithParameterCommand forwards here for keys it does not handle
 * itself.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class SideBarClickCommand : SimpleCommand
{
    public SideBarClickCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        // Each case retrieves its proxy by name with an as-cast. If that name is not registered
        // the result is null and the following call throws NullReferenceException.
        string moduleName = notification.Body as string;

        switch (moduleName)
        {
            case "module_home":
                HomeProxy homeProxy = Facade.RetrieveProxy("HomeProxy") as HomeProxy;
                homeProxy.loadInfo();
                break;

            // The FTE message goes out before the map request, so it has already been sent even if
            // GetMaps throws.
            case "module_quest":
                SendNotification("fte_command_msg", "fte_command_finish_stage0");
                QuestProxy questProxy = Facade.RetrieveProxy("QuestProxy") as QuestProxy;
                questProxy.GetMaps();
                break;

            case "module_quest_move":
                SendNotification("questBeginWalk");
                break;

            // Uses the fixed id "-1", whereas the parameterised path in
            // OpenModuldWithParameterCommand passes the caller's id; both set resetPosition first.
            case "module_gacha":
                GachaProxy gachaProxy = Facade.RetrieveProxy("GachaProxy") as GachaProxy;
                gachaProxy.resetPosition = true;
                gachaProxy.GetGacha("-1");
                break;

            case "module_gacha_event":
                GachaProxy eventGachaProxy = Facade.RetrieveProxy("GachaProxy") as GachaProxy;
                eventGachaProxy.GetGachaEvent();
                break;

            // The deck cases all call DeckProxy.GetDeck and differ only in their string arguments.
            // Deck manager, evolve, foil and sell each pass their own first argument, and only
            // foil also passes "foil" and "true".
            case "module_deck_manager":
                DeckProxy deckManagerProxy = Facade.RetrieveProxy("DeckProxy") as DeckProxy;
                deckManagerProxy.GetDeck("getDeckOk", string.Empty, string.Empty);
                break;

            case "module_card_enhance":
            case "module_merge":
                MergeProxy mergeProxy = Facade.RetrieveProxy("MergeProxy") as MergeProxy;
                mergeProxy.GetEnhanceCards();
                break;

			case "module_gallery":
				GalleryProxy gallaryProxy = Facade.RetrieveProxy("GallaryProxy") as GalleryProxy;
				gallaryProxy.GetGalleryCards();
				break;

			case "module_collection":
				DeckProxy collectionProxy = Facade.RetrieveProxy("DeckProxy") as DeckProxy;
				collectionProxy.GetCollection();
				break;

            case "module_shop":
                ItemProxy itemProxy = Facade.RetrieveProxy("ItemProxy") as ItemProxy;
                itemProxy.GetShopList();
                break;

            case "module_boss_list":
                SendNotification("getBossList");
                break;

            case "module_pop_stack":
                SendNotification("popModuleStack");
                break;

            // Locked arena: shows a localised confirmation with an empty callback and loads
            // nothing. Otherwise the big arena is requested from PVPProxy.
            case "module_pvp":
                if (PlayerInfoProxy.Instance().data.arenaLocked)
                {
                    string lockStr = DataStr.getString("pvp.locked.tip");
                    ConfirmationVO vo = new ConfirmationVO(lockStr, "Failed", 1, ok => { }, false);
                    ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
                }
                else
                {
                    PVPProxy bigArenaProxy = Facade.RetrieveProxy("PVPProxy") as PVPProxy;
                    bigArenaProxy.GetBigArena();
                }
                break;             

            // This case uses a mediator, not a proxy: it looks the mediator up by its registered
            // name and calls Push with false and true.
            case "module_evolve_home":
                EvolveHomeMediator evolveHomeMediator = Facade.RetrieveMediator("evolve_home_mediator") as EvolveHomeMediator;
                evolveHomeMediator.Push(false, true);
                break;
            
            case "module_evolve_evolve":
                DeckProxy evolveEvolveProxy = Facade.RetrieveProxy("DeckProxy") as DeckProxy;
                evolveEvolveProxy.GetDeck("evolve_evolve_get_deck_ok", string.Empty, string.Empty);
                break;
			
			case "module_evolve_foil":
                DeckProxy evolveFoilProxy = Facade.RetrieveProxy("DeckProxy") as DeckProxy;
                evolveFoilProxy.GetDeck("evolve_foil_get_deck_ok", "foil", "true");
                break;

			 case "module_evolve_sell":
			 case "module_evolve_sell_card":
                DeckProxy evolveSellProxy = Facade.RetrieveProxy("DeckProxy") as DeckProxy;
                evolveSellProxy.GetDeck("evolve_sell_get_deck_ok", string.Empty, string.Empty);
                break;

            case "get_login_reward_from_profile":
				ApplicationProxy applicationProxy = Facade.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
				applicationProxy.manualShowLoginRewards();
                break;

            case "module_guild":
                GuildProxy loadMyGuildProxy = Facade.RetrieveProxy("GuildProxy") as GuildProxy;
                loadMyGuildProxy.getGuild();
                break;

            case "module_castle_world_map":
                CastleSiegeProxy castleSiegeProxy = Facade.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy;
                castleSiegeProxy.getCastles(null);
                break;
            case "module_castle_siege_rank":
                CastleSiegeProxy getRankProxy = Facade.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy;
                getRankProxy.getCastleRank();
                break;
            case "module_castle_march":
                SendNotification("module_castle_march_go");
                break;

            // A null body also lands here, because a switch on a null string matches no case.
            default:
                HDebug.Log("send the moduleName " + moduleName + "\n");
                SendNotification(moduleName);
                break;
        }
    }
}
