/*
 * Plays a PVE boss battle from the mediator's data, optionally behind a tip that must be dismissed
 * before play starts. With the tap mini-game on, the dot controller is reset for the battle and
 * the host gets a callback that opens a tap round on each skill show; otherwise that callback is
 * cleared. Victory and defeat events pick the boss music.
 */
using UnityEngine;

public class BossFightingPanelView : BaseFighting
{
	private bool showClick;

	public DotsController dotsController;

	public CombatTip tip;

	public event System.EventHandler<SimpleEventArgs> willShowSkillHandler;

	public override void Awake()
	{
		base.Awake();
		// Routes the base class's battle messages to OnBattleEvent.
		eventHandler = OnBattleEvent;
	}

	private void Start()
	{
	}

	public void SetContent(PVEInfoVO vo)
	{
		// A failed vo leaves the view as it is and nothing plays.
		if (vo.success)
		{
			showClick = vo.showClick;
			SetBattleData(vo.battle);
			if (vo.showTip)
			{
				tip.show();
				// The start logic waits until the tip's OK is pressed, so play begins only after
				// the tip closes.
				tip.okayCallback = delegate
				{
					Play();
					if (showClick)
					{
						dotsController.initForOneBattle();
						host.showSkillinBossFightingHandler = onSkillShow;
					}
					else
					{
						host.showSkillinBossFightingHandler = null;
					}
				};
			}
			else
			{
				Play();
				if (showClick)
				{
					dotsController.initForOneBattle();
					host.showSkillinBossFightingHandler = onSkillShow;
				}
				else
				{
					host.showSkillinBossFightingHandler = null;
				}
			}
		}
	}

	public void onSkillShow()
	{
		if (showClick)
		{
			dotsController.initForOnClick();
		}
	}

	public override string GetFightingType()
	{
		return "PVE";
	}

	public void OnBattleEvent(string msg)
	{
		switch (msg)
		{
		case "OnVictory":
			PersistentSingleton<AudioManager>.Instance.OnBossBattleVictory();
			break;
		case "OnDefeated":
			PersistentSingleton<AudioManager>.Instance.OnBossBattleDefeat();
			break;
		}
	}
}
