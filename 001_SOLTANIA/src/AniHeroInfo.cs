/*
 * The HP, ATK and level numbers shown over a card preview (the evolve and foil result, the enhance
 * leader slot). A missing value shows "-"; plus flags show a gain as "+5"; SetColor tints all three.
 */
using UnityEngine;

public class AniHeroInfo : MonoBehaviour
{
	public JumpingNumber hp;
	public JumpingNumber atk;
	public JumpingNumber level;

	/// <summary>
	/// Shows the card's own values, counting up to them when jump is set; null clears them.
	/// </summary>
	public void Preview(DeckItemVO vo, bool jump)
	{
		Show(hp, vo == null ? (int?)null : vo.HP, false, jump);
		Show(atk, vo == null ? (int?)null : vo.ATK, false, jump);
		Show(level, vo == null ? (int?)null : vo.level, false, jump);
	}

	/// <summary>
	/// HP and ATK only; the level shows "-".
	/// </summary>
	public void Preview(int? hpValue, int? atkValue, bool plusHP, bool plusATK = false)
	{
		Preview(hpValue, atkValue, null, plusHP, plusATK, false);
	}

	public void Preview(int? hpValue, int? atkValue, int? levelValue, bool plusHP = false, bool plusATK = false, bool plusLevel = false)
	{
		Show(hp, hpValue, plusHP, true);
		Show(atk, atkValue, plusATK, true);
		Show(level, levelValue, plusLevel, true);
	}

	public void SetColor(Color color)
	{
		hp.SetColor(color);
		atk.SetColor(color);
		level.SetColor(color);
	}

	private void Show(JumpingNumber num, int? value, bool plus, bool jump)
	{
		if (value == null)
		{
			num.SetInstantly("-");
			return;
		}
		num.HasPlusSymbol = plus;
		if (jump)
		{
			num.number = value.Value;
		}
		else
		{
			num.SetInstantly((plus && value.Value > 0 ? "+" : "") + value.Value);
		}
	}
}
