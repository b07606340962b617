/// <summary>
/// Friend-invite reward data: codes, user counts, a share URL and collectable milestones with
/// per-item state and rewards. The result types carry either a collectId or a single int.
/// </summary>
public class FriendRewardsVO : BaseVO
{
	/// <summary>
	/// String fields start empty rather than null, and both flags start true.
	/// </summary>
	public string	myFriendCode			= string.Empty;
	public string	inviterFriendCode		= string.Empty;
	public int		inputState				= 0;
	public bool		bShowInvite				= true;
	public int		levelLimit				= 0;
	public int		totalUserCount			= 0;
	public int		availableUserCount		= 0;
	public bool		bResetDragPanel			= true;
	public string	shareUrl				= string.Empty;
	public FriendRewardsCollectItemVO[] collectItems;
	public QuestRewardNewVO[]			invitedRewards;
}

public class FriendRewardsCollectItemVO
{
	public int collectId;
	public int count;
	public int state;
	public QuestRewardNewVO[] reward;
}

public class FriendRewardsCollectResultVO : BaseVO
{
	public int collectId;
}

public class FriendRewardsConfirmResultVO : BaseVO
{
	public int i;
}
