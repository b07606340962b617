/*
 * One task row of the daily quest list, filled from a DailyQuestTaskVO with localized name and
 * text, capped progress, score and a jump button. Its constants are the task ids that the quest
 * mediator switches on when a jump is clicked. A click passes the task id to TaskItemClickHandler,
 * which DailyQuestView sets before filling the row. SetActive loads the task icon or gives its
 * texture back to the DAILY_QUEST asset pool; the view calls it with false when it is disabled.
 */
using System;
using UnityEngine;

public class DailyQuestTaskItem : MonoBehaviour
{
    public const int EXPLORE = 1;
    public const int TRAIN_CARD = 2;
    public const int EVOLVE_CARD = 3;
    public const int SELL_CARDS = 4;
    public const int STADIUM = 5;
    public const int DEFEAT_BOSS = 6;
    public const int ENLIST_CARDS = 7;
    /// <summary>
    /// Shared with DailyQuestMonthlyItem, which always reports this id.
    /// </summary>
    public const int MONTHLY_CARD = 8;

    private const string defaultBg = "common_stone_frame";

    private const string finishBg = "common_stone_frame2";

    private DailyQuestTaskVO task;

    public OTA_UITexture Icon;

    public UILabel taskName;

    public UILabel taskDesc;

    public UILabel taskScore;

    public UILabel progress;

    public GameObject jump;

    public GameObject isFinish;

    public Action<int> TaskItemClickHandler;

	void Start () 
	{
        // Activated before the lookup because GetComponentInChildren skips inactive objects by
        // default; SetContent later sets visibility from task.isjump.
        jump.gameObject.SetActive(true);
        UIEventListener ui = jump.gameObject.GetComponentInChildren<UIEventListener>();
        if (ui != null)
        {
            ui.onClick += OnItemClickHandler;
        }
	}

    public void OnItemClickHandler(GameObject go)
    {
        if (TaskItemClickHandler != null)
            TaskItemClickHandler(task.id);
    }

	void Update () 
	{
		
	}

	public void SetContent(DailyQuestTaskVO task)
	{
        this.task = task;
        taskName.text = DataStr.getString(task.name);
        taskDesc.text = DataStr.getString(task.desc);

        // Progress is capped at the total: curStep 5 of 3 shows "3/3", while 1 of 3 shows "1/3".
        if (task.curStep < task.totalStep)
        {
            progress.text = task.curStep + "/" + task.totalStep;
        }
        else
        {
            progress.text = task.totalStep + "/" + task.totalStep;
        }

        string s = DataStr.getString("common.dailyquest.scorelabel", task.score);
        taskScore.text = s;

        jump.gameObject.SetActive(task.isjump);

        if (task.isFinish)
        {
            isFinish.SetActive(true);
        }
        else
        {
            isFinish.SetActive(false);
        }
        SetActive(true);
    }

    public void SetActive(bool bActive)
    {
        // A row that was never filled has no task, so neither load nor release runs.
        if (task != null)
        {
            if (bActive)
            {
                Icon.SetDailyQuestIcon(task.id);
            }
            else
            {
                string resName = OTA_UITexture.GetAchievementIconResName(task.id);
                int resVersion = GDSProxy.Instance.GetOTAResVersion(resName, "4");
                string resUrl = OTA_UITexture.GetMiscResURL(resName);
                AssetPool.Instance.Release(AssetPoolId.DAILY_QUEST, resUrl, resVersion);
            }
        }
    }
}
