/// <summary>
/// Holds a box draw result: the box's contents, fixed rewards, the drawn gacha item and the
/// resulting deck list.
/// </summary>
public class BoxGachaRewardVO : BaseVO
{
	public DeckItemVO[] box;
	public RewardItemVO[] fixedRewards;
	public GachaItemVO gachaItem;
	public System.Collections.Generic.List<DeckItemVO> finalDeck;
}
