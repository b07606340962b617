/*
 * Turns guild boss notifications into view updates or a hand-off to the result module, and turns
 * view actions into GuildBossProxy calls. The data from the last boss notification and the child
 * boss chosen for the last new fight are stored and reused by later actions. ReEnterBoss,
 * ContinueFight and ViewStatus therefore need a boss notification first. Battle data from the
 * battle notification is read back when the view reports the end of the battle.
 */
using System;
using System.Collections.Generic;
using ValnoVia.Core;
using PureMVC.Interfaces;
using UnityEngine;
public class GuildBossMediator : GameModuleMediator {
	public const string NAME = "GuildBossMediator";
	/// <summary>
	/// When set, the next switch-in does not start the ambient sound and then clears the flag; a
	/// switch-out while it is set leaves the sound playing.
	/// </summary>
	public static bool bKeepAmbientMusic = false;
	
	private ViewBossVO bossData;
	private GuildBossBattle battleData;
	private ChildBossVO childBossData;

	public GuildBossMediator(GuildBossView view):base(NAME, view)
	{
		// Registers as the view's action target and battle-end listener, so the view drives
		// handleAction and OnBattleEnd.
		view.actionHandler = this;
		view.pkEndHandler += OnBattleEnd;
	}
	
	public override string GetModuleName()
	{
		return "module_guild_boss";
	}
	
	public override void OnRegister ()
	{
		base.OnRegister();


	}	

	public override IList<string> ListNotificationInterests ()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_guild_boss");
		list.Add("module_guild_boss_battle");
		return list;
	}	

	public override void OnModuleSwitchedIn ()
	{	
		MainContainer.SetBackground(null);
		MainContainer.HideSideBar(true,null);

		if(!bKeepAmbientMusic)
			SoundHelper.PlaySFX("AMB/GuildRaid",1);
		bKeepAmbientMusic = false;
	}	

	public override void OnModuleSwitchedOut ()
	{
		if(!bKeepAmbientMusic)
			SoundHelper.StopSFX("AMB/GuildRaid");
	}
	
	public override void HandleNotification (INotification notification)
	{
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "module_guild_boss":
				ViewBossVO vo = notification.Body as ViewBossVO;
				// A result means the fight is over: the screen is popped if it is shown, and the
				// result goes to the result module instead.
				if(vo.result != null)
				{
					if(isActive)
					{
						Pop(false);
					}
					SendNotification("module_guild_boss_result", vo.result);
				}else
				{
					bossData = vo;
					// openDialog is true only when this notification opens the module; SetContent
					// runs after Push in both cases.
					vo.openDialog = !isActive;
					if(!isActive)
					{
						Push(false, true);
					}
					guildBossView.SetContent(vo);
				}
                break;
			case "module_guild_boss_battle":
				GuildBossBattle battleVO = notification.Body as GuildBossBattle;
				ApplicationFacade.Instance.SendNotification("close_chat"); // close chat
				if(battleVO.result != null)
				{
					if(isActive)
					{
						Pop(false);
					}
					SendNotification("module_guild_boss_result", battleVO.result);
				}else
				{
					this.battleData = battleVO;
					guildBossView.SetBattle(battleVO);
				}
				break;
        }
	}
	
	public GuildBossView guildBossView
	{
		get
		{
			return ViewComponent as GuildBossView;
		}
	}
	
	public override void handleAction(string action, object data, object sender)
	{
		switch(action)
		{
			case "BeginFight":
			{
				ChildBossVO cBossVO = data as ChildBossVO;
				bool needProcess = false;
				// BP is short when curBP is below the deck cost, capped by costLimit when one is
				// set. With cost 50 and limit 30, curBP 25 is short and curBP 30 is not.
				if(cBossVO.costLimit > 0)
				{
					needProcess = PlayerInfoProxy.GetPlayerInfo().curBP < Math.Min(cBossVO.costLimit,PlayerInfoProxy.GetPlayerInfo().totalCost);
				}else
				{
					needProcess = PlayerInfoProxy.GetPlayerInfo().curBP < PlayerInfoProxy.GetPlayerInfo().totalCost;
				}

				if(needProcess)
				{
					// If even max BP cannot cover the deck cost, only a tip is shown and no fight
					// starts. Otherwise a BP item is offered, and the fight starts only on yes.
					if(PlayerInfoProxy.GetPlayerInfo().maxBP < PlayerInfoProxy.GetPlayerInfo().totalCost)
					{
						string content = DataStr.getString("deck.saveTip.exceed");
						ConfirmationVO confirmVO = new ConfirmationVO(content, "Tip", 1,
						                                              delegate(bool yes) 
															          {	
															          });
						SendNotification("showConfirmation", confirmVO);
						return;
					}
					UseItemConfirmationVO vo = new UseItemConfirmationVO(string.Empty, UseItemConfirmationVO.bpItemID, 1,
					                                    true, 
					                                    delegate(bool yes) 
					                                    {
															if(yes)
															{
																OnFightingBoss(cBossVO);
															}
					                                    },
					                                    UseItemConfirmationVO.UseItemType.NormalType);
					SendNotification("module_use_item_prompt", vo);
				}else
				{
					OnFightingBoss(cBossVO);
				}
			}
			break;
			case "ReEnterBoss":
			{
				GuildBossProxy guildBossProxy = ApplicationFacade.Instance.RetrieveProxy("GuildBossProxy") as GuildBossProxy;
				guildBossProxy.ViewBoss(bossData.battle.boss.battleId);
			}
			break;
			case "ContinueFight":
			{
				GuildBossProxy guildBossProxy = ApplicationFacade.Instance.RetrieveProxy("GuildBossProxy") as GuildBossProxy;
				// Resends the stored boss data and the child boss from the last new fight, with
				// the continue command.
				guildBossProxy.FightBoss(bossData, childBossData, (int)GuildBossVO.BattleCmd.CONTINUE_FIGHT);
			}
			break;
			case "QuitBoss":
				Pop(true);
				break;
			case "LevelUpProcess":
			{
				PlayerInfoProxy playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
				playerInfoProxy.LevelUpEventProcess();
			}
			break;
			case "ViewStatus":
			{
				GuildBossProxy guildBossProxy = Facade.RetrieveProxy("GuildBossProxy") as GuildBossProxy;
				guildBossProxy.GetResult(bossData.battle.boss.battleId);
			}
			break;
		}
	}
	
	public void OnBattleEnd(object sender, SimpleEventArgs args)
	{
		// Only a winner value of "self" counts as a win; any other value shows the defeat result.
		if(battleData.battle.winner == "self")
		{
			guildBossView.ShowWinResult(battleData);
		}else
		{
			guildBossView.ShowDefeatedResult(battleData);
		}
	}
	
	static Dictionary<string, int> childBossWaitTime;
	static Dictionary<string, int> grandBossWaitTime;
	public void OnFightingBoss(ChildBossVO data)
	{
		GuildBossProxy guildBossProxy = ApplicationFacade.Instance.RetrieveProxy("GuildBossProxy") as GuildBossProxy;
		// The child boss is stored so ContinueFight can resend it.
		guildBossProxy.FightBoss(bossData, data, (int)GuildBossVO.BattleCmd.NEW_FIGHT);
		childBossData = data;
	}
}
