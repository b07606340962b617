using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// The difficulty choice before attacking a castle defence (module_castle_enter_select_difficulty
/// with the CastleInfoVO and the defence type). A choice asks VSService.getVSInfo for the rival,
/// then the versus screen and CastleSiegeProxy.castleNpcEncounter read the castle, defence and
/// difficulty kept here. After the battle, and on back, the castle is entered again.
/// </summary>
public class CastleSelectDifficultMediator : GameModuleMediator
{
	public const string NAME = "CastleSelectDifficultMediator";

	private string castleId = string.Empty;
	private CastleMarcher.DefenseItemTypeEnum defenseType;
	private int difficulty = 1;

	public CastleSelectDifficultMediator(CastleSelectDifficultView view)
		: base(NAME, view)
	{
		view.actionHandler = this;
	}

	public CastleSelectDifficultView innerView
	{
		get { return ViewComponent as CastleSelectDifficultView; }
	}

	public CastleSiegeProxy csp
	{
		get { return Facade.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy; }
	}

	public string GetCastleId()
	{
		return castleId;
	}

	public CastleMarcher.DefenseItemTypeEnum GetDefenseItemType()
	{
		return defenseType;
	}

	public int GetDefenseItemTypeDifficulty()
	{
		return difficulty;
	}

	/// <summary>
	/// The castle and defence the player is about to attack, told before the castle data is asked for.
	/// </summary>
	public void SetDefenseItem(string id, CastleMarcher.DefenseItemTypeEnum type)
	{
		castleId = id;
		defenseType = type;
	}

	public override string GetModuleName()
	{
		return "module_castle_enter_select_difficulty";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_castle_enter_select_difficulty");
		list.Add("module_castle_enter_select_difficulty_back");
		list.Add("module_castle_npc_battle_result");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_castle_enter_select_difficulty":
				CastleInfoVO vo = notification.Body as CastleInfoVO;
				castleId = vo.castleId.ToString();
				int type;
				if (int.TryParse(notification.Type, out type))
				{
					defenseType = (CastleMarcher.DefenseItemTypeEnum)type;
				}
				if (!isActive)
				{
					Push(false, true);
				}
				innerView.SetContent(vo, defenseType);
				break;
			case "module_castle_enter_select_difficulty_back":
				if (isActive)
				{
					Back();
				}
				break;
			case "module_castle_npc_battle_result":
				csp.getEnterCastleStatus(castleId, csp.npcBattleResultSelectDifficultyStatus_complete);
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground("Bg/bg_deck");
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case CastleSelectDifficultView.AC_DIFFICULTY:
				difficulty = (int)data;
				csp.getVSInfoNpc(castleId, ((int)defenseType).ToString(), difficulty.ToString());
				break;
			case CastleSelectDifficultView.AC_BACK:
				Back();
				break;
		}
	}

	private void Back()
	{
		csp.getEnterCastleStatus(castleId, csp.popAndEnterCastle);
	}
}
