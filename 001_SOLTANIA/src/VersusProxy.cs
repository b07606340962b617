/*
 * Asks the server who stands on the other side of a fight (VSService.getVSInfo) and opens the
 * versus screen with the answer: a boss or quest battle, an arena player or a guild member.
 * rival keeps the arena rival picked last, whose cost the versus screen checks before the fight.
 */
using System.Collections.Generic;
using PureMVC.Patterns;

public class VersusProxy : Proxy
{
	public new const string NAME = "VersusProxy";

	public ArenaRivalItemVO rival;

	public VersusProxy() : base(NAME)
	{
	}

	public void EnterVersusBoss(string battleId, QuestType questType, string source)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("battleId", battleId);
		dic.Add("questType", ((int)questType).ToString());
		dic.Add("source", source);
		GetVSInfo(dic, questType);
	}

	public void EnterVersusPlayer(string uid, string bigArenaId, string smallArenaId)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("rival", uid);
		dic.Add("bigArena", bigArenaId);
		dic.Add("childArena", smallArenaId);
		GetVSInfo(dic, QuestType.none);
	}

	public void EnterVersusGuildMember(string uid)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("to", uid);
		GetVSInfo(dic, QuestType.none);
	}

	private void GetVSInfo(Dictionary<string, string> dic, QuestType questType)
	{
		dic.Add("action", "VSService.getVSInfo");
		DServerConnection.instance.Post<VersusVO>("api/vs/getvsinfo.php", dic, delegate(VersusVO vo)
		{
			vo.questType = questType;
			SendNotification("module_versus_anim", vo);
		});
	}
}
