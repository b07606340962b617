/// <summary>
/// Tells whether claiming the achievement with this ID succeeded.
/// </summary>
public class AchievementClaimVO : BaseVO {
    public bool bClaimSuccessfully;
    public int ID;
    public AchievementClaimVO()
    {
        
    }

}
