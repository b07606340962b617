/*
 * Carries a count of unclaimed achievements alongside BaseVO's success flag.
 */
using UnityEngine;

public class AchievementUnClaimItemVO : BaseVO
{
    public int achievementNotClaimed;
    
    public AchievementUnClaimItemVO()
    {

    }
}
