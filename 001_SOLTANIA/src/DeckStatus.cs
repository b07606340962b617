/*
 * Shows how many cards the player holds out of the deck capacity, as "cur/max".
 */
using UnityEngine;

public class DeckStatus : MonoBehaviour
{
	public UILabel numLabel;

	/// <summary>
	/// Shows the player's current card count and capacity.
	/// </summary>
	public void UpdateCardNum()
	{
		PlayerInfo info = PlayerInfoProxy.GetPlayerInfo();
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
