/*
 * One side of a squad battle: its squads (Army) filled from the battle's squads and combos. This
 * base is the player's side ("self"); EnemyForce is the rival's. A squad reaching 0 HP lays its
 * soldiers down until a revive brings it back. showSkillinBossFightingHandler, when set, runs each
 * time one of the side's squads fires a combo (the boss fight's tap game listens to it).
 */
using System;
using UnityEngine;

public class ArmyForce : MonoBehaviour
{
	public Army[] armies;

	public Action showSkillinBossFightingHandler;

	protected BattleInfoVO mBattle;

	public virtual string GetActor()
	{
		return "self";
	}

	public virtual ArmyVO[] GetArmyList()
	{
		return mBattle.selfSquads;
	}

	public virtual ArmyComboVO[][] GetComboList()
	{
		return mBattle.selfCombos;
	}

	/// <summary>
	/// Squads the battle has no data for are hidden.
	/// </summary>
	public void SetContent(BattleInfoVO battle)
	{
		mBattle = battle;
		ArmyVO[] list = GetArmyList();
		ArmyComboVO[][] combos = GetComboList();
		for (int i = 0; i < armies.Length; i++)
		{
			bool used = list != null && i < list.Length && list[i] != null;
			armies[i].gameObject.SetActive(used);
			if (used)
			{
				ArmyComboVO[] squadCombos = combos != null && i < combos.Length && combos[i] != null ? combos[i] : new ArmyComboVO[0];
				armies[i].mIndex = i;
				armies[i].mIsDead = false;
				armies[i].soldierRoot.SetActive(true);
				armies[i].Init(this);
				armies[i].SetContent(list[i], squadCombos);
			}
		}
	}

	public Army GetArmy(int index)
	{
		return index >= 0 && index < armies.Length && armies[index].gameObject.activeSelf ? armies[index] : null;
	}

	public void PlayCombo(Army army, PkSkill combo)
	{
		army.EnableCombo(combo);
		if (showSkillinBossFightingHandler != null)
		{
			showSkillinBossFightingHandler();
		}
	}

	public void SetDisable(Army army)
	{
		army.soldierRoot.SetActive(false);
	}

	public void OnArmyRevive()
	{
		foreach (Army army in armies)
		{
			if (!army.mIsDead)
			{
				army.soldierRoot.SetActive(true);
			}
		}
	}
}
