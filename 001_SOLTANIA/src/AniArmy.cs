/*
 * Bundles an army's visual feedback: optional EffectObject slots, an action Animation, a floating
 * number label and a combo info panel. Each PlayAni method checks its slot for null before playing
 * it, and some also fire a combat sound through SoundHelper. Clean stops every effect slot and
 * runs on Awake and on disable. Reset hides the floating text and collapses the combo panel. Army
 * calls these around its attack, defend and reset phases.
 */
using UnityEngine;

public class AniArmy : MonoBehaviour 
{
	public EffectObject ani_active_addhp;

    public EffectObject ani_use_addhp;

    public EffectObject ani_use_cuthp;

    public EffectObject ani_use_buff;

    public EffectObject ani_use_debuff;

    public EffectObject ani_use_rivive;

    public EffectObject ani_use_shield;

    public EffectObject ani_use_attack;

    public Animation ani_army_action;

    public FadingText ani_blood;

    public ArmySkill ani_combo;

	void Awake ()
    {

		// Stops every assigned effect as soon as the object wakes, before any PlayAni call.
		Clean();
	}

    void OnDisable()
    {
        Clean();
    }

    /// <summary>
    /// Hides the floating number by zeroing its label alpha and flattens the combo panel to zero
    /// height; the effect slots and the action animation are not touched here.
    /// </summary>
    public void Reset()
    {
        if (ani_blood != null)
        {
            ani_blood.lb.alpha = 0f;
        }
        if (ani_combo != null)
        {
            ani_combo.gameObject.transform.localScale = new Vector3(1, 0, 1);
        }

    }

    /// <summary>
    /// Only the EffectObject slots are stopped; the action animation, floating text and combo panel
    /// keep their state.
    /// </summary>
    public void Clean()
    {
        if (ani_active_addhp != null)
        {
            ani_active_addhp.Stop();
        }
        if (ani_use_addhp != null)
        {
            ani_use_addhp.Stop();
        }
        if (ani_use_cuthp != null)
        {
            ani_use_cuthp.Stop();
        }
        if (ani_use_buff != null)
        {
            ani_use_buff.Stop();
        }
        if (ani_use_debuff != null)
        {
            ani_use_debuff.Stop();
        }
        if (ani_use_rivive != null)
        {
            ani_use_rivive.Stop();
        }
        if (ani_use_attack != null)
        {
            ani_use_attack.Stop();
        }
        if (ani_use_shield != null)
        {
            ani_use_shield.Stop();
        }
    }

    public void PlayAni_Use_AddHP()
    {
        if (ani_use_addhp != null)
        {
            ani_use_addhp.Play();
            SoundHelper.PlaySFX("SFX/Combat/Heal");
        }
    }

    public void PlayAni_Use_CutHP()
    {
        if (ani_use_cuthp != null)
        {
            ani_use_cuthp.Play();
            SoundHelper.PlaySFX("SFX/Combat/DeBuff");
        }
    }

    /// <summary>
    /// Positive values get a plus sign and green, while zero and negatives keep their own text in
    /// red: 25 shows "+25" in green, and -10 shows "-10" in red.
    /// </summary>
    public void PlayAni_AddHP_Text(int num)
    {
        if (ani_blood != null)
        {
            string str = num.ToString();
            if (num > 0)
            {
                str = "+" + num.ToString();
            }
            ani_blood.PlayAni(str, num > 0 ? Color.green : Color.red);
        }
    }

    public void PlayAni_Attack()
    {
        if (ani_use_attack != null)
        {
            ani_use_attack.Play();
        }
    }

    public void PlayAni_Use_Buff()
    {
        if (ani_use_buff != null)
        {
            ani_use_buff.Play();
            SoundHelper.PlaySFX("SFX/Combat/Buff");
        }
    }

    public void PlayAni_Use_Debuff()
    {
        if (ani_use_debuff != null)
        {
            ani_use_debuff.Play();
            SoundHelper.PlaySFX("SFX/Combat/DeBuff");
        }
    }

    public void PlayAni_Use_Riveve()
    {
        if (ani_use_rivive != null)
        {
            ani_use_rivive.Play();
        }
    }

    public void PlayAni_Use_Shield()
    {
        if (ani_use_shield != null)
        {
            ani_use_shield.Play();
        }
    }

    /// <summary>
    /// Rewinding first restarts the clip from its beginning, even when the same action is already
    /// playing.
    /// </summary>
    public void PlayAni_ArmyAction(string actonName)
    {
        if (ani_army_action != null)
        {
            ani_army_action.Rewind();
            ani_army_action.Play(actonName);
        }
    }

    public void PlayAni_ShowComboInfo(PkSkill combo, string actor)
    {
        if (ani_combo != null)
        {
            ani_combo.ShowSkill(combo, actor);
        }
    }
}
