/*
 * Drives arena play against the server: listing big arenas, entering or refreshing a small arena
 * room, fetching rankings, starting a battle and using items. Each public method posts one action,
 * and a private handler turns the reply into a PureMVC notification, usually after FixData or
 * mergeSelfData has adjusted the VO. Entering or refreshing a room records its ids, and
 * battleWithUser later sends those ids, so a battle needs one of those calls first. GetBigArena is
 * throttled by the time of the last big-arena reply.
 */
using System.Collections.Generic;
using PureMVC.Patterns;
using UnityEngine;

public class PVPProxy : Proxy
{
    /// <summary>
    /// PureMVC name
    /// </summary>
    public new const string NAME = "PVPProxy";
    
    //Force re-enable arena use service to post.
    private const bool ARENA_SERVICE_POST = true;

    /// <summary>
    /// These ids are kept as strings because they are posted as form values. Both stay null until
    /// EnterSmallArena or RefreshSmallArena runs.
    /// </summary>
    private string lastBigArenaId;
    private string lastSmallArenaId;

    /// <summary>
    /// This time is stamped only when a big-arena reply arrives, not when the request is sent.
    /// </summary>
    private float LastArenaRequestTime;
    public PVPProxy() : base(NAME) { }

    public static int eventBigArenaId = 0;

    /// <summary>
    /// Get the bigArena result by service
    /// </summary>
    public void GetBigArena()
    {
        // Calls made within 2 seconds of the last reply are dropped without any notification. The
        // field starts at 0, so the first call goes through only once the app has run for more
        // than 2 seconds. Several calls made before any reply arrives all post.
        if( Time.realtimeSinceStartup - LastArenaRequestTime > 2 )
        {
            Dictionary<string, string> postData = new Dictionary<string, string>();
            postData.Add("action", "ArenaService.getBigArena");
            DServerConnection.instance.Post<BigArenaVO>("api/arena/getbigarena.php", postData, BigArenaComplteHandler);
        }
    }

    private void BigArenaComplteHandler(BigArenaVO vo)
    {
        LastArenaRequestTime = Time.realtimeSinceStartup;
        // FixData runs before the notification, so listeners receive the adjusted VO.
        vo.FixData();

        SendNotification("pvp_big_arena_loaded", vo);
    }

    /// <summary>
    /// Enter the small by service and fighting async
    /// </summary>
    /// <param name="bigArenaId"></param>
    /// <param name="smallArenaId"></param>
    public void EnterSmallArena(int bigArenaId, int smallArenaId)
    {
        // The ids are stored before the request is sent. A later battle therefore targets this
        // room even if the enter reply fails or has not arrived yet.
        lastBigArenaId = bigArenaId.ToString();
        lastSmallArenaId = smallArenaId.ToString();

        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("action", "ArenaService.enterSmallArena");
        postData.Add("bigArena", bigArenaId.ToString());
        postData.Add("childArena", smallArenaId.ToString());
        HDebug.Log("bigArena = " + bigArenaId + "childAreana= " + smallArenaId + "\n");

        DServerConnection.instance.Post<FightingRoomVO>("api/arena/enter.php", postData, EnterSmallArenaComplteHandler);
    }

    private void EnterSmallArenaComplteHandler(FightingRoomVO vo)
    {
        vo.FixData();
        SendNotification("pvp_small_arena_loaded", vo);
    }

    /// <summary>
    /// refresh the smallarena data and update related data
    /// </summary>
    /// <param name="bigArenaId"></param>
    /// <param name="smallArenaId"></param>
    public void RefreshSmallArena(int bigArenaId, int smallArenaId)
    {
        // This is the same bookkeeping as EnterSmallArena; only the endpoint and the
        // "pvp_small_arena_reload" notification differ.
        lastBigArenaId = bigArenaId.ToString();
        lastSmallArenaId = smallArenaId.ToString();

        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("action", "ArenaService.refreshSmallArena");
        postData.Add("bigArena", bigArenaId.ToString());
        postData.Add("childArena", smallArenaId.ToString());

        DServerConnection.instance.Post<FightingRoomVO>("api/arena/refresh.php", postData, RefreshSmallArenaComplteHandler);

    }
    private void RefreshSmallArenaComplteHandler(FightingRoomVO vo)
    {
        vo.FixData();
        SendNotification("pvp_small_arena_reload", vo);
    }

    /// <summary>
    /// Get the current daily ranking
    /// </summary>
    /// <param name="arenaId"></param>
    /// <param name="smallArenaId"></param>
    public void getRankingList(int arenaId, int smallArenaId)
    {

        HDebug.Log("bigArena=" + arenaId + " childArena=" + smallArenaId + "\n");

        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("action", "ArenaService.getRankList");
        postData.Add("bigArena", "" + arenaId);
        postData.Add("childArena", "" + smallArenaId);

        DServerConnection.instance.Post<ArenaRankingListVO>("api/arena/getranklist.php", postData, rankList_complteHandler);
    }
    void rankList_complteHandler(ArenaRankingListVO vo)
    {
        vo.mergeSelfData();
        SendNotification("pvp_arena_ranklist_loaded", vo);
    }

    /// <summary>
    /// This posts exactly the same request as getRankingList. Only the reply notification differs
    /// ("pvp_arena_result_loaded"), so the caller chooses which listener receives the list.
    /// </summary>
    public void getRankingList2(int arenaId, int smallArenaId)
    {

        HDebug.Log("bigArena=" + arenaId + " childArena=" + smallArenaId + "\n");

        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("action", "ArenaService.getRankList");
        postData.Add("bigArena", "" + arenaId);
        postData.Add("childArena", "" + smallArenaId);

        DServerConnection.instance.Post<ArenaRankingListVO>("api/arena/getranklist.php", postData, rankList_complteHandler2);
    }
    void rankList_complteHandler2(ArenaRankingListVO vo)
    {
        vo.mergeSelfData();
        SendNotification("pvp_arena_result_loaded", vo);
    }

    public void getRankingList_dummy()
    {
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("action", "ArenaService.getSpecialRankList");
        // The callback resolves to the one-argument getRankingList_dummy overload below, which
        // receives the reply.
        DServerConnection.instance.Post<ArenaRankingListVO>("api/arena/getspecialranklist.php", postData, getRankingList_dummy);
    }
    void getRankingList_dummy(ArenaRankingListVO vo)
    {
        vo.mergeSelfData();
        SendNotification("response_get_dummy_ranklist", vo);
    }

    /// <summary>
    /// call the pvp battle info by specific user id
    /// </summary>
    /// <param name="uid"></param>
    public void battleWithUser(string uid)
    {
        // The request sends the room ids remembered from the last enter or refresh, not ids passed
        // in. If neither call has run, both values are null.
        HDebug.Log("battle with User: " + uid + " bigArenaId=" +  lastBigArenaId + " smallArenaId=" + lastSmallArenaId + "\n");
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("action", "ArenaService.battle");
        postData.Add("rival", uid);
        postData.Add("bigArena", lastBigArenaId);
        postData.Add("childArena", lastSmallArenaId);
        DServerConnection.instance.Post<PVPInfoVO>("api/arena/battle.php", postData, pvpbattle_complteHandler);
    }
    public void pvpbattle_complteHandler(PVPInfoVO vo)
    {
        vo.mergeSelfData();
        Facade.SendNotification("getPvPBattleInfoOk", vo);

        // After the battle notification, an "arena_battle" app event with value 1.0 is logged
        // through FacebookSNS. It is tagged with the player's uid and the remembered small arena
        // id, so PlayerInfoProxy must already hold data.
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["uid"] = PlayerInfoProxy.Instance().data.uid;
        param["arenaId"] = lastSmallArenaId;

        FacebookSNS.Instance().CallAppEventLogEvent("arena_battle", 1.0f, param);
    }

    /// <summary>
    /// Use item when in the fighting room
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="arenaId"></param>
    /// <param name="smallArenaId"></param>
    public void UseItem(int itemId, int arenaId, int smallArenaId)
    {
        // Unlike battleWithUser, this takes the arena ids as arguments and leaves the remembered
        // ids unchanged.
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("action", "ArenaService.useItem");
        postData.Add("bigArena", "" + arenaId);
        postData.Add("childArena", "" + smallArenaId);
        postData.Add("itemId", itemId.ToString());

        DServerConnection.instance.Post<StreakItemUsedVO>("api/arena/useitem.php", postData, useItem_complteHandler);
    }
    private void useItem_complteHandler(StreakItemUsedVO vo)
    {
        SendNotification("pvp_small_arena_item_used", vo);
    }

}
