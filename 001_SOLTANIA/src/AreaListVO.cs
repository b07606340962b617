/// <summary>
/// Adds x/y coordinates, a map, rewards, a completion flag, a boss array and extra details to
/// CityDetailsBaseVO.
/// </summary>
public class AreaListVO : CityDetailsBaseVO
{
	public int x;

	public int y;

	public QuestMapVO map;

	public QuestRewardVO collectFullRewards;

	public QuestCompletionFlag claimFullRewards;

	public BossItemVO[] bossList;

	public bool cityCompleting;

	public CityEvent_DynamicCityDetailsData extraCityDetails;
}
