/*
 * The boss side of a boss battle: its picture, name and HP bar. It attacks and takes hits as a
 * single target; defeated, it shrinks away (SetContent restores it).
 */
using UnityEngine;

public class BossForce : MonoBehaviour
{
	public OTA_UITexture ota_boss;
	public UILabel lb_bossName;
	public UILabel lb_bossHP;
	public HpSlider slider_hp;
	public Animation ani;
	public AniArmy aniArmy;

	protected BattleInfoVO mBattle;
	protected float maxHp;
	protected float lastHp;

	public virtual void SetContent(BattleInfoVO data)
	{
		mBattle = data;
		aniArmy.Reset();
		string img_id = data.boss.imgID.ToString();
		ota_boss.SetBossRes(img_id, GDSProxy.Instance.GetOTAResVersion(img_id, "1"));
		PrideRo.Utils.SetLabel(lb_bossName, DataStr.getString("card.name." + data.boss.cardId));
		PrideRo.Utils.SetLabel(lb_bossHP, data.boss.HP);
		maxHp = data.boss.maxHP;
		lastHp = data.boss.HP;
		slider_hp.sliderValue = maxHp > 0 ? lastHp / maxHp : 0f;
		ani.transform.localScale = Vector3.one;
	}

	public virtual void UpdateHP(int hurtHP, bool bAni = true)
	{
		lastHp = Mathf.Max(0f, Mathf.Min(lastHp + hurtHP, maxHp));
		slider_hp.sliderValue = maxHp > 0 ? lastHp / maxHp : 0f;
		PrideRo.Utils.SetLabel(lb_bossHP, Mathf.FloorToInt(lastHp));
		if (bAni && hurtHP != 0)
		{
			aniArmy.PlayAni_AddHP_Text(hurtHP);
		}
	}

	public virtual void OnDefeated()
	{
		TweenScale.Begin(ani.gameObject, 0.5f, Vector3.zero);
		SoundHelper.PlaySFX("SFX/Boss/Death", 1);
	}

	public void Attack()
	{
		ani.Rewind();
		ani.Play("BossAttack");
		SoundHelper.PlaySFX("SFX/Boss/Attack", 1);
	}

	public void Defend()
	{
		aniArmy.PlayAni_Attack();
	}

	/// <summary>
	/// A skill or combo aimed at the boss: its HP part heals or hurts it.
	/// </summary>
	public void PlaySkill(PkSkill skill, bool bAni = true)
	{
		int hp = skill.skillDetail.HP;
		if (bAni && hp > 0)
		{
			aniArmy.PlayAni_Use_AddHP();
		}
		else if (bAni && hp < 0)
		{
			aniArmy.PlayAni_Use_CutHP();
		}
		UpdateHP(hp, bAni);
	}

	public void Clean()
	{
		aniArmy.Clean();
	}
}
