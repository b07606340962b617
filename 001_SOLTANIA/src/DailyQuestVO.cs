/*
 * Builds the daily quest view from the server's task and reward arrays. Init numbers and
 * initializes each task, sums the finished scores, then creates one reward record per milestone
 * configured for the player's level, marking reached ones FINISH or CLAIM. NextRewardNeedScore
 * recomputes the total and updates nextReward and progress.
 */
using System.Collections.Generic;

public class GcInfo
{
}

public class DailyQuestVO : BaseVO
{
    /// <summary>
    /// Stays -1 until NextRewardNeedScore finds an unreached milestone, then holds its index. When
    /// every milestone is reached it keeps its previous value.
    /// </summary>
    public int nextReward = -1;
    public DailyQuestTaskVO[] dailyQuest;
    public int[] dailyQuestRewards;

    public RewardBaseVO[][] Rewards;
    public bool hadGetMonthlyCardSpark;
    public int monthltyCardRemainTime;
    public DailyQuestRewardVO[] currentRewards;
    public float progress;
    // 创建 dailyQuestRewards 数据
    public void Init()
    {
        var proxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
        var playerInfo = PlayerInfoProxy.GetPlayerInfo();

        List<GDS_DailyQuestReward> rewardsConfig = new List<GDS_DailyQuestReward>();
        GDSProxy.Instance.gds_GetAllDailyRewards(playerInfo.level, ref rewardsConfig);

        for (int i = 0, len = dailyQuest.Length; i < len; i++)
        {
            var quest = dailyQuest[i];
            // Ids come from array order, so position 0 gets id 1, replacing any received id before
            // the task loads its config.
            quest.id = i + 1;
            quest.Init();
        }

        var totalScore = GetTotalScore();
        var rewardList = new List<DailyQuestRewardVO>();

        for (int i = 0; i < rewardsConfig.Count; i++)
        {
            var reward = rewardsConfig[i];
            var rewardVo = new DailyQuestRewardVO();
            rewardVo.id = reward.ID;
            rewardVo.score = reward.Milestone;
            rewardVo.index = i;
            // Milestones above the total keep state 0 (PROGRESS). Example: total 40 with
            // milestones 30 and 60 makes index 0 FINISH or CLAIM and leaves index 1 in progress.
            if (totalScore >= rewardVo.score)
            {
                // 判断是否已领取
                rewardVo.state = dailyQuestRewards[i] > 0 ? DailyQuestRewardVO.CLAIM : DailyQuestRewardVO.FINISH;
            }

            // Rewards and dailyQuestRewards are read by config index, so each needs at least as
            // many entries as the config list.
            rewardVo.Rewards = Rewards[i];
            rewardVo.Init();
            rewardList.Add(rewardVo);
        }

        currentRewards = rewardList.ToArray();
    }

    // 获取活跃度总值
    public int GetTotalScore()
    {
        int totalScore = 0;
        for (int i = 0, length = this.dailyQuest.Length; i < length; i++)
        {
            var quest = dailyQuest[i];
            if (quest.isFinish)
            {
                totalScore += quest.score;
            }
        }
        return totalScore;
    }

    // 距离下一个领取奖励所需活跃度
    public int NextRewardNeedScore()
    {
        int totalScore = GetTotalScore();
        var proxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
        List<GDS_DailyQuestReward> gDS_DailyQuestRewards = new List<GDS_DailyQuestReward>();
        GDSProxy.Instance.gds_GetAllDailyRewards(proxy.data.level, ref gDS_DailyQuestRewards);
        var half = 0;
        // The last config entry is the top milestone, so the list must not be empty.
        var half_max = gDS_DailyQuestRewards[gDS_DailyQuestRewards.Count - 1].Milestone;
        bool isfull = true;
        for (int i = 0; i < gDS_DailyQuestRewards.Count; i++)
        {
            var need = gDS_DailyQuestRewards[i];
            // Example: total 45 with milestones 30, 60 and 90 stops at index 1, sets nextReward to
            // 1 and returns 15. With the top milestone at 90, progress becomes 0.5.
            if (need.Milestone > totalScore)
            {
                half = need.Milestone - totalScore;
                nextReward = i;
                isfull = false;
                break;
            }
        }
        if (half_max > 0)
        {
            progress = (float)totalScore / (float)half_max;
        }
       
        // -1 means every milestone has been reached.
        if (isfull)
        {
            return -1;
        }
        return half;
    }
}
