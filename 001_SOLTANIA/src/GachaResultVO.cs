/// <summary>
/// Gacha result: cost type and count, drop, items, two reward lists, the current gacha id and the
/// next tier.
/// </summary>
public class GachaResultVO : BaseVO
{
	public string costType;
	public int costCount;
	public DropVO drop;
	public ItemVO[] items;
	public QuestRewardNewVO[] rewardItems;
	public QuestRewardNewVO[] comprewardItems;
	public string curGachaId;
	public GachaItemVO nextTier;
}
