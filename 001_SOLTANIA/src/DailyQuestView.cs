/*
 * Main daily quest screen: a top status bar, score labels, a progress slider, reward tier items,
 * task rows and the monthly card row. SetContent fills everything from one DailyQuestVO and keeps
 * it for RefreshRewards and for the mediator's monthly card check. Clicks from task rows and the
 * monthly card row arrive in TaskItemClick and go on to actionHandler as "ac_display_detail" with
 * the task id. The Android back-key hook on the top bar's home trigger is registered and removed
 * with enable and disable, tracked by bBackForAndroid.
 */
using System;
using ValnoVia.Core;
using UnityEngine;

public class DailyQuestView : MonoBehaviour
{
    public const string AC_DISPLAY_DETAIL = "ac_display_detail";

    public TopStatusBar TopBarPrefab;

    public DailyQuestRewardItem[] RewardItems;

    public DailyQuestTaskItem[] TaskItems;

    private TopStatusBar TopBar;

    public UILabel CurrentScore;

    public UILabel NextRewardScore;

    public UISlider Progress;

    /// <summary>
    /// True while the home trigger is registered with EscapeResponseManager, so registration is
    /// never done twice.
    /// </summary>
    private bool bBackForAndroid;
	
	public IActionHandler actionHandler;

    public DailyQuestMonthlyItem MonthCardItem;

    public DailyQuestVO dailyQuestVO;

    void Start()
    {
        // The top bar is built once and pulled to z -5 so it draws in front of the screen content.
        if (TopBarPrefab != null && TopBar == null)
        {
            TopBar = Instantiate(TopBarPrefab) as TopStatusBar;
            TopBar.transform.parent = this.transform;
            TopBar.transform.localScale = Vector3.one;
            TopBar.transform.localPosition = Vector3.zero;
            TopBar.HideAll();
            
            string titleText = DataStr.getString("common.dailyquest.title");
            string[] titleTexts = new string[] { titleText };

            TopBar.SetStatusValue(EStatusComponentID.ESC_CenterTitle, new object[] { titleTexts });
            Vector3 position = TopBar.transform.localPosition;
            TopBar.transform.localPosition = new Vector3(position.x, position.y, -5);
        }

        if (!bBackForAndroid)
        {
            EscapeResponseManager.RegisterResponse(TopBar.GoHomeTrigger.gameObject, "OnClick", 0);
            bBackForAndroid = true;
        }
    }

    private void OnEnable()
    {
        // On first enable TopBar is still null, because OnEnable runs before Start, so Start
        // registers the hook; this covers re-enables after that.
        if (!bBackForAndroid && TopBar != null)
        {
            EscapeResponseManager.RegisterResponse(TopBar.GoHomeTrigger.gameObject, "OnClick", 0);
            bBackForAndroid = true;
        }
    }

    private void OnDisable()
    {
        if (bBackForAndroid)
        {
            EscapeResponseManager.UnRegisterResponse(TopBar.GoHomeTrigger.gameObject);
            bBackForAndroid = false;
        }

        // Gives every task row icon texture back to the asset pool while the screen is hidden.
        foreach (DailyQuestTaskItem item in TaskItems)
        {
            item.SetActive(false);
        }
    }

    void Update()
    {

    }

    public void RefreshRewards()
    {
        // RewardItems must have at least as many entries as currentRewards.
        int cnt = dailyQuestVO.currentRewards.Length;
        for (int i = 0; i < cnt; i++)
        {
            DailyQuestRewardItem item = RewardItems[i];
            item.SetContent(dailyQuestVO.currentRewards[i]);
        }
        if (MonthCardItem != null)
        {
            MonthCardItem.Refresh(dailyQuestVO);
        }
    }

    public void SetContent(DailyQuestVO vo)
    {
        if (vo == null)
        {
            return;
        }

        dailyQuestVO = vo;
        string currentScore = DataStr.getString("common.dailyquset.currentscore", vo.GetTotalScore());

        int nextScoreNeed = vo.NextRewardNeedScore();

        CurrentScore.text = currentScore;
        NextRewardScore.text = DataStr.getString("common.dailyquset.nextscore", nextScoreNeed);
        // The next-reward label is hidden once no further score is needed, that is when the value
        // is 0 or less.
        NextRewardScore.gameObject.SetActive(nextScoreNeed > 0);

        Progress.sliderValue = vo.progress;

        int i = vo.currentRewards.Length;
        for (int j = 0; j < i; j++)
        {
            DailyQuestRewardItem item = RewardItems[j];
            item.SetContent(vo.currentRewards[j]);
        }

        i = vo.dailyQuest.Length;
        if (MonthCardItem != null)
        {
            MonthCardItem.Refresh(vo);
            // The monthly row reports MONTHLY_CARD (8) through the same path, and the mediator
            // handles it as the monthly card case.
            MonthCardItem.TaskItemClickHandler = TaskItemClick;
        }

        for (int j = 0; j < i; j++)
        {
            DailyQuestTaskItem item = TaskItems[j];
            // The handler is set before SetContent so the row is clickable as soon as it is
            // filled; TaskItems must be at least as long as dailyQuest.
            item.TaskItemClickHandler = TaskItemClick;
            item.SetContent(vo.dailyQuest[j]);
        }
    }

    private void TaskItemClick(int id)
    {
        if (actionHandler != null)
        {
            actionHandler.handleAction(AC_DISPLAY_DETAIL, id, this);
        }
    }
}
