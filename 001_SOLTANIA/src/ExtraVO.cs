/// <summary>
/// Holds the maintenance time remaining and a ban countdown counter.
/// </summary>
public class ExtraVO
{
    public int maintainanceRemain; // 维护剩余时间
    public int banDownCount; // 被封禁的计数器，在这次封禁结束前版本下载不会被触发。
}
