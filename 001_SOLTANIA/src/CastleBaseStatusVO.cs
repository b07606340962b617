/// <summary>
/// BaseVO payload carrying an array of castle info records.
/// </summary>
public class CastleBaseStatusVO : BaseVO
{
    public CastleInfoVO[] castles;  // 城堡信息
}
