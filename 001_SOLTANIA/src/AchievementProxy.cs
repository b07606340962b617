/*
 * Fetches the player's achievement list from the server, claims achievement rewards and reports
 * how many achievements are unclaimed, passing results on as PureMVC notifications.
 * GetAchievements posts a request, and its handler caches the response in achievementVO only when
 * it succeeds. GetRecommendAchieve reads that cache, so it returns null until a fetch has
 * succeeded. ClaimAchievements passes the response straight to the caller's callback and never
 * updates the cache.
 */
using System.Collections.Generic;
using PureMVC.Patterns;


public class AchievementProxy : Proxy
{
    public new const string NAME = "achievement_proxy";

    /// <summary>
    /// Set only by a successful GetAchievements response and read by GetRecommendAchieve.
    /// </summary>
    public AchievementVO achievementVO;

    public AchievementProxy()
        : base(NAME)
    {
 
    }

    public void GetAchievements()
    {
        Dictionary<string, string> _variables = new Dictionary<string, string>();
        _variables.Add("action", "AchieveService.getAchieve");
        DServerConnection.instance.Post<AchievementVO>("api/achievement/getAchieve.php", _variables, GetAchievementsComplteHandler, null);
    }

    private void GetAchievementsComplteHandler(AchievementVO achievements)
    {
        if (achievements.success)
        {
            achievementVO = achievements;
            SendNotification("module_achievement", achievements);
        }
    }

    public void ClaimAchievements(int id, CompleteCallBack<AchievementVO> claimCallback)
    {
        Dictionary<string, string> _variables = new Dictionary<string, string>();
        _variables.Add("action", "AchieveService.getAchieveReward");
        _variables.Add("id", id.ToString());
        DServerConnection.instance.Post<AchievementVO>("api/achievement/getAchieveReward.php", _variables, claimCallback, null);
    }

    public void GetUnClaimeAchievement()
    {
        Dictionary<string, string> _variables = new Dictionary<string, string>();
        _variables.Add("action", "AchieveService.getAchievementStatus");
        DServerConnection.instance.Post<AchievementUnClaimItemVO>("api/achievement/getAchievementStatus.php", _variables, UnclaimCallback, null);
    }

    public AchievementItemVO GetRecommendAchieve()
    {
        if (achievementVO != null)
        {
            // Returns the first item whose ID matches the player's recommendId.
            foreach (var item in achievementVO.items)
            {
                if (item.ID == PlayerInfoProxy.GetPlayerInfo().recommendId)
                {
                    return item;
                }
            }

            // When no item matches, the first item is returned instead, so items must hold at
            // least one entry.
            return achievementVO.items[0]; 
        }
        else
        {
            return null; 
        }
    }

    private void UnclaimCallback(AchievementUnClaimItemVO vo)
    {
        if (vo.success)
        {
            SendNotification("notification_achi_unclaim_num", vo.achievementNotClaimed);
        }
    }
}
