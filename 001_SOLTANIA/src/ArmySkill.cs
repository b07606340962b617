/*
 * The banner a squad shows while one of its combos goes off: the combo's name and icon, green for
 * the player's side and red for the rival's. It folds away again (y scale 0, as AniArmy.Reset
 * leaves it) when its portrait animation ends or after showTime.
 */
using UnityEngine;

public class ArmySkill : MonoBehaviour
{
	public UILabel lb_skillName;
	public OTA_UITexture ic_skill;
	public Animation ani;
	public float showTime = 1.5f;

	public void ShowSkill(PkSkill combo, string actor)
	{
		lb_skillName.text = DataStr.getString("skill.name." + combo.skill);
		lb_skillName.color = actor == "self" ? Color.green : Color.red;
		ic_skill.SetComboIcon(combo.skill.ToString());
		transform.localScale = Vector3.one;
		ani.Rewind();
		ani.Play();
		CancelInvoke("OnShowOver");
		Invoke("OnShowOver", showTime);
	}

	public void OnShowOver()
	{
		CancelInvoke("OnShowOver");
		transform.localScale = new Vector3(1f, 0f, 1f);
	}
}
