/// <summary>
/// 战区基类
/// </summary>
public class CityAreaBaseVO
{
    /// <summary>
    /// 战区id
    /// </summary>
    public string id;
    /// <summary>
    /// 进度
    /// </summary>
    public int progress;
    /// <summary>
    /// 消耗活力
    /// </summary>
    public int costAP;
    /// <summary>
    /// 任务类型
    /// </summary>
    public QuestType questType;
}
