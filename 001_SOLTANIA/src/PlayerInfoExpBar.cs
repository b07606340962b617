/*
 * The player info screen's level and experience bar: progress within the current level, as the
 * questing screen shows it.
 */
using UnityEngine;

public class PlayerInfoExpBar : MonoBehaviour
{
	public UILabel level;
	public UILabel expNum;
	public UISlider expBar;

	public void SetContent(PlayerInfo info)
	{
		level.text = info.level.ToString();
		expNum.text = PlayerInfoProxy.Instance().GetExpStringDesc(info);
		expBar.sliderValue = PlayerInfoProxy.Instance().GetExpBarScale(info);
	}
}
