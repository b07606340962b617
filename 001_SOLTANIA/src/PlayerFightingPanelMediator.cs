/*
 * Drives the PVP fighting module. It receives battle-info notifications, stores the arriving VO,
 * pushes the module and starts playback in the view. For castle-siege battles it also records the
 * encounter kind in the view's PVPMODE. When the view raises its end event, OnPkEnd pops the
 * module, sends a result notification chosen by that mode, and resets the mode to arena. Skip
 * events are only logged through ApplicationProxy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;


public class PlayerFightingPanelMediator : ModuleMediator
{
	public new const string NAME = "PlayerFightingPanelMediator";
	
	protected PVPInfoVO pvpInfoVO ;
	protected CastleSiegeEncounterBattleVO castleEncounterBattleVO ;

	public PlayerFightingPanelMediator( PlayerFightingPanelView view ) : base(PlayerFightingPanelMediator.NAME, view)
	{

	}

	public override void OnRegister ()
	{
		base.OnRegister ();
		// Subscribed on registration, so the view's end and skip events reach this mediator for as
		// long as it is registered.
		this.innerView.pkEndHandler 	+= OnPkEnd;
		this.innerView.pkSkipHandler 	+= OnPkSkip;
	}
	
	public override string GetModuleName()
	{
		return "module_pvp_fighting";
	}
    public override System.Collections.Generic.IList<string> ListNotificationInterests()
    {
        
        // Starts from the base list so that notifications the base mediator handles stay
        // registered.
        System.Collections.Generic.IList<string> res = base.ListNotificationInterests ();
    	res.Add ("getPvPBattleInfoOk");
        res.Add ("getBattleRobotInfoOk");
        res.Add ("restart_game");
		res.Add ("get_castle_siege_encounter_battle_info_ok");
		res.Add ("get_castle_siege_encounter_npc_battle_info_ok");
		res.Add ("get_castle_siege_encounter_garrison_battle_info_ok");
        return res;
    }
    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
        case "getBattleRobotInfoOk":
        case "getPvPBattleInfoOk":
        	// Robot and player arena battles share this path and do not set PVPMODE; they rely on
        	// the PVP_ARENA reset at the end of the previous battle.
        	pvpInfoVO = notification.Body as PVPInfoVO;
        	Push(false,true);
            this.innerView.SetContent(pvpInfoVO);
            break;
		case "get_castle_siege_encounter_battle_info_ok":
			{
				// All three castle cases store the same field and differ only in the mode they
				// record.
				castleEncounterBattleVO = notification.Body as CastleSiegeEncounterBattleVO;
				Push(false,true);
				this.innerView.SetCastleBattleSiegeContent(castleEncounterBattleVO.battle);
				// The mode is recorded after content is set; OnPkEnd reads it later to decide
				// which result notification to send.
				this.innerView.PVPMODE = PVPMode.PVP_CASTLE_MARCHING_ENCOUNTER;
			}
			break;
		case "get_castle_siege_encounter_npc_battle_info_ok":
			{
				castleEncounterBattleVO = notification.Body as CastleSiegeEncounterBattleVO;
				Push(false,true);
				this.innerView.SetCastleBattleSiegeContent(castleEncounterBattleVO.battle);
				this.innerView.PVPMODE = PVPMode.PVP_CASTLE_NPC_ENCOUNTER;
			}
			break;
		case "get_castle_siege_encounter_garrison_battle_info_ok":
			{
				castleEncounterBattleVO = notification.Body as CastleSiegeEncounterBattleVO;
				Push(false,true);
				this.innerView.SetCastleBattleSiegeContent(castleEncounterBattleVO.battle);
				this.innerView.PVPMODE = PVPMode.PVP_CASTLE_GARRISON_ENCOUNTER;
			}
			break;
        case "restart_game":
            this.innerView.OnFatalError();
            break;
        default:
            break;
        }
    }

	public override void OnModuleSwitchedIn ()
	{
		MainContainer.HideSideBar();
	}   

	public override void OnModuleSwitchedOut ()
	{		
	}	
    
	public void OnPkEnd(object sender, SimpleEventArgs args)
	{
		// The fighting module is popped before the result notification goes out.
		Pop(false);
		if(this.innerView.PVPMODE == PVPMode.PVP_ARENA)
		{
			SendNotification ("pvp_battle_result_loaded",pvpInfoVO);
		}
		else if( this.innerView.PVPMODE == PVPMode.PVP_CASTLE_MARCHING_ENCOUNTER  )
		{
			SendNotification ("castle_siege_encounter_battle_result_loaded",castleEncounterBattleVO);
		}
		else if( this.innerView.PVPMODE == PVPMode.PVP_CASTLE_NPC_ENCOUNTER )
		{
			SendNotification ("castle_siege_encounter_battle_npc_result_loaded",castleEncounterBattleVO);
		}
		else if( this.innerView.PVPMODE == PVPMode.PVP_CASTLE_GARRISON_ENCOUNTER )
		{
			SendNotification ("castle_siege_encounter_battle_garrison_result_loaded",castleEncounterBattleVO);
		}
		// Resetting to arena here means the next arena battle, which never sets the mode, reports
		// as arena rather than as the last castle kind.
		this.innerView.PVPMODE = PVPMode.PVP_ARENA;
	}	

	
	public void OnPkSkip(object sender, SimpleEventArgs args)
    {
        // The proxy is looked up by name on each skip.
        ApplicationProxy  applicationProxy = (ApplicationProxy)this.Facade.RetrieveProxy("ApplicationProxy");
        applicationProxy.SendCommonBILog("Skip_fighting_PVP");
    }
	
	public PlayerFightingPanelView innerView
	{
		get{ return this.ViewComponent as PlayerFightingPanelView; }
	}
}
