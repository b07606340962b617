/*
 * Sends guild boss requests (list, unleash, view, fight, view result, dice roll) and turns every
 * reply into a notification for the boss module. Each request posts an action plus at most three
 * ids to its own api/guild endpoint, and each handler forwards the reply without a success check.
 * Unleash and view share "module_guild_boss" with the same ViewBossVO shape. View result and dice
 * roll share "module_guild_boss_result" and differ only by the isRoll flag that the roll handler
 * sets. A fight reply disables touch input before the battle notification goes out.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;

public class GuildBossProxy : Proxy // 挑战boss
{
	public new const string NAME="GuildBossProxy";


	public GuildBossProxy() : base( "GuildBossProxy" )
	{
    }

    public void GetGuildBossList(string id)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.getGuildBoss");
        dic.Add("id", id);
        // The reply goes out as "guildBossList", a name without the module_ prefix that the other
        // handlers use.
        DServerConnection.instance.Post<GuildBossList>("api/guild/getguildboss.php", dic, new CompleteCallBack<GuildBossList>(GetGuildBossListHandler), null);
    }
	
	private void GetGuildBossListHandler(GuildBossList vo)
	{
        SendNotification("guildBossList", vo);
    }

	/// <summary>
	/// 玩家解放Boss最近挑战的记录 同时也返回解放的boss的战斗 viewboss的结构
	/// </summary>
    public void UnleashBoss(GuildBossVO vo)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.unleashBoss");
        // Only bossId is taken from the passed vo; none of its other fields are sent.
        dic.Add("bossId", vo.bossId.ToString());
        DServerConnection.instance.Post<ViewBossVO>("api/guild/unleashboss.php", dic, new CompleteCallBack<ViewBossVO>(UnleashBossHandler), null);
    }

    /// <summary>
    /// 玩家解放的boss handler
    /// </summary>
    private void UnleashBossHandler(ViewBossVO vo)
    {
        SendNotification("module_guild_boss", vo);
    }

	/// <summary>
	/// 玩家挑战的记录
	/// </summary>
	/// <param name="battleId"></param>
    public void ViewBoss(int battleId)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.viewBoss");
        dic.Add("battleId", battleId.ToString());
        DServerConnection.instance.Post<ViewBossVO>("api/guild/viewboss.php", dic, new CompleteCallBack<ViewBossVO>(ViewBossHandler), null);
    }

	/// <summary>
	/// 玩家查看的handler
	/// </summary>
	/// <param name="vo"></param>
    private void ViewBossHandler(ViewBossVO vo)
    {
        SendNotification("module_guild_boss", vo);
    }

    /// <summary>
    /// 选卡挑战，连续战斗后再调挑战：传递 bossid，childid，continue, 挑战结束后，会发送 协议
    /// viewboss :入参 battleid (usr_boss_battle) 的结果 与viewboss 一样的结构(在挑战后调用)
	/// 		bossresult ： 入参  battleid (usr_boss_battle) 的结果 与bossresult 一样的结构(对子boss挑战后调用)
	///
    /// </summary>
    public void FightBoss(ViewBossVO bossVO, ChildBossVO childVO , int continueFight = 0)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.battle");
        // The battle id is read through bossVO.battle.boss, so FightBoss needs a ViewBossVO such
        // as one returned by UnleashBoss or ViewBoss; a null link in that chain throws before
        // anything is posted.
        dic.Add("battleId", bossVO.battle.boss.battleId.ToString());
        dic.Add("childId", childVO.childId.ToString());
        // continueFight defaults to 0 and is sent as its decimal string, so 1 is posted as "1".
        dic.Add("continue", continueFight.ToString());
        DServerConnection.instance.Post<GuildBossBattle>("api/guild/battle.php", dic, new CompleteCallBack<GuildBossBattle>(FightBossHandle), null);
    }

    private void FightBossHandle(GuildBossBattle vo)
    {
        // Touch is disabled before the notification is sent, and nothing in this class turns it
        // back on.
        MainContainer.DisableTouch(true);
        SendNotification("module_guild_boss_battle", vo);
    }

	/// <summary>
	/// 通过战斗结果查看
	/// </summary>
	public void GetResult(int battleID)
	{
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.viewResult");
        dic.Add("battleId", battleID.ToString());
        DServerConnection.instance.Post<GuildBossResult>("api/guild/viewresult.php", dic, new CompleteCallBack<GuildBossResult>(GetResultHandler), null);
	}

	public void GetResultHandler(GuildBossResult vo)
	{
		SendNotification("module_guild_boss_result", vo);
	}

	/// <summary>
	/// 投掷骰子
	/// </summary>
    public void RollDice(int battleID)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "GuildService.roll");
        dic.Add("battleId", battleID.ToString());
        DServerConnection.instance.Post<GuildBossResult>("api/guild/roll.php", dic, new CompleteCallBack<GuildBossResult>(RollDiceHandler), null);
    }

    public void RollDiceHandler(GuildBossResult vo)
    {
        // Set before sending so listeners of the shared result notification can tell a roll reply
        // from a GetResult reply, which leaves the flag untouched.
        vo.isRoll = true;
        SendNotification("module_guild_boss_result", vo);
    }

}
