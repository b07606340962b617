/*
 * Holds one daily-quest reward milestone: its id, state, score and reward list. Init fills score
 * from the config entry for id once, guarded by a flag. GetRewards splits the reward list into
 * card rewards and other rewards, creating either output list when it is null.
 */
using System.Collections.Generic;

public class DailyQuestRewardVO
{
    public const int PROGRESS = 0;	// 进行中 ？
    public const int FINISH = 1;	// 已完成 ？
    public const int CLAIM = 2;		// 已领取 ？

    public int id;					// 奖励的ID
    public int state;				// 奖励的状态
    public RewardBaseVO[] Rewards;	// 需要领取的奖励内容
    public int index;				// 索引
    public int score;				// 分值

    private bool init = false;      // 判断是否初始化过

    // 初始化数据模板
    public void Init()
    {
        if (init)
        {
            return;
        }
        init = true;

        // Overwrites any score set earlier, such as the Milestone DailyQuestVO.Init assigns, with
        // the config Milestone for this id.
        GDS_DailyQuestReward schemaReward = GDSProxy.Instance.gds_GetDailyQuestReward(id);
        score = schemaReward.Milestone;
    }

    public void GetRewards(ref List<GDS_CardVO> cards, ref List<RewardBaseVO> otherRewards)
    {
        if (cards == null)
        {
            cards = new List<GDS_CardVO>();
        }
        if (otherRewards == null)
        {
            otherRewards = new List<RewardBaseVO>();
        }

        if (Rewards != null && Rewards.Length > 0)
        {
            foreach (var item in Rewards)
            {
                // A reward that resolves to a card goes to the card list with the reward's count
                // copied onto that card object. Any other reward is passed through unchanged.
                GDS_CardVO card = item.GetCard();
                if (card != null)
                {
                    card.count = item.count;
                    cards.Add(card);
                }
                else
                {
                    otherRewards.Add(item);
                }
            }
        }
    }
}
