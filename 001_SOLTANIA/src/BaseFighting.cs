/*
 * Plays a battle the server has already fought (BattleInfoVO): the player's squads (host) against
 * a rival's squads or a boss, round by round. A round may revive a squad, fire the attacker's
 * combos and card skills at their targets, then strike the defender for hurtHP unless it avoids
 * the hurt. The skip button applies the rest at once. At the end eventHandler hears "OnVictory" or
 * "OnDefeated" (winner "self" is the player) and pkEndHandler fires.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class BaseFighting : MonoBehaviour
{
	public ArmyForce host;
	public EnemyForce rival;
	public BossForce boss;
	public UIImageButton btnSkip;

	/// <summary>
	/// Seconds a combo or skill stays on show, and each half of a strike.
	/// </summary>
	public float skillTime = 1f;
	public float strikeTime = 0.6f;

	public Action<string> eventHandler;
	public event EventHandler<SimpleEventArgs> pkEndHandler;
	public event EventHandler<SimpleEventArgs> pkSkipHandler;

	protected BattleInfoVO mBattle;
	private int mRound;
	private PkRound mPendingHurt;
	private bool mPlaying;

	public virtual void Awake()
	{
		UIEventListener.Get(btnSkip.gameObject).onClick = OnSkip;
	}

	/// <summary>
	/// "PVE" or "PVP".
	/// </summary>
	public abstract string GetFightingType();

	public void SetBattleData(BattleInfoVO battle)
	{
		StopFight();
		mBattle = battle;
		mRound = 0;
		mPendingHurt = null;
		bool bossFight = battle.boss != null;
		host.SetContent(battle);
		if (rival != null)
		{
			rival.gameObject.SetActive(!bossFight);
			if (!bossFight)
			{
				rival.SetContent(battle);
			}
		}
		if (boss != null)
		{
			boss.gameObject.SetActive(bossFight);
			if (bossFight)
			{
				boss.SetContent(battle);
			}
		}
	}

	public void Play()
	{
		StopFight();
		mPlaying = true;
		btnSkip.gameObject.SetActive(true);
		StartCoroutine("PlayRounds");
	}

	/// <summary>
	/// The game restarts: the fight stops where it is and does not report its end.
	/// </summary>
	public void OnFatalError()
	{
		StopFight();
	}

	private void StopFight()
	{
		StopCoroutine("PlayRounds");
		mPlaying = false;
	}

	private IEnumerator PlayRounds()
	{
		yield return new WaitForSeconds(0.5f);
		while (mBattle.rounds != null && mRound < mBattle.rounds.Length)
		{
			IEnumerator round = PlayRound(mBattle.rounds[mRound++]);
			while (round.MoveNext())
			{
				yield return round.Current;
			}
		}
		yield return new WaitForSeconds(strikeTime);
		Finish();
	}

	private IEnumerator PlayRound(PkRound r)
	{
		mPendingHurt = r.action && !r.avoidHurt ? r : null;
		if (r.Revive != null)
		{
			Army revived = SquadOf(r.Revive.targetTeam, r.reviveAt);
			if (revived != null)
			{
				revived.Revive(r.Revive);
				yield return new WaitForSeconds(2.2f);
			}
		}

		Army attacker = SquadOf(r.attackTeam, ParseSquad(r.attackSquad));
		if (r.combos != null)
		{
			foreach (PkSkill combo in r.combos)
			{
				if (attacker != null)
				{
					ForceOf(r.attackTeam).PlayCombo(attacker, combo);
				}
				ApplySkill(combo, true);
				yield return new WaitForSeconds(skillTime);
				if (attacker != null)
				{
					attacker.DisableCombo();
				}
			}
		}
		if (r.skills != null)
		{
			foreach (PkSkill skill in r.skills)
			{
				if (attacker != null)
				{
					attacker.MoveSoldier(skill.card);
				}
				ApplySkill(skill, true);
				yield return new WaitForSeconds(skillTime);
			}
		}

		if (r.action)
		{
			Army defender = SquadOf(r.defendTeam, ParseSquad(r.defendSquad));
			if (attacker != null)
			{
				attacker.Attack();
			}
			else if (IsBoss(r.attackTeam))
			{
				boss.Attack();
			}
			if (defender != null)
			{
				defender.Defend();
			}
			else if (IsBoss(r.defendTeam))
			{
				boss.Defend();
			}
			yield return new WaitForSeconds(strikeTime);
			if (mPendingHurt != null)
			{
				mPendingHurt = null;
				Hurt(r, true);
			}
			yield return new WaitForSeconds(strikeTime);
			if (attacker != null)
			{
				attacker.AttackClearup();
			}
			if (defender != null)
			{
				defender.DefendClearup(r.avoidHurt);
			}
			else if (IsBoss(r.defendTeam))
			{
				boss.Clean();
			}
		}
	}

	/// <summary>
	/// The round's HP changes without animation, for skipping.
	/// </summary>
	private void ApplyRound(PkRound r)
	{
		if (r.Revive != null)
		{
			Army revived = SquadOf(r.Revive.targetTeam, r.reviveAt);
			if (revived != null)
			{
				revived.UpdateHP(r.Revive.skillDetail.Revive, false);
				ForceOf(r.Revive.targetTeam).OnArmyRevive();
			}
		}
		if (r.combos != null)
		{
			foreach (PkSkill combo in r.combos)
			{
				ApplySkill(combo, false);
			}
		}
		if (r.skills != null)
		{
			foreach (PkSkill skill in r.skills)
			{
				ApplySkill(skill, false);
			}
		}
		if (r.action && !r.avoidHurt)
		{
			Hurt(r, false);
		}
	}

	private void ApplySkill(PkSkill skill, bool bAni)
	{
		if (skill.skillDetail == null)
		{
			return;
		}
		if (IsBoss(skill.targetTeam))
		{
			boss.PlaySkill(skill, bAni);
			return;
		}
		if (skill.targetSquad == null)
		{
			return;
		}
		foreach (string squad in skill.targetSquad)
		{
			Army target = SquadOf(skill.targetTeam, ParseSquad(squad));
			if (target == null)
			{
				continue;
			}
			if (bAni)
			{
				target.PlayAniSkill(skill);
			}
			else
			{
				target.UpdateHP(skill.skillDetail.HP, false);
			}
		}
	}

	/// <summary>
	/// hurtHP is the damage; it always lowers the defender's HP.
	/// </summary>
	private void Hurt(PkRound r, bool bAni)
	{
		int hurt = -Mathf.Abs(r.hurtHP);
		Army defender = SquadOf(r.defendTeam, ParseSquad(r.defendSquad));
		if (defender != null)
		{
			defender.UpdateHP(hurt, bAni);
		}
		else if (IsBoss(r.defendTeam))
		{
			boss.UpdateHP(hurt, bAni);
		}
	}

	private void Finish()
	{
		mPlaying = false;
		btnSkip.gameObject.SetActive(false);
		bool won = mBattle.winner == host.GetActor();
		if (won && mBattle.boss != null && boss != null)
		{
			boss.OnDefeated();
		}
		if (eventHandler != null)
		{
			eventHandler(won ? "OnVictory" : "OnDefeated");
		}
		if (pkEndHandler != null)
		{
			pkEndHandler(this, new SimpleEventArgs(mBattle));
		}
	}

	private void OnSkip(GameObject go)
	{
		if (!mPlaying)
		{
			return;
		}
		StopFight();
		// A round on show that has not struck yet when skipped strikes now.
		if (mPendingHurt != null)
		{
			Hurt(mPendingHurt, false);
		}
		while (mBattle.rounds != null && mRound < mBattle.rounds.Length)
		{
			ApplyRound(mBattle.rounds[mRound++]);
		}
		if (pkSkipHandler != null)
		{
			pkSkipHandler(this, new SimpleEventArgs(mBattle));
		}
		Finish();
	}

	/// <summary>
	/// In a boss fight every team but the player's is the boss.
	/// </summary>
	private bool IsBoss(string team)
	{
		return mBattle.boss != null && boss != null && team != host.GetActor();
	}

	private ArmyForce ForceOf(string team)
	{
		return team == host.GetActor() ? host : rival;
	}

	private Army SquadOf(string team, int squad)
	{
		if (IsBoss(team))
		{
			return null;
		}
		ArmyForce force = ForceOf(team);
		return force != null ? force.GetArmy(squad) : null;
	}

	private static int ParseSquad(string squad)
	{
		int index;
		return int.TryParse(squad, out index) ? index : -1;
	}
}
