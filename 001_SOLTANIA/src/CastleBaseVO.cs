/// <summary>
/// BaseVO payload with a status code. StatusCode maps 0 to both DEFAULT and OK, and COMMON to 1.
/// </summary>
public class CastleBaseVO : BaseVO
{
    public enum StatusCode {
        DEFAULT	 = 0,	//读入
		OK = DEFAULT,
		COMMON		//活动
    }
    public int baseStatus;       // 状态
}
