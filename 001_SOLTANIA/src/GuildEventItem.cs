using UnityEngine;

/// <summary>
/// One line of the guild main page's event list: what happened (text "guild.event.TYPE" filled with
/// the actors' names) and when.
/// </summary>
public class GuildEventItem : MonoBehaviour
{
	public UILabel eventLabel;
	public UILabel timeLabel;

	public void SetContent(GuildEvent vo)
	{
		object[] actors = vo.actor != null ? vo.actor : new object[0];
		PrideRo.Utils.SetLabel(eventLabel, DataStr.getString("guild.event." + vo.type, actors));
		PrideRo.Utils.SetLabel(timeLabel, PrideRo.Utils.FromUnixTime(vo.create).ToLocalTime().ToString("MM-dd HH:mm"));
	}
}
