/// <summary>
/// Event entry with an id, start and end time strings, display texts, three image names, rewards, a
/// direct string and posID for placement.
/// </summary>
public class EventItemInfo
{
    public int id;                          // ID值
    public string start;                    // 开始时间	eg 2013-07-02 00:00:00
    public string end;                      // 结束时间	eg 2013-07-02 00:00:00
    public int downCount;                   // 销毁时间
    public string name;
    public string content;
    public string img1;
    public string img2;
    public string img3;
    public RewardVO[] rewards;
    public string direct;
    public string posID;                //活动显示取的位置，受城堡msg影响，表示活动在哪里显示出来
}
