/// <summary>
/// Pairs a guild name with the number of votes it received.
/// </summary>
public class CastleClaimItemVO
{
    public string guildName;                 // 骑士团名
    public int vote;						// 获得的票数
}
