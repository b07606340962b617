using UnityEngine;
using ValnoVia.Core;

/// <summary>
/// The profile of another guild: crest, name, leader, rank, level, might, members, join rule and
/// description. Shown by the guild leaderboard and, as module_guild_detail, from castle rankings;
/// close hides it (through the mediator when it has one).
/// </summary>
public class GuildDetailInfo : MonoBehaviour
{
	public IActionHandler actionHandler;
	public GuildCrest crest;
	public UILabel nameLabel;
	public UILabel leaderLabel;
	public UILabel rankLabel;
	public UILabel levelLabel;
	public UILabel mightLabel;
	public UILabel membersLabel;
	public UILabel ruleLabel;
	public UILabel descLabel;
	public GameObject closeButton;

	void Start()
	{
		UIEventListener.Get(closeButton).onClick = OnCloseClicked;
	}

	public void SetContent(GuildItem vo)
	{
		gameObject.SetActive(true);
		crest.SetContent(vo.crestBaseColor, vo.crestPrimaryColor, vo.crestEmblem, vo.crestStyleId);
		PrideRo.Utils.SetLabel(nameLabel, vo.name);
		PrideRo.Utils.SetLabel(leaderLabel, vo.leader);
		PrideRo.Utils.SetLabel(rankLabel, vo.rank);
		PrideRo.Utils.SetLabel(levelLabel, "LV" + vo.level);
		PrideRo.Utils.SetLabel(mightLabel, vo.mights);
		PrideRo.Utils.SetLabel(membersLabel, vo.members + "/" + vo.maxMember);
		string rule = "guild.rule.invite";
		if (vo.joinType == GuildJoinType.ANYONE)
		{
			rule = "guild.rule.anyone";
		}
		else if (vo.joinType == GuildJoinType.CONFIRM)
		{
			rule = "guild.rule.approval";
		}
		PrideRo.Utils.SetLabel(ruleLabel, DataStr.getString(rule));
		PrideRo.Utils.SetLabel(descLabel, vo.desc);
	}

	void OnCloseClicked(GameObject go)
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction("close", null, this);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
