/*
 * Wraps the boss-quest server calls. Each public method builds a form dictionary whose "action"
 * entry names the service method, posts it to an endpoint, and has a private handler turn the
 * typed response into a facade notification for mediators. Battle remembers the request's source
 * in a field so its handler can copy it onto the response. The boss list response is also kept in
 * bossListVO.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class BossProxy : Proxy
{
    public new const string NAME = "BossProxy";
    public BossListVO bossListVO;
    private string mSource;
	private int bossId = -1;
	
	public BossProxy() : base(NAME)
	{
    }
	
	public void GetBossList(QuestType questType,string mapId)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
        string url = "";
        // City events go to the city-event endpoint and pass mapId as "eventId"; every other quest
        // type uses the PVE endpoint and does not send mapId at all.
        if (questType == QuestType.cityEvent)
        {
            dic.Add("action", "CityEventService.getBossList");
            dic.Add("eventId", mapId);
            url = "api/cityevent/getbosslist.php";
        }
        else
        {
            dic.Add("action", "PVEService.getBossList");
            url = "api/pve/getbosslist.php";
        }
		DServerConnection.instance.Post<BossListVO>(url, dic, complteHandler);
	}
	
	private void complteHandler(BossListVO vo)
	{
        // Kept so other code can read the last list without another request; each response
        // replaces the previous one before the notification goes out.
        bossListVO = vo;
        Facade.SendNotification("getBossListOk", vo);
    }

    /// <param name="battleId">PVE关卡ID。客户端从关卡界面传递过来，提交结果时再原样传给服务器。</param>
    /// <param name="finder">谁发起PVE战斗。-1表示系统，其他是玩家UID。客户端从关卡界面传递过来，提交结果时再原样传给服务器。</param>
    /// <param name="source">客户端从关卡界面传递过来，提交结果时再原样传给服务器。</param>
    public void Battle(int battleId, int finder, string source, int bossId)
    {
        // Stored because the response is given the source only in BattleComplteHandler. A second
        // Battle call before the first returns overwrites it, so both responses then get the later
        // source.
        this.mSource = source;
        this.bossId = bossId;
        HDebug.Log("battleId=" + battleId + " finder=" + finder + " source=" + source + "\n");

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "PVEService.battle");
        dic.Add("battleId", battleId.ToString());
        dic.Add("finder", finder.ToString());
        dic.Add("source", source.ToString());
        DServerConnection.instance.Post<PVEInfoVO>("api/pve/battle.php", dic, BattleComplteHandler);
		//Facebook事件:开始任务战斗
		if(bossId != -1)
		{
			// Reached only when the bossId argument is not -1, so battles without a boss log no
			// app event; the event carries the player's uid and the boss ID.
			Dictionary<string, object> eventParams = new Dictionary<string, object>();
			eventParams["uid"] = PlayerInfoProxy.Instance().data.uid;
			eventParams["bossId"] = bossId;
			FacebookSNS.Instance().CallAppEventLogEvent("quest_boss_battle", 1.0f, eventParams);
		}
    }
	
	public void SubmitPoints(int battleId, int point)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add ("action", "PVEService.submitPoints");
		dic.Add ("battleId", battleId.ToString ());
		dic.Add ("count", point.ToString ());
		// The static click total from DotsController is sent along with the submitted point count.
		dic.Add("totalClick", DotsController.totalClick.ToString());
		DServerConnection.instance.Post<SubmitPointsRetVO>("api/pve/submitpoints.php", dic, SubmitPointsHandler);
	}
	
	private void SubmitPointsHandler(SubmitPointsRetVO vo)
	{
		Facade.SendNotification("submitPointsReturn", vo);
	}
    private void BattleComplteHandler(PVEInfoVO vo)
    {
        vo.source = mSource;
        Facade.SendNotification("getBattleInfoOk", vo);

        // Only a battle that completes a city raises the interstitial-ad notification, and only
        // after the battle info notification has already been sent.
        if (vo.cityCompleting)
        {
            SendNotification("notification_interstitial_ads_type", INTERSTITIALADS_TRIGGERTYPE.Completing_City);
        }
    }
	
	public void BattleRobot(int battleId, int finder, string source)
	{
		HDebug.Log("battleId=" + battleId + " finder=" + finder + " source=" + source + "\n");
		
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add ("action", "PVEService.battle");
		dic.Add ("battleId", battleId.ToString ());
		dic.Add ("finder", finder.ToString ());
		dic.Add ("source", source.ToString());
		// Same action and endpoint as Battle, but the response is read as PVPInfoVO. mSource and
		// bossId are left untouched and no app event is logged.
		DServerConnection.instance.Post<PVPInfoVO>("api/pve/battle.php", dic, BattleRobotComplteHandler);

	}	
	
	private void BattleRobotComplteHandler(PVPInfoVO vo)
	{
		Facade.SendNotification("getBattleRobotInfoOk", vo);
	}	
}
