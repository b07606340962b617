/*
 * A login reward; getted marks the one of the listed rewards that today's login gave.
 */
public class LoginRewardVO : RewardBaseVO
{
	public const int VITEM_GOLD = 4;

	public bool getted;

	public bool isGold
	{
		get { return type == TYPE_VITEM && subtype == VITEM_GOLD; }
	}

	public void setValue(int type, int subtype, int count)
	{
		this.type = type;
		this.subtype = subtype;
		this.count = count;
	}

	public bool isEqual(LoginRewardVO other)
	{
		return other != null && type == other.type && subtype == other.subtype && count == other.count;
	}
}
