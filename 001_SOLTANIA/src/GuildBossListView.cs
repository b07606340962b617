/*
 * Fills the guild boss screen: hands the boss array and handler to the pooled list, sets the title
 * and guild name, and shows either the boss cooldown or the dungeon description.
 */
using UnityEngine;
using ValnoVia.Core;

public class GuildBossListView : MonoBehaviour
{
	public UILabel titleName;
	public CommonList bossList;
	public UILabel guildName;
	public UILabel dungonDesc;
	public UILabel countDownTitle;
	public CountDown guildBossCountDown;

	IActionHandler actionHandler;

	public void SetContent(GuildBossList vo, IActionHandler handler)
	{
		bossList.SetContent(vo.bosses, handler);
		titleName.text = DataStr.getString("quest.map.name." + vo.id);
		guildName.text = vo.guildName;
		actionHandler = handler;
		// The countdown replaces the description only when bosses exist and the cooldown is above
		// 0; a cooldown of 0 shows the description.
		if(vo.bosses != null && vo.GetBossCoolDown() > 0)
		{
			countDownTitle.gameObject.SetActive(true);
			guildBossCountDown.gameObject.SetActive(true);
			guildBossCountDown.CountDownSecond = vo.GetBossCoolDown();
			dungonDesc.gameObject.SetActive(false);
		}else
		{
			guildBossCountDown.gameObject.SetActive(false);
			countDownTitle.gameObject.SetActive(false);
			dungonDesc.text = DataStr.getString("quest.map.desc." + vo.id);
			dungonDesc.gameObject.SetActive(true);
		}
	}

	public void RefreshBosslist()
	{
		if(actionHandler != null)
		{
			actionHandler.handleAction("RefreshBosslist", null, null);
		}
	}
}
