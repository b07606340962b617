/*
 * Sends daily-quest requests to the server through DServerConnection.Post, each a string
 * dictionary carrying an "action" name, and routes each response to a callback that publishes a
 * PureMVC notification. A quest-list response is published as "module_dailyquest_new" only when
 * its quest, reward and Rewards arrays are non-empty and the GDS config tables are loaded. Before
 * publishing, the response is initialised and the monthly-card fields are lifted from its
 * playerInfo. Reward claims are always forwarded, while monthly-card responses are forwarded only
 * on success.
 */
using System.Collections.Generic;
using PureMVC.Patterns;

public class DailyQuestProxy : Proxy {
    public static string NAME = "DaliyQuestProxy";
    /// <summary>
    /// Each reward state constant is the matching DailyQuestRewardVO value (PROGRESS, FINISH,
    /// CLAIM), so comparisons work against either name.
    /// </summary>
    public const int REWARD_STATE_NOFINISH = DailyQuestRewardVO.PROGRESS, REWARD_STATE_FINISH = DailyQuestRewardVO.FINISH, REWARD_STATE_CLAIMED = DailyQuestRewardVO.CLAIM;

    public DailyQuestProxy()
        : base(NAME) { }

    // 获取dailyquest状态
    public void GetDailyStates() {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("action", "DailyService.getStates");
        DServerConnection.instance.Post<DailyQuestVO>("api/achievement/getAchieve.php", data , GetDailyRequestState);
    }
    void GetDailyRequestState(DailyQuestVO vo) {
    }

    // 获取dailyquest月卡奖励
    public void GetDailyMonthlyCardReward() {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("action", "UserService.getMonthBenift");
        DServerConnection.instance.Post<BaseVO>("gateway.php", data, GetDailyMonthlyCardRewardCallBack);
    }

    void GetDailyMonthlyCardRewardCallBack(BaseVO vo) {
        if (vo.success) {
            SendNotification("notification_get_dailymonthlycardreward_complete", vo);
        }
    }

    /// <summary>
    /// No success check is made here, so listeners of this notification must inspect vo.success
    /// themselves.
    /// </summary>
    void GetDailyRequestReward(BaseVO vo) {
        SendNotification("notification_get_dailyreward_complete", vo);
    }

    // 获取任务奖励
    public void GetDailyQuestReward(int id) {
        Dictionary<string, string> data = new Dictionary<string, string>();
        // Post fields are strings, so the id is turned into text: an id of 3 is sent as "3".
        data.Add("index", id + string.Empty);
        data.Add("action", "UserService.getDailyQuestReward");
        DServerConnection.instance.Post<BaseVO>("api/quest/getdailyquestreward.php" , data , GetDailyRequestReward);
    }

    public void GetDailyQuestList() {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("action", "UserService.getDailyQuestInfo");
        DServerConnection.instance.Post<DailyQuestVO>("api/quest/getdailyquestinfo.php", data, GetDailyQuestInfo);
    }

    void GetDailyQuestInfo(DailyQuestVO vo) {
        // Returning here publishes nothing, so listeners keep whatever quest data they last
        // received.
        if (vo.dailyQuest.Length == 0 || vo.dailyQuestRewards.Length == 0 || vo.Rewards.Length == 0) {
            return;
        }

        // Publishing also waits until both GDS daily-quest tables are present.
        if (GDSProxy.Instance.gdsVO.dailyQuest == null || GDSProxy.Instance.gdsVO.dailyQuestRewards == null) {
            return;
        }

        // Init runs first, then the two monthly-card values are copied from playerInfo onto the
        // top-level fields listeners read.
        vo.Init();
        vo.hadGetMonthlyCardSpark = vo.playerInfo.hadGetMonthlyCardSpark;
        vo.monthltyCardRemainTime = vo.playerInfo.monthltyCardRemainTime;

        ApplicationFacade.Instance.SendNotification("module_dailyquest_new", vo);
    }

    DailyQuestVO CreateFakeData() {
        DailyQuestVO vo = new DailyQuestVO();

        return vo;
    }
}
