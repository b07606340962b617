/// <summary>
/// Reward value object that adds nothing to RewardBaseVO; fixData only runs the base fix.
/// </summary>
public class RewardItemVO : RewardBaseVO
{
	public RewardItemVO()
	{
	}
	
	public override void fixData()
	{
		base.fixData();
	}
}
