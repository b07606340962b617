/*
 * SetContent stores the CastleInfoVO, fills every label and shows one set of buttons or the other
 * depending on friendly. The buttons wired in Start send their actions through Send, and
 * CastleEnterStateMediator maps each action to a server call. Clicks made before the first
 * SetContent are dropped, because Send needs the stored info. The garrison button reads that
 * stored info when clicked, so its choice follows the last SetContent.
 */
using UnityEngine;
using ValnoVia.Core;

/// <summary>
/// Inside a castle: its siege state and the time to the next one, owner nation and guild, the
/// defences (wall, guards, final boss, garrison troops) and the claim votes. An own castle offers
/// to upgrade its defences and to station (or withdraw) the garrison; an enemy one to declare war,
/// attack a defence or the garrison, and fight the boss. Claim shows while the castle can be
/// claimed.
/// </summary>
public class CastleEnterStateView : MonoBehaviour
{
	public const string AC_DECLARE_WAR = "action_declare_war";
	public const string AC_CLAIM = "action_claim";
	public const string AC_GARRISON = "action_garrison";
	public const string AC_UPGRADE = "action_upgrade";
	public const string AC_ATTACK = "action_attack";
	public const string AC_ATTACK_GARRISON = "action_attack_garrison";
	public const string AC_BOSS = "action_boss";
	public const string AC_BACK = "action_back";

	public IActionHandler actionHandler;
	public UILabel nameLabel;
	public UILabel stateLabel;
	public CountDown stateTime;
	public CountDown eventTime;
	public UILabel ownerLabel;
	public UILabel guildLabel;
	public UILabel wallLabel;
	public UILabel guardsLabel;
	public UILabel bossLabel;
	public UILabel garrisonLabel;
	public UILabel claimLabel;
	public GameObject declareWarButton;
	public GameObject claimButton;
	public GameObject garrisonButton;
	public GameObject upgradeWallButton;
	public GameObject upgradeGuardsButton;
	public GameObject attackWallButton;
	public GameObject attackGuardsButton;
	public GameObject attackGarrisonButton;
	public GameObject bossButton;
	public GameObject backButton;

	/// <summary>
	/// Stays null until SetContent runs. Until then Send ignores every click, and the garrison
	/// delegate is never reached.
	/// </summary>
	private CastleInfoVO vo;

	void Start()
	{
		UIEventListener.Get(declareWarButton).onClick = delegate { Send(AC_DECLARE_WAR, null); };
		UIEventListener.Get(claimButton).onClick = delegate { Send(AC_CLAIM, null); };
		// Sends "0" when the garrison is already stationed in this castle and "1" otherwise. The
		// mediator passes that value to upgradeGarrison.
		UIEventListener.Get(garrisonButton).onClick = delegate { Send(AC_GARRISON, vo.garrisonCastleId == vo.castleId ? "0" : "1"); };
		UIEventListener.Get(upgradeWallButton).onClick = delegate { Send(AC_UPGRADE, CastleMarcher.DefenseItemTypeEnum.WALL); };
		UIEventListener.Get(upgradeGuardsButton).onClick = delegate { Send(AC_UPGRADE, CastleMarcher.DefenseItemTypeEnum.GUARDS); };
		UIEventListener.Get(attackWallButton).onClick = delegate { Send(AC_ATTACK, CastleMarcher.DefenseItemTypeEnum.WALL); };
		UIEventListener.Get(attackGuardsButton).onClick = delegate { Send(AC_ATTACK, CastleMarcher.DefenseItemTypeEnum.GUARDS); };
		UIEventListener.Get(attackGarrisonButton).onClick = delegate { Send(AC_ATTACK_GARRISON, null); };
		UIEventListener.Get(bossButton).onClick = delegate { Send(AC_BOSS, null); };
		UIEventListener.Get(backButton).onClick = delegate { Send(AC_BACK, null); };
	}

	private void Send(string action, object data)
	{
		if (vo != null)
		{
			actionHandler.handleAction(action, data, this);
		}
	}

	public void SetContent(CastleInfoVO info)
	{
		vo = info;
		PrideRo.Utils.SetLabel(nameLabel, CastleMarcher.GetCastleName(vo.castleId.ToString()));
		PrideRo.Utils.SetLabel(stateLabel, CastleMarcher.GetCastleStateDescription(vo.status));
		// Both countdowns restart from the seconds in each new info.
		stateTime.CountDownSecond = vo.nextStatusLeftSecs;
		eventTime.CountDownSecond = vo.eventLeftSecs;
		PrideRo.Utils.SetLabel(ownerLabel, CastleMarcher.GetFactionName(vo.ownClan));
		PrideRo.Utils.SetLabel(guildLabel, vo.guildData != null ? vo.guildData.guildName : string.Empty);

		CastleDefenseVO defense = vo.defenseVo;
		PrideRo.Utils.SetLabel(wallLabel, DefenseText(defense, CastleMarcher.DefenseItemTypeEnum.WALL));
		PrideRo.Utils.SetLabel(guardsLabel, DefenseText(defense, CastleMarcher.DefenseItemTypeEnum.GUARDS));
		// With no defence data, the boss label is empty and the garrison label shows 0.
		PrideRo.Utils.SetLabel(bossLabel, defense != null ? defense.bossCurHp + "/" + defense.bossMaxHp : string.Empty);
		PrideRo.Utils.SetLabel(garrisonLabel, defense != null ? defense.garrisonTroopNum : 0);

		string votes = string.Empty;
		if (vo.claimItems != null)
		{
			foreach (CastleClaimItemVO item in vo.claimItems)
			{
				// Each claim item becomes one line, guild name, two spaces, votes. Two items give
				// two lines, and the trailing newline is kept.
				votes += item.guildName + "  " + item.vote + "\n";
			}
		}
		PrideRo.Utils.SetLabel(claimLabel, votes);

		// The enemy-only buttons show when friendly is false and the own-castle buttons when it is
		// true, so the two sets never show together.
		declareWarButton.SetActive(!vo.friendly);
		attackWallButton.SetActive(!vo.friendly);
		attackGuardsButton.SetActive(!vo.friendly);
		attackGarrisonButton.SetActive(!vo.friendly);
		bossButton.SetActive(!vo.friendly);
		upgradeWallButton.SetActive(vo.friendly);
		upgradeGuardsButton.SetActive(vo.friendly);
		garrisonButton.SetActive(vo.friendly);
		// Claim needs the castle to be claimable and not yet claimed.
		claimButton.SetActive(vo.canClaim && !vo.isClaimed);
	}

	private static string DefenseText(CastleDefenseVO defense, CastleMarcher.DefenseItemTypeEnum type)
	{
		// The enum's number indexes itemVO directly, so the array order must follow the enum.
		int index = (int)type;
		// Missing data, an index past the array or an empty slot gives an empty label rather than
		// an exception.
		if (defense == null || defense.itemVO == null || index >= defense.itemVO.Length || defense.itemVO[index] == null)
		{
			return string.Empty;
		}
		CastleDefenseItemVO item = defense.itemVO[index];
		// For example, level 3, HP 500 and progress 20 of 100 give "LV3  500  (20/100)".
		return "LV" + item.curLevel + "  " + item.curHP + "  (" + item.curProgressValue + "/" + item.maxProgressValue + ")";
	}
}
