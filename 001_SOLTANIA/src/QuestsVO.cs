/// <summary>
/// QuestRewardNewVO.SetCount stores the count and copies it into card, or else into extra. Add(num)
/// calls SetCount(count + num), so a count of 3 plus 2 sets 5 in both places.
/// </summary>
public class QuestRewardVO
{
    public RewardCardVO[] card;
    public RewardItemVO[] extra;
}

public class QuestRewardNewVO
{
    public int count;
    public DeckItemVO card;
    public RewardItemVO extra;

    public void SetCount(int num)
    {
        this.count = num;
        if (this.card != null)
            this.card.count = num;
        else if (this.extra != null)
            this.extra.count = num;
    }

    public void Add(int num)
    {
        SetCount(num + count);
    }
}
