/*
 * Forwards the end of a portrait animation to the nearest ArmySkill parent so it can finish its
 * show.
 */
using UnityEngine;

public class AniPortrait : MonoBehaviour
{
	private void Awake()
	{
	}

	public void OnAniEnd()
	{
		ArmySkill armySkill = NGUITools.FindInParents<ArmySkill>(base.gameObject);
		if (armySkill != null)
		{
			armySkill.OnShowOver();
		}
	}
}
