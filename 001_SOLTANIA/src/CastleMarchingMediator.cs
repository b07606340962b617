/// <summary>
/// 行军
/// </summary>
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Mediator between CastleMarchingView and PureMVC notifications for the marching screen: it starts
/// march requests, routes server replies to the view, and sequences the view's animation events.
/// </summary>
public class CastleMarchingMediator : GameModuleMediator
{
	public  enum MarchingState
	{
		readyExplore,
		moving,
		dropItem
	}
	public const string NAME = "CastleMarchingMediator";
	
	private CastleMarchingView castleMarchingView;
	private VersusVO _VersusVO;
	private CastleMoveVO moveData;
	private CastleMoveVO battleResultVO;
	
	public CastleSiegeProxy csp;
	
	public static string bundleURL = string.Empty;
	public static int bundleVersion = 0;
	public static string sceneName;
	
	/// <summary>
	/// Set when a march starts or an encounter moves out of a castle; it gates raising the side bar
	/// after the item animation and is cleared on switch-in.
	/// </summary>
	private bool bShowToolbar = false;
	private MarchingState state_ = MarchingState.readyExplore;
	
	/// <summary>
	/// The mediator registers as both the view's action handler and its event callback, so view
	/// events and actions arrive at OnViewEvent and handleAction.
	/// </summary>
	public CastleMarchingMediator(CastleMarchingView view) : base(NAME, view)
	{
		view.actionHandler = this;
		castleMarchingView = view;
		csp = Facade.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy;
		
		view.onViewEvent = OnViewEvent;
	}
	public void OnViewEvent(string e)
	{
		switch(e)
		{
		// View events form a chain: the encounter appearance ends and starts the versus animation;
		// stopping the walk shows drops and progress; the item animation ends and restores touch,
		// the side bar and the march to the castle.
		case "EndEncounterBattleAppear":
			BeginVersus();
			break;
		case "StopWalk":
			state_ = MarchingState.dropItem;
			ShowDropItem();
			castleMarchingView.UpdateMarchingProgress();
			break;
		case "EndItemAnim":
			MainContainer.DisableTouch(false);
			ShowSideBar();
			castleMarchingView.MarchingToCastle();
			break;
		default:
			break;
		}
	}
	
	public void ShowSideBar()
	{
		// The side bar is raised only after an actual march or an outbound encounter move has
		// hidden it.
		if (bShowToolbar)
		{
			MainContainer.MoveUpSideBar("castlesiege_marching");
		}
	}
	
	private void BeginVersus()
	{
		// Runs only if a march reply carried an encounter and built _VersusVO.
		if (_VersusVO != null)
		{
			SendNotification("module_versus_anim", _VersusVO);
		}
	}
	
	public override string GetModuleName()
	{
		return "module_castle_marching";
	}
	
	public override void OnRegister()
	{
		base.OnRegister();
	}
	
	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("open_castle_siege_marching_module");
		list.Add("module_castle_march_go");
		list.Add("notification_castles_march_response");
		list.Add("notification_encounter_battle_response");
		list.Add("module_castle_marching_minimap");
		list.Add("notification_get_castles_info_response");
		list.Add("notification_castle_retreat_response");
		return list;
	}
	
	public override void HandleNotification (INotification notification)
	{
		base.HandleNotification (notification);
		
		object body = notification.Body;
		switch (notification.Name)
		{
		case "open_castle_siege_marching_module":
			Push(false,true);
			castleMarchingView.SetContent();
			break;
		case "module_castle_march_go":
			// Touch stays disabled from here until EndItemAnim re-enables it.
			if (castleMarchingView.marcher != null)
			{
				bShowToolbar = true;
				MainContainer.HideSideBar(false);
				MainContainer.DisableTouch(true);
				castleMarchingView.marcher.MarchRequest();
			}
			break;
		case "notification_castles_march_response":
			CastleMoveVO move = body as CastleMoveVO;
			// Both a null reply and baseStatus 2 end through EndItemAnim so touch is restored;
			// status 2 also opens a use-item prompt for UseItemConfirmationVO.apItemID.
			if (move == null)
			{
				OnViewEvent("EndItemAnim");
			}
			else if (move.baseStatus == 2)
			{
				UseItemConfirmationVO useItemVo = new UseItemConfirmationVO(string.Empty, UseItemConfirmationVO.apItemID, 1, true, null, UseItemConfirmationVO.UseItemType.NormalType);
				SendNotification("module_use_item_prompt", useItemVo);
				OnViewEvent("EndItemAnim");
			}
			else
			{
				moveData = move;
				castleMarchingView.RefreshTime(moveData.eventLeftSecs);
				if (castleMarchingView != null && castleMarchingView.marcher != null)
				{
					// An encounter takes priority over a plain move: the versus data is stored now
					// and the versus animation starts when the view reports
					// EndEncounterBattleAppear.
					if (move.self != null)
					{
						_VersusVO = new VersusVO();
						_VersusVO.self = move.self;
						_VersusVO.rivalCastle = move.rivalCastle;
						_VersusVO.costLimit = move.costLimit;
						_VersusVO.playerInfo = move.playerInfo;
						_VersusVO.rivalName = move.rivalName;
						castleMarchingView.ShowEncounterBattleAppear();	
					}
					else if (move.moveSucc)
					{
						castleMarchingView.MarchSuccess(move);
					}
				}
			}
			break;
		case "notification_castle_retreat_response":
			HDebug.Log("MarchingMediator handle NOTIFICATION_CASTLES_MARCH_RESPONSE!");
			// Stored for EncounterBattleMove, which replays it through MarchSuccess.
			battleResultVO = body as CastleMoveVO;
			break;
		case "notification_encounter_battle_response":
			CastleSiegeEncounterBattleVO encounterBattleVo = body as CastleSiegeEncounterBattleVO;
			// The encounter result is rewrapped as a CastleMoveVO so EncounterBattleMove handles
			// it the same way as a retreat reply.
			battleResultVO = new CastleMoveVO();
			battleResultVO.moveSucc = encounterBattleVo.moveSucc;
			battleResultVO.userCastle = encounterBattleVo.userCastle;
			battleResultVO.playerInfo = encounterBattleVo.playerInfo;
			break;
		case "module_castle_marching_minimap":
			CastleSiegeProxy csProxy = Facade.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy;
			csProxy.openMiniMap();
			break;
		case "notification_get_castles_info_response":
			CastleBaseStatusVO castleBaseStatusVO = body as CastleBaseStatusVO;
			castleMarchingView.OpenMinimap(castleBaseStatusVO);
			break;
		default:break;
		}
	}
	
	public override void OnModuleSwitchedIn ()
	{
		MainContainer.SetBackground(null);
		// The static bundleURL, bundleVersion and sceneName must be set before the module switches
		// in.
		castleMarchingView.LoadBackgroundScene(bundleURL, bundleVersion, sceneName);
		bShowToolbar = false;
	}
	
	public override void OnModuleSwitchedOut ()
	{
		castleMarchingView.ReleaseCastleScene();
		MainContainer.DisableTouch(false);
		// Clearing the stored result keeps a later encounterBattleMove action from replaying an
		// old battle.
		battleResultVO = null;
	}
	
	public void ShowDropItem()
	{
		// Each non-null drop is normalised with fixData, then classified: AP, BP and friend points
		// are shown by count, and any other reward is passed whole with its count.
		if (moveData != null && moveData.drop != null)
		{
			foreach (RewardBaseVO rewardOut in moveData.drop)
			{
				if (rewardOut == null)
				{
					continue ;
				}
				
				rewardOut.fixData ();
				if (rewardOut.IsVAp ())
				{
					castleMarchingView.SetItem ("AP", rewardOut.GetVApCount ());
				}
				else if (rewardOut.IsVBp ())
				{
					castleMarchingView.SetItem ("BP", rewardOut.GetVBpCount ());
				}
				else if (rewardOut.IsFrindPoint ())
				{
					castleMarchingView.SetItem ("friendPoint", rewardOut.GetFriendPointCount ());
				}
				else
				{
					castleMarchingView.SetItem ("dropitem", rewardOut.count,rewardOut);
				}
			}
		}
		// The item animation plays even when there are no drops.
		castleMarchingView.PlayItemAnim();
	}
	
	public override void handleAction(string action, object data, object sender)
	{
		switch(action)
		{
		case "push":
			Push(false, true);
			break;
		case "transIn":
			break;
		case "transOut":
			MainContainer._instance.MapFocusOut();
			break;
		case "encounterBattleMove":
			EncounterBattleMove();
			break;
		case "fte_castle_currency":
			SendNotification("fte_command_msg", "fte_command_currency_castle_siege_march");
			break;
		case "pop":
			Pop(true);
			break;
		default:
			break;
		}
	}
	
	private void EncounterBattleMove()
	{
		if (battleResultVO != null)
		{
			castleMarchingView.MarchSuccess(battleResultVO);
			// The side bar is prepared only for a successful move out of a castle.
			if (battleResultVO.moveSucc && battleResultVO.userCastle != null && battleResultVO.userCastle.moveType == CastleMovePathType.outFrom)
			{
				bShowToolbar = true;
				MainContainer.HideSideBar(false);
			}
		}
	}
}
