/*
 * Holds the login-reward data, and in mergeSelfData it links each received reward to the matching
 * entry in the gds reward lists. A gold reward sets fix_gold to its count. Any other reward is
 * matched against every gds entry, and each match is marked getted and stored in fix_reward.
 * getDateStr joins the second and third dash-separated parts of a string with a dot.
 */
using UnityEngine;
using System;

/// <summary>
/// 登陆奖励vo
/// </summary>
public class LoginStatusVO : BaseVO
{
    /// <summary>
    /// 新奖励列表
    /// </summary>
    public LoginRewardVO[] rewards;

    /// <summary>
    /// 邮件中使用的gold奖励固定
    /// </summary>
    public int fix_gold;
    /// <summary>
    /// 固定使用的奖励
    /// </summary>
    public LoginRewardVO fix_reward;
    
    public class _status
    {
        /// <summary>
        /// 玩家登陆天数
        /// </summary>
        public int times;
        /// <summary>
        /// 上次登陆的时间戳
        /// </summary>
        public long llt;
        
    }

    public class _gds
    {
        /// <summary>
        /// 开始时间
        /// </summary>
        public string start;
        /// <summary>
        /// 结束时间
        /// </summary>
        public string end;
        /// <summary>
        /// 奖励列表
        /// </summary>
        public LoginRewardVO[] rewards;
        /// <summary>
        /// 达成目标额外奖励
        /// </summary>
        public DeckItemVO targetCard;
        /// <summary>
        /// 达成目标的登陆天数
        /// </summary>
        public int needTimes;
    }

    public _status status;
    public _gds[] gds;

    /// <summary>
    /// Every reward and every gds reward is run through fixData before isGold or isEqual is
    /// checked. gds is indexed without a null check, so it must be set whenever a non-gold reward
    /// is present. When several items match, fix_reward ends on the last one, and fix_gold ends on
    /// the last gold reward.
    /// </summary>
    public override void mergeSelfData()
    {
        if (rewards != null)
        {
            for (var i = 0; i < rewards.Length; i++)
            {
                var reward = rewards[i];
                reward.fixData();
                if (reward.isGold)
                {
                    fix_gold = reward.count;
                }
                else
                {
                    for (var j = 0; j < gds.Length; j++ )
                    {
                        var item = gds[j];
                        if (item == null || item.rewards == null)
                            continue;

                        for (var k = 0; k < item.rewards.Length; k++ )
                        {
                            var curItem = item.rewards[k];
                            curItem.fixData();
                            if (curItem.isEqual(reward))
                            {
                                curItem.getted = true;
                                fix_reward = curItem;
                            }
                        }
                    }
                }
            }
        }
    }

    public string getDateStr(string str)
    {
        // The input needs at least three dash-separated parts, or times[2] throws; for example
        // "a-b-c" gives "b.c".
        string[] times = str.Split('-');
        return times[1]+"."+times[2];
    }
}
