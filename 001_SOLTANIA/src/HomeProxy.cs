/*
 * Loads the player's info after login and keeps the reply. loadInfo posts UserService.loadInfo
 * with a checkList flag. The handler stores the reply in loadInfoVO and its beginOffer in
 * beginnerVO, then sends "loadInfoOk" with it.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;

public class HomeProxy : Proxy // 玩家登陆后发送
{
	public new const string NAME = "HomeProxy";

	public BeginnerOfferVO beginnerVO;
	public LoadInfoVO loadInfoVO;

    private bool checkList = true;
    public HomeProxy() : base("HomeProxy")
	{
	}
	
    /// <summary>
    /// loadInfo
    /// </summary>
    public void loadInfo()
    {
        Dictionary<string, string> parmas = new Dictionary<string, string>();
        parmas.Add("action", "UserService.loadInfo");
        parmas.Add("checkList", checkList ? "1" : "0");
        // The flag is added to the request before it is cleared, so the call that first sees stage
        // 0 complete still sends "1", and only later calls send "0".
        if(FTEProxy.IsStageComplete(0))
        {
            checkList = false;
        }
        DServerConnection.instance.Post<LoadInfoVO>("api/user/loadinfo.php", parmas, new CompleteCallBack<LoadInfoVO>(complteHandler), null);
    }

    private void complteHandler(LoadInfoVO vo)
    {
        HDebug.Log("load Info completed.");
        loadInfoVO = vo;
        this.beginnerVO = vo.beginOffer;
        this.Facade.SendNotification("loadInfoOk", vo);
    }
}
