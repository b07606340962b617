/*
 * Shows a guild boss's texture, name and HP bar, and reports HP as a ratio through OnHpChanged.
 * SetContent resets all state from the battle data, and UpdateHP applies each change. OnDefeated
 * plays the texture tween, followed by a death sound after 0.625 seconds.
 */
using System;
using UnityEngine;
using System.Collections;

public class GuildBossForce : BossForce
{
    public Action<float> OnHpChanged;

    public TweenColor bossTextureTween;
	
	public override void SetContent(BattleInfoVO data)
	{
		mBattle = data;
		aniArmy.Reset();
        string img_id = data.boss.imgID.ToString();
        int version = GDSProxy.Instance.GetOTAResVersion(img_id, "1");
		ota_boss.SetBossRes(img_id, version);
		ota_boss.transform.localScale = new Vector3(541f, 761f, 1f);

        string bossName = DataStr.getString("card.name." + data.boss.cardId);
        PrideRo.Utils.SetLabel(lb_bossName, bossName);
        PrideRo.Utils.SetLabel(lb_bossHP, data.boss.HP);
        maxHp = data.boss.maxHP;
        lastHp = data.boss.HP;

        slider_hp.sliderValue = lastHp / maxHp;

        ani.transform.localScale = Vector3.one;

        // The texture tween is rewound and disabled, so a reused view shows the boss from the
        // tween's start state until OnDefeated plays it.
        bossTextureTween.ResetToBegin();
        bossTextureTween.enabled = false;
	}
	
	public override void UpdateHP(int hurtHP, bool bAni = true)
	{
		lastHp += hurtHP;
		// HP is clamped to 0..maxHp. For example, with maxHp 1000, lastHp 200 and hurtHP -300 the
		// sum is -100, which is stored as 0 and gives a slider value of 0.
		lastHp = Mathf.Max(0, Mathf.Min(lastHp, maxHp));
		
		slider_hp.sliderValue = lastHp / maxHp;
		PrideRo.Utils.SetLabel(lb_bossHP, Mathf.FloorToInt(lastHp));
		if(bAni && hurtHP != 0)
		{
			aniArmy.PlayAni_AddHP_Text(hurtHP);
		}

        if (OnHpChanged != null)
            OnHpChanged(slider_hp.sliderValue);
    }

	public override void OnDefeated()
	{
        StartCoroutine(PlayBossDieAni());

    }

    public IEnumerator PlayBossDieAni()
    {
        bossTextureTween.ResetToBegin();
        bossTextureTween.Play(true);

        yield return new WaitForSeconds(0.625f);
        SoundHelper.PlaySFX("SFX/Boss/Death", 1);
    }
}
