/// <summary>
/// Load response that bundles the boss list, beginner offer, login rewards and flags;
/// isShowTreasury starts true.
/// </summary>
public class LoadInfoVO : BaseVO
{
	public BossItemVO[]				bossList;
	public BeginnerOfferVO			beginOffer;
	public RewardInterVO			loginRewards;
	public int						available_minigame;
	public int						inviteCodeState;
	public int						userOffer; // 1开启0关闭
	public bool						isShowTreasury = true; // 理财基金是否开通
}
