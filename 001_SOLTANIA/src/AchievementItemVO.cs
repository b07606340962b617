/*
 * Holds one achievement's progress, claim state and reward list. Its title, description and tips
 * are looked up from text keyed by a zero-padded ID. The key prefix is built lazily on the first
 * text request, and each text is cached once a lookup returns something non-empty. The reward
 * helpers either split rewards into card rewards and other rewards, or join them into one display
 * string. Both skip any reward whose lookup throws.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class AchievementItemVO
{
    public int ID;
    public int DependencyAchievementID;
    public int CurrentStep;
    public int TotalStep;
    public RewardBaseVO[] Rewards;

    public bool bClaimed;
    public string imageName;

    private bool isRecommend;
    /// <summary>
    /// An empty string marks a key that is not built yet; the text getters call Init when they see
    /// it.
    /// </summary>
    private string GlobalKey = string.Empty;
    private string Title = string.Empty;
    private string Description = string.Empty;
    private string Tips = string.Empty;

    public AchievementItemVO()
    {

    }

    /// <summary>
    /// Builds "Achievement." + ID padded with leading zeros to four digits + ".". ID 42 has two
    /// digits, so two zeros are added, giving "Achievement.0042.". ID 0 counts zero digits and gets
    /// four zeros before "0". An ID above 9999 is logged as an error but still appended in full,
    /// with no padding.
    /// </summary>
    private void Init()
    {
        GlobalKey = "Achievement.";
        int zeroCount = 4;
        if (ID > 9999)
        {
            UnityEngine.Debug.LogError("The achievement ID is too large, it should be smaller than 10000!");
        }

        int temp = 0;
        // Counts decimal digits by dividing by ten until the value reaches zero; non-positive IDs
        // count as zero digits.
        for (int i = ID; i > 0; i /= 10)
        {
            ++temp;
        }
        temp = zeroCount - temp;
        for (; temp > 0; --temp)
        {
            GlobalKey += "0";
        }
        GlobalKey += ID;
        GlobalKey += ".";
    }

    public string GetDescription()
    {
        if (GlobalKey == string.Empty)
        {
            Init();
        }

        // A null or empty result is not cached, so the lookup runs again on the next call.
        if (string.IsNullOrEmpty(Description))
        {
            Description = DataStr.getString(GlobalKey + "exp");
        }
        return Description;
    }

    public string GetTitle()
    {
        if (GlobalKey == string.Empty)
        {
            Init();
        }

        // Same lazy key and caching as GetDescription, using the "name" suffix.
        if (string.IsNullOrEmpty(Title))
        {
            Title = DataStr.getString(GlobalKey + "name");
        }
        return Title;
    }

    public string GetTips()
    {
        if (GlobalKey == string.Empty)
        {
            Init();
        }

        if (string.IsNullOrEmpty(Tips))
        {
            Tips = DataStr.getString(GlobalKey + "tips");
        }
        return Tips;
    }

    public string GetIconPath()
    {
        return string.Empty;
    }
    public int GetCurrentStep()
    {
        return CurrentStep;
    }


    public int GetTotalStep()
    {
        return TotalStep;
    }


    public bool IsClaimed()
    {
        return bClaimed;
    }

    public bool IsCompleted()
    {
        // A claimed achievement counts as completed even when CurrentStep is below TotalStep.
        return bClaimed || CurrentStep >= TotalStep ? true : false;
    }

    public bool IsRecommend()
    {
        return isRecommend;
    }

    /// <summary>
    /// Appends to the caller's lists and creates either one when it is null, so repeated calls
    /// accumulate. A reward whose GetCard returns a card goes to cards, with the reward's count
    /// written onto that card. Other rewards go to otherRewards. A null entry throws on GetCard, is
    /// logged with the achievement ID and skipped.
    /// </summary>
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
            foreach (RewardBaseVO reward in Rewards)
            {
                try
                {
                    GDS_CardVO card = reward.GetCard();
                    if (card != null)
                    {
                        card.count = reward.count;
                        cards.Add(card);
                    }
                    else
                    {
                        otherRewards.Add(reward);
                    }
                }
                catch (Exception)
                {
                    UnityEngine.Debug.LogError("Get rewards err: " + (reward == null) + " ID " + ID);
                }
            }
        }
    }

    /// <summary>
    /// Joins rewards as name*count separated by commas, using the card name for card rewards and
    /// fix_name for the rest; two rewards give "A*2,B*5".
    /// </summary>
    public string GetRewardsStr()
    {
        string result = string.Empty;
        if (Rewards != null && Rewards.Length > 0)
        {
            foreach (RewardBaseVO reward in Rewards)
            {
                try
                {
                    GDS_CardVO card = reward.GetCard();
                    if (card != null)
                    {
                        card.count = reward.count;
                        result += card.Name + "*" + reward.count + ",";

                    }
                    else
                    {
                        result += reward.fix_name + "*" + reward.count + ",";
                    }
                }
                catch (Exception)
                {
                    UnityEngine.Debug.LogError("Get rewards err: " + (reward == null) + " ID " + ID);
                }
            }
        }
        if (result.Length == 0)
        {
            return result;
        }
        // Cuts the trailing comma; with no rewards the empty string was already returned above.
        return result.Substring(0, result.Length - 1);
    }

    public void Claim()
    {
        if (CurrentStep != TotalStep)
        {
            // should never happened
            return;
        }
    }
}
