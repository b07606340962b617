using UnityEngine;
using ValnoVia.Core;

/// <summary>
/// The final boss of a castle: its strength and one button per difficulty (child boss; locked
/// ones cannot be chosen). The fight the server sends is played here; after it the result shows,
/// with a paid continue when a lost fight may go on, and a way back to the boss.
/// </summary>
public class CastleBossView : BaseFighting
{
	public IActionHandler actionHandler;
	public UILabel castleNameLabel;
	public UILabel bossHpLabel;
	public GameObject optionRoot;
	public GameObject child1Button;
	public GameObject child2Button;
	public GameObject child3Button;
	public GameObject resultRoot;
	public UILabel resultLabel;
	public GameObject continueButton;
	public UILabel continueCostLabel;
	public GameObject reEnterButton;
	public GameObject backButton;

	void Start()
	{
		UIEventListener.Get(continueButton).onClick = delegate { actionHandler.handleAction("ContinueFight", null, this); };
		UIEventListener.Get(reEnterButton).onClick = delegate { actionHandler.handleAction("ReEnterBoss", null, this); };
		UIEventListener.Get(backButton).onClick = delegate { actionHandler.handleAction("QuitBoss", null, this); };
	}

	public override string GetFightingType()
	{
		return "PVE";
	}

	public void SetContent(CastleBossVO vo)
	{
		PrideRo.Utils.SetLabel(castleNameLabel, CastleMarcher.GetCastleName(vo.castleId));
		if (vo.battle != null && vo.battle.boss != null)
		{
			SetBattleData(vo.battle);
			PrideRo.Utils.SetLabel(bossHpLabel, vo.battle.boss.HP + "/" + vo.battle.boss.maxHP);
		}
		SetChild(child1Button, vo.childs, 0);
		SetChild(child2Button, vo.childs, 1);
		SetChild(child3Button, vo.childs, 2);
		optionRoot.SetActive(true);
		resultRoot.SetActive(false);
	}

	private void SetChild(GameObject button, ChildBossVO[] childs, int index)
	{
		bool has = childs != null && index < childs.Length && childs[index] != null;
		button.SetActive(has);
		if (has)
		{
			UIEventListener listener = UIEventListener.Get(button);
			listener.parameter = childs[index];
			listener.onClick = childs[index].locked ? (UIEventListener.VoidDelegate)null : OnChildClicked;
		}
	}

	void OnChildClicked(GameObject go)
	{
		actionHandler.handleAction("BeginFight", UIEventListener.Get(go).parameter, this);
	}

	public void SetBattle(GuildBossBattle vo)
	{
		optionRoot.SetActive(false);
		resultRoot.SetActive(false);
		SetBattleData(vo.battle);
		Play();
	}

	public void ShowResult(GuildBossBattle vo)
	{
		bool win = vo.battle != null && vo.battle.winner == "self";
		resultRoot.SetActive(true);
		PrideRo.Utils.SetLabel(resultLabel, DataStr.getString("guild.boss.result_" + (win ? 1 : 2)));
		continueButton.SetActive(!win && vo.continueFlag == 1);
		PrideRo.Utils.SetLabel(continueCostLabel, vo.continueCost);
	}
}
