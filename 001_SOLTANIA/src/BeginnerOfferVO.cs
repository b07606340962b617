/*
 * Starter purchase offer reply, extending PVPBaseVO with an end time, a reward bundle of
 * currencies, cards and items, and string settings.
 */

public class BeginnerOfferVO : PVPBaseVO
{
	public long endTime;
	public BeginnerReward reward_new;
	public int countryFlag;
	public string gemsFactor;
	/// <summary>
	/// Holds "1" unless the reply sets it.
	/// </summary>
	public string otaFlag = "1";
}

public class BeginnerReward
{
	public int gems;
	public int gold;
	public int friendPoint;
	public int EXP;
	public DeckItemVO[] card;
	public offerItem[] item;
}
