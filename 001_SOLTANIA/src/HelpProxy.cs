using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// 在线客服相关
/// </summary>
public class HelpProxy : Proxy
{
    public new const string NAME = "HelpProxy";

    public HelpProxy()
        : base("HelpProxy")
    {
    }

    /// <summary>
    /// 调用发送消息
    /// </summary>
    /// <param name="notificationName"></param>
    /// <param name="body"></param>
    public static void callSendNotification(string notificationName, object body)
    {
        ApplicationFacade.Instance.SendNotification(notificationName, body);
    }


}
