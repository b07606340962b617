/*
 * Draws the monthly card row of the daily quest list from a DailyQuestVO: its name, a description
 * with the days left, a progress label and a jump button. A click always reports
 * DailyQuestTaskItem.MONTHLY_CARD through TaskItemClickHandler, which DailyQuestView sets to
 * forward to the mediator. The jump listener is hooked lazily and only once, guarded by InitClick,
 * because the button may be inactive when the item starts. SetActive loads the icon or hands its
 * texture back to the asset pool.
 */
using System;
using UnityEngine;


public class DailyQuestMonthlyItem : MonoBehaviour
{
    public const int EXPLORE = 1;
    public const int TRAIN_CARD = 2;
    public const int EVOLVE_CARD = 3;
    public const int SELL_CARDS = 4;
    public const int STADIUM = 5;
    public const int DEFEAT_BOSS = 6;
    public const int ENLIST_CARDS = 7;
    
    private const string defaultBg = "common_stone_frame";

    private const string finishBg = "common_stone_frame2";

    public OTA_UITexture Icon;

    public UILabel taskName;

    public UILabel taskDesc;

    public UILabel taskScore;

    public UILabel progress;

    public GameObject jump;

    public GameObject isFinish;

    public Action<int> TaskItemClickHandler;

    public DUILocalize localize;

    /// <summary>
    /// Stays false until a listener is actually found, so a lookup that finds nothing is retried on
    /// the next Refresh.
    /// </summary>
    bool InitClick = false;
    string DESC_NONE = "common.dailyquest.nomonthlycard";
    string DESC_FINISH = "common.dailyquest.finishmonthlycard";
    string DESC_CAN_GET = "common.dailyquest.cangetmonthlycard";
    string MONTHLY_CARD_NAME = "common.dailyquest.monthlycardname";

    public string JUMP_KEY = "achievement.detail.claim";

    public string JUMP_KEY_GO = "common.dailyquest.go";

    void Start()
    {
        InitJumpButton();
    }

    void InitJumpButton()
    {
        // GetComponentInChildren skips inactive objects by default, so this finds nothing while
        // the jump button is hidden.
        UIEventListener ui = jump.gameObject.GetComponentInChildren<UIEventListener>();
        if (ui != null && !InitClick)
        {
            InitClick = true;
            ui.onClick += OnItemClickHandler;
        }
    }

    public void OnItemClickHandler(GameObject go)
    {
        if (TaskItemClickHandler != null)
            TaskItemClickHandler(DailyQuestTaskItem.MONTHLY_CARD);
    }

    void Update()
    {
        
    }

    public void Refresh(DailyQuestVO data)
    {
        taskName.text = DataStr.getString(MONTHLY_CARD_NAME);
        // No time left gives DESC_NONE; time left gives DESC_FINISH if the reward was taken and
        // DESC_CAN_GET otherwise.
        string desc = DESC_NONE;
        if (data.monthltyCardRemainTime > 0)
        {
            if (data.hadGetMonthlyCardSpark)
            {
                desc = DESC_FINISH;
            }
            else
            { 
                desc = DESC_CAN_GET;
            }
        }

        int dayToSecond = 86400;
        TimeSpan ts = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));

        int remainTime = data.monthltyCardRemainTime;
        // Rounds the remaining seconds up to whole days: 90000 s gives 1 plus a 3600 s remainder,
        // so 2 days; 86400 s gives exactly 1; 0 or a negative value gives 0.
        int remainDay = remainTime / dayToSecond;
        if (data.monthltyCardRemainTime % dayToSecond > 0)
        {
            remainDay++;
        }

        taskDesc.text = DataStr.getString(desc, remainDay);

        string pro = DataStr.getString("common.dailyquest.monthlycardfinish");
        progress.text = pro;

        // The finished label appears only after the monthly reward has been taken.
        progress.gameObject.SetActive(data.hadGetMonthlyCardSpark);
        if (data.monthltyCardRemainTime <= 0)
        {
            // Without a card the button stays visible and uses the "go" text key; the mediator
            // then opens the gem shop.
            jump.SetActive(true);
            // Retried here because the button was just activated, which lets the listener lookup
            // succeed.
            InitJumpButton();
            isFinish.SetActive(false);
            localize.SetKey(JUMP_KEY_GO);
        }
        else
        {
            // With a card the button shows only until the reward is taken, after which the
            // finished marker replaces it.
            jump.SetActive(!data.hadGetMonthlyCardSpark);
            InitJumpButton();
            isFinish.SetActive(data.hadGetMonthlyCardSpark);
            localize.SetKey(JUMP_KEY);
        }

        taskScore.gameObject.SetActive(false);
        // Loads the icon on every refresh.
        SetActive(true);
    }

    public void SetActive(bool bActive)
    {
        if (bActive)
        {
            Icon.SetDailyQuestIcon(DailyQuestTaskItem.MONTHLY_CARD);
        }
        else
        {
            // Rebuilds the same resource name, version and URL so the release matches the entry in
            // the DAILY_QUEST pool.
            string resName = OTA_UITexture.GetDailyQuestIconResName(DailyQuestTaskItem.MONTHLY_CARD);
            int resVersion = GDSProxy.Instance.GetOTAResVersion(resName, "4");
            string resUrl = OTA_UITexture.GetMiscResURL(resName);
            AssetPool.Instance.Release(AssetPoolId.DAILY_QUEST, resUrl, resVersion);
        }
    }
}
