/*
 * Fills the defence panel from a CastleInfoVO and turns the three difficulty buttons and the back
 * button into actions for its handler. CastleSelectDifficultMediator sets actionHandler in its
 * constructor and calls SetContent each time the module is asked for.
 */
using UnityEngine;
using ValnoVia.Core;

/// <summary>
/// Attacking one defence of a castle (wall or guards): its level and strength, and how hard a
/// fight to take (1 easy, 2 normal, 3 hard).
/// </summary>
public class CastleSelectDifficultView : MonoBehaviour
{
	public const string AC_DIFFICULTY = "action_difficulty";
	public const string AC_BACK = "action_back";

	public IActionHandler actionHandler;
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel hpLabel;
	public UILabel attackLabel;
	public GameObject easyButton;
	public GameObject normalButton;
	public GameObject hardButton;
	public GameObject backButton;

	void Start()
	{
		// The difficulty is sent as a boxed int (1, 2 or 3), which the mediator unboxes with
		// (int)data.
		UIEventListener.Get(easyButton).onClick = delegate { actionHandler.handleAction(AC_DIFFICULTY, 1, this); };
		UIEventListener.Get(normalButton).onClick = delegate { actionHandler.handleAction(AC_DIFFICULTY, 2, this); };
		UIEventListener.Get(hardButton).onClick = delegate { actionHandler.handleAction(AC_DIFFICULTY, 3, this); };
		UIEventListener.Get(backButton).onClick = delegate { actionHandler.handleAction(AC_BACK, null, this); };
	}

	public void SetContent(CastleInfoVO vo, CastleMarcher.DefenseItemTypeEnum type)
	{
		PrideRo.Utils.SetLabel(nameLabel, CastleMarcher.GetCastleName(vo.castleId.ToString()));
		// The defence type's enum value is used as the index into itemVO.
		int index = (int)type;
		CastleDefenseItemVO item = null;
		if (vo.defenseVo != null && vo.defenseVo.itemVO != null && index < vo.defenseVo.itemVO.Length)
		{
			item = vo.defenseVo.itemVO[index];
		}
		// A missing defenceVo, a missing item list or an index past its end leaves item null, so
		// an empty CastleDefenseItemVO fills the labels instead.
		if (item == null)
		{
			item = new CastleDefenseItemVO();
		}
		PrideRo.Utils.SetLabel(levelLabel, "LV" + item.curLevel);
		// With curHP 500 and progress 3 of 10, the label reads "500  (3/10)".
		PrideRo.Utils.SetLabel(hpLabel, item.curHP + "  (" + item.curProgressValue + "/" + item.maxProgressValue + ")");
		PrideRo.Utils.SetLabel(attackLabel, item.curLevelAttack);
	}
}
