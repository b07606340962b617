/// <summary>
/// One daily quest task. Init runs at most once per instance and, when a config entry exists for
/// id, fills score, name, description, type and jump flag, and derives isFinish and target from the
/// step counts.
/// </summary>
public class DailyQuestTaskVO
{
    public int totalStep;	// 总共需要做的步数 ？
    public int curStep;		// 当前进行到的步数 ？
    public int isMonthlyCard;// 月卡等级
    public int id;			// 任务ID
    public int score;		// 完成能获得活跃度值
    public bool isFinish;	// 是否已经完成
    public bool isjump = true; //是否跳转
    private bool isInit;	// 是否已经初始化过数据模板

    public string name;		// 任务名称
    public string desc;		// 任务描述
    public int target;		// 任务目标
    public int type;		//任务类型

    public void Init()
    {
        if (isInit)
        {
            return;
        }
        // The flag is set before the lookup, so a missing config entry is not retried on later
        // calls.
        isInit = true;

        GDS_DailyQuestTask taskGDS = GDSProxy.Instance.gds_GetDailyQuestTask(id);
        if (taskGDS != null)
        {
            // Example: curStep 3 with totalStep 3 counts as finished, while curStep 2 does not.
            this.isFinish = (this.curStep >= this.totalStep);
            this.score = taskGDS.score;
            this.target = this.totalStep;
            this.name = taskGDS.name;
            this.desc = taskGDS.tips;
            this.type = taskGDS.type;
            isjump = taskGDS.isjump;
        }
    }
}
