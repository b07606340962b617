/*
 * The action-point / battle-point gauge (on the main screen and on the home panel): current and
 * maximum AP and BP of the player, as text and as bars.
 */
using UnityEngine;

public class ABP2 : MonoBehaviour
{
	public UILabel apLabel;
	public UILabel bpLabel;
	public UISlider apBar;
	public UISlider bpBar;

	public void SetContent()
	{
		PlayerInfo info = PlayerInfoProxy.Instance().data;
		if (info == null)
			return;
		apLabel.text = info.curAP + "/" + info.maxAP;
		bpLabel.text = info.curBP + "/" + info.maxBP;
		apBar.sliderValue = info.maxAP > 0 ? (float)info.curAP / info.maxAP : 0f;
		bpBar.sliderValue = info.maxBP > 0 ? (float)info.curBP / info.maxBP : 0f;
	}

	/// <summary>
	/// Shows the player's values again, e.g. when the home panel comes back.
	/// </summary>
	public void reset()
	{
		SetContent();
	}
}
