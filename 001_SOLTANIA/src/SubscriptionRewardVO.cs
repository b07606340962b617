/// <summary>
/// Holds a subscription's item id, days left, purchase flag and per-day rewards with their status.
/// </summary>
public class SubscriptionRewardVO:BaseVO
{
    public int itemId;
    public int daysLeft;
    public bool showBuy;
    public SubscriptionRewardItemVO[] rewards;

}

public class SubscriptionRewardItemVO
{
    public int day;
    public bool isToday;
    public SubscripitonRewardItemStatus status;
    public QuestRewardNewVO reward;
}
