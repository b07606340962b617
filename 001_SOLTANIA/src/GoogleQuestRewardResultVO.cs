/// <summary>
/// BaseVO response that reports a quest id string together with an integer status.
/// </summary>
public class GoogleQuestRewardResultVO : BaseVO
{
	public string questId;
	public int status;
}
