/// <summary>
/// Describes a promotional offer. Its display strings default to empty rather than null, and its
/// reward combines currency amounts, cards and item id/count pairs.
/// </summary>
public class OfferToolVO:BaseVO
{
    public string ONCLICK = string.Empty;
    public string bgName = string.Empty;
    public string title = string.Empty;
    public string desc = string.Empty;
    public long endTime;
    public OfferToolReward reward;
    public int[] package;
}

public class OfferToolReward
{
    public int gems;
    public int gold;
    public int AP;
    public int BP;
    public int friendPoint;
    public int EXP;
    public DeckItemVO[] card;
    public OfferToolItem[] item;
}

public class OfferToolItem
{
    public int itemId;
    public int count;
}
