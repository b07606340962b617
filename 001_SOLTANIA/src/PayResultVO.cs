/*
 * Holds a payment result: coupon rewards, a string map, gems and cards.
 */
using System.Collections.Generic;

public class PayResultVO:BaseVO
{
	public QuestRewardNewVO[] couponReward;
    public Dictionary<string, string> result;
    public int gems;
    public DeckItemVO[] card;

}
