/*
 * Plays a PVP battle on the BaseFighting machinery and plays victory or defeat audio from its
 * battle events. PVPMODE is only stored here; the mediator sets it and reads it back to route
 * results.
 */
using UnityEngine;

public class PlayerFightingPanelView : BaseFighting 
{
	public PVPMode mode ;


	public override void Awake()
	{
		base.Awake();
		// Routes the base class's battle messages to OnBattleEvent; messages other than victory
		// and defeat are ignored.
		eventHandler = OnBattleEvent;
	}
	
	public void SetContent(PVPInfoVO vo)
    {
        // An unsuccessful VO leaves the panel idle, and nothing is played.
        if(vo.success)
        {
            base.SetBattleData(vo.battle);
            Play();
        }
    }


	public void SetCastleBattleSiegeContent(BattleInfoVO battle)
	{
		if (battle != null)
		{
			base.SetBattleData(battle);
			Play();
		}
	}
	
	public override string GetFightingType()
	{
		return "PVP";
	}

	public PVPMode PVPMODE{
		get{
			return mode;
		}
		set{
			mode = value;
		}
	}

	
	public void OnBattleEvent(string msg)
	{
		switch (msg)
		{
		case "OnVictory":
			AudioManager.Instance.OnPlayerBattleVictory();
			break;
		case "OnDefeated": 
			AudioManager.Instance.OnPlayerBattleDefeat();
			break;
		}
	}
}
