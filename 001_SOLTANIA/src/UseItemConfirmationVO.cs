/// <summary>
/// Carries the settings for a use-item confirmation: item id constants, a description, a cost, a
/// usability flag, a callback and a type. The second constructor runs the first and then sets
/// buttonText. callBack defaults to null and the type to NormalType. Fields neither constructor
/// sets keep their defaults: questType is invalid, and the bool flags are false.
/// </summary>
public class UseItemConfirmationVO
{
    public enum UseItemType
    {
        NormalType,
        PlayInfoType
    }

    public const int apItemID = 2;
    public const int bpItemID = 1;
    public const int arenaTicketID = 3;
    public const int gachaTicketID = 4;
    public const int nameItemID = 5;
    public const int streak_1day_ItemId = 9;
    public const int miniGameToken = 12;
    public const int crestItemID = 14;
    public const int pointResetItemID = 17;

    public string description;
    public ConfirmCallback confirmCallBack;
    public int costCount;
    public bool bItemCanUse;
    public string buttonText;
    public bool bForceConfirm;
    public bool ignoreHave;
    public UseItemType itemType;
    public bool bIsInBattle;
    public int itemID = -1;
    public QuestType questType = QuestType.invalid;

    public UseItemConfirmationVO(string description, int itemID, int costCount, bool bItemCanUse,
        ConfirmCallback callBack = null, UseItemType tp = UseItemType.NormalType)
    {
        this.description = description;
        this.confirmCallBack = callBack;
        this.itemID = itemID;
        this.costCount = costCount;
        this.bItemCanUse = bItemCanUse;
        this.itemType = tp;
    }

    public UseItemConfirmationVO(string description, int itemID, int costCount, bool bItemCanUse, string btnText,
        ConfirmCallback callBack = null, UseItemType tp = UseItemType.NormalType)
        : this(description, itemID, costCount, bItemCanUse, callBack, tp)
    {
        this.buttonText = btnText;
    }
}
