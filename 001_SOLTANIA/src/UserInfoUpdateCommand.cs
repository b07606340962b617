/*
 * Applies the PlayerInfo carried in the notification and ignores any other body. It updates FTE
 * activity, stores the info in PlayerInfoProxy, sends FTE squad messages and refreshes the apBp
 * and aBP views on the main container and home panel.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// 刷新玩家基本信息，玩家状态提示，app首页图标显示，已死队伍显示，商城按钮显示等
/// </summary>
public class UserInfoUpdateCommand : SimpleCommand
{
    public UserInfoUpdateCommand()
    { 
    }

	public override void Execute(INotification notification)
	{
        PlayerInfo _info = notification.Body as PlayerInfo;
        if (_info != null)
        {
            // update fte field
            FTEProxy _fteProxy = Facade.RetrieveProxy("FTEProxy") as FTEProxy;
            _fteProxy.UpdateActive(_info.fte);

            PlayerInfoProxy _ePIProxy = Facade.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
            _ePIProxy.data = _info;
            // These messages are sent on every update where maxSquad is 2 or 3, not only when the
            // value changes.
            if (_info.maxSquad == 2)
            {
                SendNotification("fte_command_msg", "fte_command_squad_2");
            }
            if (_info.maxSquad == 3)
            {
                SendNotification("fte_command_msg", "fte_command_squad_3");
            }            
            // Both views are refreshed after PlayerInfoProxy holds the new data.
            MainContainer._instance.apBp.SetContent();
            (Facade.RetrieveMediator("HomePanelMediator") as HomePanelMediator).homePanelView.aBP.SetContent();
        }
	}
}
