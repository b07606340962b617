/*
 * A mediator that opens the daily login-reward screen as a module. "show_login_rewards" opens it
 * only when the RewardInterVO has a non-zero todayGot. "manul_show_login_reward" always opens it
 * with the new reward data. Switching the module in or out toggles the view's sound and screen
 * mask. The view's close action releases a pooled asset, pops the module and requests an
 * interstitial ad.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;

public class LoginRewardMediator : GameModuleMediator
{
    public const string NAME = "LoginRewardMediator";

    private LoginRewardView loginRewardView;

    public LoginRewardMediator(LoginRewardView view) : base(NAME, view)
    {
        // The view sends its button actions, such as "ac_close", back through this mediator's
        // handleAction.
        view.actionHandler = this;
        loginRewardView = view;
    }

    public override string GetModuleName()
    {
        return "module_login_reward";
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add("login_reward_loaded");
        //收到服务器发来的每日登陆奖励
        list.Add("show_login_rewards");
        //玩家进入游戏后手动弹出每日登陆奖励
        list.Add("manul_show_login_reward");
        return list;
    }
    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        object body = notification.Body;
        switch (notification.Name)
        {
            case "show_login_rewards":
                RewardInterVO vo = notification.Body as RewardInterVO;
                // A null body or a todayGot of 0 leaves the screen closed.
                if (vo != null && vo.todayGot != 0)
                {
                    Push(false, true);
                    loginRewardView.SetContent(vo);
                }
                break;
            case "manul_show_login_reward":
                // This cast is not checked, so the body has to be a NewLoginRewardVO or the next
                // lines throw.
                NewLoginRewardVO nlvo = notification.Body as NewLoginRewardVO;
                Push(false, true);
                loginRewardView.SetContent(nlvo.newLoginReward);
                break;
        }
    }

    public override void OnModuleSwitchedIn()
    {
        loginRewardView.ShowView(true);
    }

    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();
        loginRewardView.ShowView(false);
    }

    public override void handleAction(string action, object data, object sender)
    {
        switch (action)
        {
            case "ac_close":
                // The pooled card asset is released before the module is popped.
                AssetPool.Instance.Release(AssetPoolId.CARD_126);
                Pop(true);
                // The trigger type is sent before the ad request, so the request follows the type
                // that was just set.
                SendNotification("notification_interstitial_ads_type", INTERSTITIALADS_TRIGGERTYPE.First_Load);
                SendNotification("notification_get_interstitial_ads");
                break;
            default:
                break;
        }
    }
}
