/// <summary>
/// Holds the achievement items received as one data object.
/// </summary>
public class AchievementVO : BaseVO {
    public AchievementItemVO[] items;
    public AchievementVO()
    {
        
    }

}
