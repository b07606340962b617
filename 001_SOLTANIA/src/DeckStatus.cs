/*
 * Shows how many cards the player holds out of the deck capacity, as "cur/max".
 */
using UnityEngine;

public class DeckStatus : MonoBehaviour
{
	public UILabel numLabel;

	/// <summary>
	/// Shows the player's current card count and capacity (as the top bar's gold, from the player info proxy's own data:
	/// a view woken while a restart builds the facade anew finds no proxy registered).
	/// </summary>
	public void UpdateCardNum()
	{
		PlayerInfo info = PlayerInfoProxy.Instance() == null ? null : PlayerInfoProxy.Instance().data;
		if (info != null)
		{
			SetValue(info.maxCard, info.curCard);
		}
	}

	public void SetValue(int maxCard, int curCard)
	{
		numLabel.text = curCard + "/" + maxCard;
	}
}
