/*
 * Shows one army in a fight: four soldier views, an HP bar and label, an attack number, combo and
 * skill icon tables, and an AniArmy effect child. Awake builds the soldiers and the effect child,
 * Init lays them out by side from the owning ArmyForce, and SetContent fills everything from an
 * ArmyVO and its combos. During battle, PlayAniSkill, Revive, Attack, Defend and their clear-up
 * methods drive effects and icons. UpdateHP writes into mArmy.status and reports death to the
 * ArmyForce, while attack buffs only change mLastATK until RestoreATK resets it.
 */
using UnityEngine;
using PrideRo;
using System.Collections.Generic;

public class Army : MonoBehaviour 
{
	public ArmyVO mArmy;
    public ArmyComboVO[] comboList;

	public GameObject soldierRoot;
    public Soldier soldierPrefab;
	/// <summary>
	/// Holds four soldiers created in Awake; SetContent fills them in card order.
	/// </summary>
	List<Soldier> mSoldiers = new List<Soldier>();

	public ComboTableView comboTable;
    public ComboTableView skillTable;

    public HpSlider hpStat;

    public int mIndex;
    public UILabel lb_index;
    public JumpingNumber aniAtk;
    public UILabel lb_hp;

    public GameObject go_mask;
    public GameObject go_mask_soldier;


    protected ArmyForce manager;
    public AniArmy aniArmyPrefab;
    AniArmy aniArmy;
    public Animation aniAction;

    ComboItemView activeCombo;

    public bool mIsDead;

    /// <summary>
    /// Attack value currently shown, including temporary skill changes; mArmy.status.ATK stays the
    /// base it is compared against and restored to.
    /// </summary>
    int mLastATK;


	void Awake () 
    {
        // The soldier count is fixed at four here, and Init and the combo slots use the same
        // bound.
        for (int i = 0; i < 4; i++)
        {
            var soldier = Instantiate ( soldierPrefab ) as Soldier;
            soldier.transform.parent        = soldierRoot.transform;
            soldier.transform.localPosition = Vector3.zero;
            soldier.transform.localScale    = Vector3.one;
            mSoldiers.Add ( soldier );
        }

        aniArmy                         = Instantiate(aniArmyPrefab) as AniArmy;
        aniArmy.transform.parent        = this.gameObject.transform;
        aniArmy.transform.localPosition = Vector3.zero;
        aniArmy.transform.localScale = Vector3.one;
        // The effect child plays clips on this army's own aniAction, so Attack and Defend animate
        // the army through it.
        aniArmy.ani_army_action = aniAction;
        
	}
    /// <summary>
    /// Must run after Awake and before SetContent, Attack or any call that reads manager. Actor
    /// "self" selects the player layout: spacing 66, scale 0.5, and each soldier 10 further back in
    /// z. Otherwise spacing is 74, scale 0.57 and z is -1. Example: the player's third soldier
    /// (i=2) sits at x=132, z=-20.
    /// </summary>
    public void Init(ArmyForce force)
    {
        manager = force;
        bool isPlayer = manager.GetActor() == "self";

        float space = isPlayer? 66 : 74;
        float scale = isPlayer ? 0.5f : 0.57f;

        for (int i = 0; i < 4; i++)
        {
            var soldier = mSoldiers[i];

            soldier.transform.localPosition = new Vector3(i * space, 0f, isPlayer? -10 * i : -1);
            soldier.transform.localScale = new Vector3(scale, scale, 1);

        }

        // Effects sit above the player's army and below the enemy's, at z -150.
        float pos = isPlayer ? 100 : -120;

        aniArmy.transform.localPosition = new Vector3(0f, pos, -150f);

        aniArmy.ani_combo.transform.localPosition = new Vector3(0f, isPlayer? 120 : -120, 0f);
    }

	/// <summary>
	/// Clears every display element before new data arrives; the index label shows mIndex
	/// one-based.
	/// </summary>
	void Reset ()
	{
        aniArmy.Reset();
        Utils.SetLabel(lb_index, mIndex + 1);

        Utils.SetLabel(aniAtk.lb_number, "0");
        aniAtk.lb_number.color = Color.white;

        hpStat.sliderValue = 0f;
		soldierRoot.transform.localPosition = new Vector3(0f, 0f, 0f);

		foreach ( ComboItemView view in skillTable.items )
		{
			view.ClearSkillIcon ();
		}
		for ( int i = 0; i < mSoldiers.Count; i++ )
		{
			mSoldiers [i].SetContent ( null, null );
		}
        for (int i = 0; i < 4; i++)
        {
            comboTable.GetItem(i).SetContent(null, false);
        }
	}

	/// <summary>
	/// Always resets first, then stores the new data; when the army has no cards the view stays
	/// reset and ShowMask is not called.
	/// </summary>
	public void SetContent(ArmyVO armyVo, ArmyComboVO[] comboVo) 
    {
		Reset ();

		mArmy = armyVo;
        comboList = comboVo;
		if ( mArmy.cards != null && mArmy.cards.Length > 0 )
		{

            mLastATK = mArmy.status.ATK;
            Utils.SetLabel(aniAtk.lb_number, mArmy.status.ATK);

            Utils.SetLabel(lb_hp, mArmy.status.HP);
            // Fraction of max HP, e.g. HP 30 of maxHP 120 gives 0.25; the 1f factor keeps the
            // division floating-point.
            hpStat.sliderValue = ( 1f * mArmy.status.HP ) / mArmy.status.maxHP;

			// Fills at most four soldiers from the cards; soldiers past the card count stay empty
			// from Reset.
			for ( int i = Mathf.Min(mSoldiers.Count, mArmy.cards.Length) - 1; i >=0; i-- )
			{
				mSoldiers [i].SetContent ( mArmy.cards[i],manager.GetActor());
			}

            // Capped at four combo slots, so extra combos are not shown.
            for (int i = 0, cnt = Mathf.Min(4, comboList.Length); i < cnt; i++ )
			{
                comboTable.GetItem(i).SetContent(comboList[i], false);
			}

            ShowMask(true);
		}
	}

    private void MoveSoldiers(List<int> arr, bool quickMove = true)
    {
        foreach (int id in arr)
        {
            MoveSoldier(id, quickMove);
        }
    }

    /// <summary>
    /// Looks up the soldier by its card id, highlights it and plays its move for this army's side;
    /// an unknown id does nothing.
    /// </summary>
    public void MoveSoldier(int id, bool quickMove = true)
    {
        Soldier sd = GetSoldierById(id);
        if (sd != null)
        {
            sd.HighLight(true);
            sd.Move(manager.GetActor(), quickMove);
        }
    }

    /// <summary>
    /// Keeps one icon per skill type: an existing icon of the same type is only replayed, otherwise
    /// the first empty slot takes it. If every slot holds another type, nothing happens.
    /// </summary>
    public void MarkOneSkill(string skillType)
    {
        foreach (ComboItemView view in skillTable.items)
        {
            if (view.mSkillType == skillType)
            {
                view.SetSkillIcon(skillType);
                view.PlayAni(1);
                return;
            }
        }
        foreach (ComboItemView view in skillTable.items)
        {
            //null means empty
            if (view.mSkillType == null)
            {
                view.SetSkillIcon(skillType);
                view.PlayAni(1);
                return;
            }
        }
    }

    /// <summary>
    /// Each non-zero field of the skill detail picks its effects independently, so one skill can
    /// mark several icons; for HP and ATK the sign chooses between gain and loss.
    /// </summary>
    public void PlayAniSkill(PkSkill skill)
    {
        PkSkillDetail d = skill.skillDetail;
        HDebug.Log("Army is Using skill, detail: hp=" + d.HP + " atk=" + d.ATK + " avoidHurt=" + d.AvoidHurt +"\n");
        if (d.HP > 0)
        {
            aniArmy.PlayAni_Use_AddHP();
        }
        else if(d.HP < 0)
        {
            aniArmy.PlayAni_Use_CutHP();
        }
        if (d.ATK > 0)
        {
            MarkOneSkill("atk+");
            UpdateATK(skill.skillDetail.ATK);
            aniArmy.PlayAni_Use_Buff();
        }
        else if (d.ATK < 0)
        {
            MarkOneSkill("atk-");
            UpdateATK(skill.skillDetail.ATK);
            aniArmy.PlayAni_Use_Debuff();
        }
        if (d.AvoidHurt > 0)
        {
            MarkOneSkill("avoidHurt");
            aniArmy.PlayAni_Use_Shield();
        }
        if (d.stun > 0)
        {
            MarkOneSkill("stun");
            aniArmy.PlayAni_Use_Debuff();
        }
        if (d.freeze > 0)
        {
            MarkOneSkill("freeze");
            aniArmy.PlayAni_Use_Debuff();
        }
        if (d.silence > 0)
        {
            MarkOneSkill("silence");
            aniArmy.PlayAni_Use_Debuff();
        }

        // Runs for every skill, even with HP 0, in which case UpdateHP only refreshes the bar and
        // label without the floating number.
        UpdateHP(skill.skillDetail.HP);
       
    }

    /// <summary>
    /// Hides the mask and shows the combo at once. After 2000 ms it clears the combo, adds the
    /// revive amount to HP, restores the mask and notifies the ArmyForce. UpdateHP runs before
    /// OnArmyRevive, so with a positive amount mIsDead is already false when the force is told.
    /// </summary>
    public void Revive(PkSkill combo)
    {
        ShowMask(false);
        EnableCombo(combo);
        aniArmy.PlayAni_Use_Riveve();
        FPSDisplay.SetTimeout(2000, () =>
        {
            DisableCombo();
            UpdateHP(combo.skillDetail.Revive);
            ShowMask(true);
            manager.OnArmyRevive();
        });
    }

    /// <summary>
    /// Marks the first of the four combo slots whose data has the same skill as activeCombo and
    /// plays its animation 2; with no match, activeCombo keeps its previous value.
    /// </summary>
    public void EnableCombo(PkSkill combo)
    {
        aniArmy.PlayAni_ShowComboInfo(combo, manager.GetActor());
        for (int i = 0; i < 4; i++)
        {
            ComboItemView rc = comboTable.GetItem(i);
            if (rc.data != null)
            {
                if (rc.data.skill == combo.skill)
                {
                    activeCombo = rc;
                    rc.PlayAni(2);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Empties the remembered combo slot unless its combo has an HP/ATK effect or max type, which
    /// stays shown. activeCombo itself is not cleared, so a later call acts on the same slot.
    /// </summary>
    public void DisableCombo()
    {
        if (activeCombo != null)
        {
            ArmyComboVO armyCombo = activeCombo.data as ArmyComboVO;
            if (armyCombo != null && armyCombo.skillType.Length > 0)
            {

                foreach (string type in armyCombo.skillType)
                {
                    if (type == "HPEffect" || type == "ATKEffect" || type == "HPMax" || type == "ATKMax")
                    {

                        return;
                    }
                }
            }
            activeCombo.SetContent(null, false);
        }
    }

   

    /// <summary>
    /// The clip depends on the side: "ArmyAttack" for "self", "EnemyAttack" otherwise.
    /// </summary>
    public void Attack()
    {

        string action = (manager.GetActor() == "self") ? "ArmyAttack" : "EnemyAttack";
        aniArmy.PlayAni_ArmyAction(action);
    }

    /// <summary>
    /// Ends an attack by stopping effects, dropping every skill icon except avoidHurt, and
    /// returning ATK to its base value.
    /// </summary>
    public void AttackClearup()
    {
        aniArmy.Clean();

        foreach (ComboItemView view in skillTable.items)
        {
            if(view.mSkillType != "avoidHurt")
            {
                view.ClearSkillIcon();
            }
            
        }
        RestoreATK();
    }



    public void Defend()
    {
        ShowMask(false);
        aniArmy.PlayAni_Attack();
        aniArmy.PlayAni_ArmyAction("ArmyDefend");
    }

    /// <summary>
    /// avoidHurt icons survive only when bAvoidHurt is true; other icon types are left as they are.
    /// </summary>
    public void DefendClearup(bool bAvoidHurt)
    {
        ShowMask(true);
        aniArmy.Clean();

        foreach (ComboItemView view in skillTable.items)
        {
            if (view.mSkillType == "avoidHurt" && !bAvoidHurt)
            {
                view.ClearSkillIcon();
            }
            
        }
    }




    /// <summary>
    /// Death means HP is exactly zero; each call with 0 reports to the ArmyForce again and replays
    /// the death sound.
    /// </summary>
    private void SetLife(int hp)
    {
        mIsDead = (hp == 0);
        Utils.SetLabel(lb_hp, hp);
        if (mIsDead)
        {
            manager.SetDisable(this);
            SoundHelper.PlaySFX("SFX/TeamDeath");
        }
    }


    /// <summary>
    /// Adds the delta and clamps the result to 0..maxHP before display. Example: at HP 50 of 100, a
    /// hurtHP of -70 gives -20, which clamps to 0 and the army dies; +80 would give 130, which
    /// clamps to 100. The floating text shows the requested delta, not the clamped one.
    /// </summary>
    public void UpdateHP(int hurtHP, bool bAni = true)
    {
        mArmy.status.HP += hurtHP;
        mArmy.status.HP = Mathf.Max(0, Mathf.Min(mArmy.status.HP, mArmy.status.maxHP));
        hpStat.sliderValue = (1f * mArmy.status.HP) / mArmy.status.maxHP;
        SetLife(mArmy.status.HP);

        if (bAni && hurtHP != 0)
        {
            aniArmy.PlayAni_AddHP_Text(hurtHP);
        }
    }

    /// <summary>
    /// Changes only the shown value, never mArmy.status.ATK, and colours it against that base.
    /// Example: with base 40, a delta of -50 gives -10, which clamps to 0 and shows red; a later
    /// +60 gives 60, shown green.
    /// </summary>
    public void UpdateATK(int hurtAtk)
    {

        mLastATK += hurtAtk;
        mLastATK = Mathf.Max(0, mLastATK);
        aniAtk.number = mLastATK;

        int dif = mLastATK - mArmy.status.ATK;
        aniAtk.lb_number.color = (dif == 0) ? Color.white : (dif > 0) ? Color.green : Color.red;
    }

    public void RestoreATK()
    {
        mLastATK = mArmy.status.ATK;
        aniAtk.number = mLastATK;
        aniAtk.lb_number.color = Color.white;
    }

    /// <summary>
    /// Returns the first soldier whose card id matches, or null when none has that id.
    /// </summary>
    Soldier GetSoldierById (int id)
    {
        return mSoldiers.Find(s =>
                              {
            return (s.data != null && s.data.id == id);
                              } );
    }

    public GameObject Copy()
    {
        return Instantiate ( soldierRoot ) as GameObject;
       
    }

    /// <summary>
    /// After toggling, widens the soldier mask to the soldiers' combined widget width plus 2 and
    /// keeps its y scale; e.g. bounds 260 wide give an x scale of 262.
    /// </summary>
    public void ShowMask(bool flag = true)
    {
        go_mask.SetActive(flag);
        go_mask_soldier.SetActive(flag);
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(soldierRoot.transform);
        float w = b.size.x;
        Vector3 c = go_mask_soldier.transform.localScale;
        go_mask_soldier.transform.localScale = new Vector3(w + 2, c.y, 1);
    }
}
