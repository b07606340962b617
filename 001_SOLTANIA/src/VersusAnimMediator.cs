/*
 * Runs the pre-battle versus screen. module_versus_anim stores the VersusVO, fills the view and
 * picks a background by rival kind. menu_option_enter_battle checks the entry cost and, once it is
 * met, StartBattleAni makes the view play its battle animation. The view reports back through
 * OnEvent: "enter" pops the screen and asks the proxy for the first non-null rival field to start
 * the fight. module_versus_stack retreats through the castle siege calls for castle rivals, or a
 * plain pop otherwise. data_ is read on every later path, so module_versus_anim must arrive first.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class VersusAnimMediator : ModuleMediator 
{
	public const string NAME = "VersusAnimMediator";

	private VersusVO data_;

	public VersusAnimMediator(VersusAnimView view) : base(NAME, view) {
		view.onEvent = OnEvent;
		theView = view;
	}

	public VersusVO VSData { get{ return data_; } }

	public override void OnRegister()
	{
		base.OnRegister ();
	}
	
	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests ();
		list.Add ("module_versus_anim");
		list.Add ("menu_option_enter_battle");
		list.Add ("module_versus_stack");
		return list;
	}
	
	public override string GetModuleName()
	{
		return "module_versus_anim";
	}
	
	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground ("Bg/bg_boss");
		MainContainer.SetOTABackground("bg_battle", true);
	}
	
	public override void OnModuleSwitchedOut()
	{
	}
	
	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification (notification);
		switch(notification.Name)
		{
		case "module_versus_anim":
			Push(false, true);
			MainContainer.HideSideBar (true);
			
			data_ = notification.Body as VersusVO;
			versusAnimView.SetContent( data_ );

			// The guild check stands apart from the castle checks, so a castle NPC or garrison
			// background replaces the duel one.
			if ( data_.rivalGuild != null)
			{
				MainContainer.SetOTABackground("duel_bg", true);
			}
			if(data_.rivalCastleNpc != null)
			{
				MainContainer.SetOTABackground("bg_castle_enter_battle_npc", true);
			}
			else if(data_.rivalCastleGarrisons != null)
			{
				MainContainer.SetOTABackground("bg_castle_enter_battle_guard",true);
			}
			SendNotification("fte_command_msg", "fte_command_boss_show");
			break;
		case "menu_option_enter_battle":
			// Player rivals pay by rival.costType: 1 needs item 3, 2 gold, 3 gems, and 4 is free.
			// Any other value is itself the item id to count. Guild rivals are free, and every
			// other kind needs battle points.
			if (data_.rival != null)
			{
				PlayerInfoProxy playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy ("PlayerInfoProxy") as PlayerInfoProxy;
				VersusProxy versusProxy = ApplicationFacade.Instance.RetrieveProxy ("VersusProxy") as VersusProxy;
				ArenaRivalItemVO rival = versusProxy.rival;
				if (rival.costType == 1)
				{
					ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
					int count = itemProxy.GetItemCount(UseItemConfirmationVO.arenaTicketID);
					// If item 3 is short, a forced buy-and-use prompt asks for the missing count;
					// costValue 5 with 2 held asks for 3. The battle starts only if the player
					// confirms.
					if ( rival.costValue <= count )
					{
						StartBattleAni ();
					}
					else
					{
						var evt = new UseItemConfirmationVO(
							string.Empty,
							UseItemConfirmationVO.arenaTicketID,
							rival.costValue - count,
							false,
							(bool ok) => { if(ok) { StartBattleAni (); } },
							UseItemConfirmationVO.UseItemType.NormalType);
						evt.bForceConfirm = true;
						evt.buttonText = DataStr.getString("confirmDialog.buyAnduse");
						evt.ignoreHave = true;
						evt.questType = this.data_.questType;
						evt.bIsInBattle = true;
						SendNotification("module_use_item_prompt", evt);
					}
				}
				else if (rival.costType == 3)
				{
					int gems = playerInfoProxy.GetResourceByName("gems");
					// Too few gems calls PaymentProxy.Payouts and returns without starting the
					// battle.
					if ( rival.costValue > gems )
					{
						PaymentProxy myPaymentProxy = ApplicationFacade.Instance.RetrieveProxy ("PaymentProxy") as PaymentProxy;
						myPaymentProxy.Payouts();
						return;
					}
					StartBattleAni ();
				}
				else if (rival.costType == 2)
				{
					int gold = playerInfoProxy.GetResourceByName("gold");
					// Too little gold only shows a message; the return also skips the ad check
					// below.
					if ( rival.costValue > gold )
					{
						ConfirmationVO confirm = new ConfirmationVO(DataStr.getString("playerInfo.gold.confirmation"), string.Empty, 1);
						ApplicationFacade.Instance.SendNotification("showConfirmation", confirm);
						return;
					}

					StartBattleAni ();
				}
				else if ( rival.costType == 4 )
				{
					StartBattleAni ();
				}
				else
				{
					int itemId = rival.costType;
					ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
					int count = itemProxy.GetItemCount(itemId);
					// The item's display name is put into the shortage message.
					string name = DataStr.getString("item.name." + itemId);
					if ( rival.costValue > count )
					{
						ConfirmationVO confirm = new ConfirmationVO(DataStr.getString("error.10152", new object[] {name}), string.Empty, 1);
						ApplicationFacade.Instance.SendNotification("showConfirmation", confirm);
						return;
					}
					StartBattleAni ();
				}
			}
			else if ( data_.rivalGuild != null )
			{
				StartBattleAni();
			}
			else
			{
				if ( HasBP () )
				{
					StartBattleAni();
				}
				else
				{
					BuyAndUseBP();
				}
			}
			// Runs after every branch that did not return, even when the battle waits on a prompt;
			// only quest-source raid bosses trigger it.
			if(data_ != null && data_.boss != null && data_.boss.source == "quest" &&data_.boss.type=="raid")
			{
				ApplicationFacade.Instance.SendNotification("notification_interstitial_ads_type", INTERSTITIALADS_TRIGGERTYPE.First_Battle);
			}
			break;
		case "module_versus_stack":
			SoundHelper.PlaySFX ("UI/Button/Battle/Retreat", 1);

			// Castle rivals hand the retreat to CastleSiegeProxy; any other kind just pops the
			// screen.
			if(data_.rivalCastle != null)
			{
				RetreatCastleEncounterBattle();
			}
			else if(data_.rivalCastleNpc != null)
			{
				RetreateCastleNpcBattle();
			}
			else if(data_.rivalCastleGarrisons != null)
			{
				RetreatCastleGarrisonBattle();
			}
			else
			{
				Pop(true);
			}
			break;
		}
	}
	private void RetreateCastleNpcBattle()
	{
		CastleSiegeProxy siegeProxy = Facade.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy;
		CastleEnterStateMediator enterStateMediator = ApplicationFacade.Instance.RetrieveMediator("CastleEnterStateMediator") as CastleEnterStateMediator;
		// The castle id comes from CastleEnterStateMediator, which has to be registered;
		// getEnterCastleStatus then calls back retreateCastleNpcBattle.
		string castleID  = enterStateMediator.GetCastleId().ToString();
		siegeProxy.getEnterCastleStatus(castleID, siegeProxy.retreateCastleNpcBattle);	
	}
	private void RetreatCastleGarrisonBattle()
	{
		CastleSiegeProxy siegeProxy = Facade.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy;
		CastleEnterStateMediator enterStateMediator = ApplicationFacade.Instance.RetrieveMediator("CastleEnterStateMediator") as CastleEnterStateMediator;
		string castleID  = enterStateMediator.GetCastleId().ToString();
		// Same as the NPC retreat, but with popAndEnterCastle as the callback.
		siegeProxy.getEnterCastleStatus(castleID, siegeProxy.popAndEnterCastle);						
	}
	private void RetreatCastleEncounterBattle()
	{
		MainContainer._instance.MapFocusIn();
		// Map focus is restored before the view leaves, and the siege proxy is told afterwards in
		// either case.
		if(theView != null)
		{
			theView.JumpPage();
		}
		else
		{
			Pop(true);
		}
		CastleSiegeProxy siegeProxy = Facade.RetrieveProxy ("CastleSiegeProxy") as CastleSiegeProxy;
		siegeProxy.encounterRetreat();		
	}
	public bool HasBP()
	{		
		// A positive costLimit caps the BP needed. With curBP 20, totalCost 30 and costLimit 25
		// the test is 20 >= 25, which is false; with no limit it is 20 >= 30.
		if(data_.costLimit>0)
		{
			return playerInfo.curBP >= Math.Min(data_.costLimit,playerInfo.totalCost);
		}
		return playerInfo.curBP >= playerInfo.totalCost;
	}
	
	public void BuyAndUseBP()
	{
		// When the deck costs more than the BP cap, refilling cannot help, so only a tip is shown
		// and the battle does not start.
		if ( playerInfo.maxBP < playerInfo.totalCost )
		{
			string tip = DataStr.getString("deck.saveTip.exceed");
			ConfirmationVO confirm = new ConfirmationVO(tip, "Tip", 1, (yes) => { return; }, false);
			SendNotification ("showConfirmation", confirm);
		}
		else
		{
			// Otherwise a use-item prompt for one of item 1 starts the battle when the player
			// confirms.
			UseItemConfirmationVO useItemConfirmation = new UseItemConfirmationVO (string.Empty , UseItemConfirmationVO.bpItemID, 1, true, (yes)=> { if(yes) { StartBattleAni (); } }, UseItemConfirmationVO.UseItemType.NormalType);
			useItemConfirmation.questType = this.data_.questType;
			useItemConfirmation.bIsInBattle = true;
			SendNotification ("module_use_item_prompt", useItemConfirmation);
		}		
	}
	
	private void StartBattleAni() 
	{
		HDebug.Log(" ####################################### \n");
		MainContainer.HideSideBar (true);
		versusAnimView.BeginBattle();
	}
	
	public VersusAnimView versusAnimView { get { return ViewComponent as VersusAnimView; } }
	VersusAnimView theView;

	public void OnEvent(string e) {
		switch(e) {
		case "enter":
			// The screen is popped first. Rival fields are checked in a fixed order: boss, robot
			// boss, guild, castle encounter, castle NPC, garrison, and finally a player rival,
			// which needs data_.rival.
			Pop (false);
			if ( data_.boss != null )
			{
				BossItemVO boss = data_.boss;
				(Facade.RetrieveProxy ("BossProxy") as BossProxy).Battle( boss.battleId, boss.finder, boss.source, boss.bossId );  
			}
			else if (data_.robotBoss != null)
			{
				VersusSideVO boss = data_.robotBoss;
				(Facade.RetrieveProxy ("BossProxy") as BossProxy).BattleRobot( boss.battleId, boss.finder, "quest" );  
			}
			else if ( data_.rivalGuild != null )
			{
				VersusSideVO guild = data_.rivalGuild;
				(Facade.RetrieveProxy ("GuildProxy") as GuildProxy).memberPK( guild.uid );  
			}
			else if(data_.rivalCastle != null)
			{
				(Facade.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy).encounterBattle();
			}
			else if(data_.rivalCastleNpc != null)
			{
				(Facade.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy).castleNpcEncounter();
			}
			else if(data_.rivalCastleGarrisons != null)
			{
				VersusSideVO vo = data_.rivalCastleGarrisons;
				(Facade.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy).castleGarrisonEncounter(vo.uid);
			}
			else
			{
				PVPProxy myPVPProxy = Facade.RetrieveProxy ("PVPProxy") as PVPProxy;
				myPVPProxy.battleWithUser (data_.rival.uid); 
			}
			break;
		case "EndAnimation":
			MainContainer.MoveUpSideBar("versus");
			break;
		case "PopView":
			Pop(true);
			break;
		}
	}

	
	
	/// <summary>
	/// Looked up from PlayerInfoProxy on every read, so HasBP and BuyAndUseBP always see current
	/// values.
	/// </summary>
	public PlayerInfo playerInfo {
		get {
			PlayerInfoProxy myPlayerInfoProxy = Facade.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
			return myPlayerInfoProxy.data;
		}
	}
}
