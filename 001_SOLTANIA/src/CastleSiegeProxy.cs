/*
 * Client side of the castle siege event. Public methods post CastleService and VSService actions
 * to the castle endpoints, and the completed handlers check success and status codes before
 * sending facade notifications that open or update castle modules. Shared static state ties the
 * calls together: castleSiegeEventID and subEvent go into almost every request and are refreshed
 * by the getCastles response. castleSiegeDataPack holds castle definitions taken from that
 * response or from a local cache file, and garrisonCastleId is updated by castle-state responses.
 * Non-OK status codes open a confirmation whose callback, ResetStatus, re-requests the current
 * castle's state.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using JsonFx.Json;
using UnityEngine;

public class CastleSiegeProxy : LocalStorageProxy
{
	public new const string NAME = "CastleSiegeProxy";

	/// <summary>
	/// Persisted in PlayerPrefs under "CastleSiegeEventID": the constructor loads it, and
	/// getCastles_completedHandler saves it whenever new castle definitions arrive.
	/// </summary>
	public static int castleSiegeEventID = 0;
	/// <summary>
	/// Null until a successful getCastles response; it stays null if the server sends no
	/// definitions and the cache file cannot be read, and GetCastlePosition then returns zero
	/// vectors.
	/// </summary>
	public static CastleGDS castleSiegeDataPack;

	public static int CastleNumber = 0;
	/// <summary>
	/// Set from castle-state responses; the 10103 branch of enterCastleState_completedHandler reads
	/// it to name the castle the player garrisons.
	/// </summary>
	public static int garrisonCastleId = 0;
	public const bool CASTLE_SERVICE_POST = true;

	public CastleSiegeProxy()
		: base(NAME)
	{
        // PlayerPrefs.GetInt returns 0 for a key never saved, so a fresh install sends event ID 0
        // until the first getCastles response supplies one.
        CastleSiegeProxy.castleSiegeEventID = PlayerPrefs.GetInt("CastleSiegeEventID");
	}

    /// <summary>
    /// Sent with almost every request; replaced by userCastle.subEvent on each successful
    /// getCastles response, so it starts as "0".
    /// </summary>
    public static string subEvent = "0";
    protected string castleSiegeGdsFileName { get { return "castle_siege_gds"; } }
	/// <summary>
	/// The path comes from LocalStorageProxy using the "castlesiege" folder and this file name;
	/// reading, writing and deleting the cache all go through this one path.
	/// </summary>
	protected string castleSiegeGdsPathName {get { return CacheFilePath("castlesiege",castleSiegeGdsFileName); } }

    #region get Castle List
    /// <summary>
    /// Should run before the other requests, since its handler sets the event ID, sub-event and
    /// castle definitions they depend on.
    /// </summary>
    public void getCastles(CompleteCallBack<CastleSiegeVO> callback = null)
	{
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "CastleService.getCastles");
        dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("subEvent", subEvent);
		// Callers may pass their own handler, such as popAndGetCastle; the default only updates
		// shared state and notifies.
		if(callback == null)
		{
            callback = getCastles_completedHandler;
		}
        DServerConnection.instance.Post<CastleSiegeVO>("api/castle/getcastles.php", dic, callback);
	}

    /// <summary>
    /// Used as a getCastles callback when the current module must be closed before the castle data
    /// is handled as usual.
    /// </summary>
    public void popAndGetCastle(CastleSiegeVO gvo)
    {
        ApplicationFacade.Instance.SendNotification("popModuleStack", false);
        getCastles_completedHandler(gvo);
    }

	protected void getCastles_completedHandler(CastleSiegeVO gvo)
	{
		// An unsuccessful response changes no state and sends no notification.
		if (gvo.success == true)
		{
			// When the response carries definitions, its event ID is adopted and both the
			// definitions and the ID are saved, so later sessions can reuse the cache.
			if (gvo.castleGDS != null)
			{
                castleSiegeEventID = gvo.newEventId;
                WriteToCacheFile("castlesiege",castleSiegeGdsPathName, JsonWriter.Serialize(gvo.castleGDS));
				PlayerPrefs.SetInt("CastleSiegeEventID", castleSiegeEventID);
				PlayerPrefs.Save();
			}
			else
			{
				// Without definitions in the response the cached copy is used; it comes back null
				// if the cache is missing or unreadable.
				gvo.castleGDS = readCastleGDSFromCache();
			}

			castleSiegeDataPack = gvo.castleGDS;
            subEvent = gvo.userCastle.subEvent;
            PlayerInfo pvo = PlayerInfoProxy.Instance().data;
			// A castlesNumber of -1 in the player data leaves CastleNumber at its previous value.
			if( pvo != null && pvo.castlesNumber != -1)
			{
                CastleNumber = pvo.castlesNumber;
			}
            
            SendNotification("notification_get_castles_response", gvo);
		}
	}

	
	#endregion
	
	public CastleGDS readCastleGDSFromCache()
	{
		CastleGDS gds = null;
		try
		{
			// Any failure, such as a missing file or malformed JSON, is logged, the cache file is
			// deleted and null is returned.
			gds = JsonReader.Deserialize<CastleGDS>(ReadFromCacheFile(castleSiegeGdsPathName));
		}
		catch(Exception e)
		{
			HDebug.Log(e.StackTrace);
			gds = null;
			deleteFile(castleSiegeGdsPathName);
		}
		return gds;
	}

    #region march castle
    /// <summary>
    /// march and changeDestination send the same fields and differ only in action and endpoint;
    /// step counts are passed on as the caller's strings.
    /// </summary>
    public void march(string from, string to, string dest, string movedSteps, string totalStepsToDest)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "CastleService.move");
        dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("from", from);
        dic.Add("to", to);
        dic.Add("destination", dest);
        dic.Add("subEvent", subEvent);
        dic.Add("totalMovedSteps", movedSteps);
        dic.Add("totalStepsToDest", totalStepsToDest);
        DServerConnection.instance.Post<CastleMoveVO>("api/castle/move.php", dic, march_completedHandler);
    }

    public void march_completedHandler(CastleMoveVO vo)
    {
        // Failed responses are dropped without notice, as in the destination, encounter and
        // retreat handlers.
        if (vo.success == true)
        {
            SendNotification("notification_castles_march_response", vo);
        }
    }
    #endregion

    #region change destination
    public void changeDestination(string from, string to, string dest, string movedSteps, string totalStepsToDest)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "CastleService.saveDest");
        dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("from", from);
        dic.Add("to", to);
        dic.Add("destination", dest);
        dic.Add("subEvent", subEvent);
        dic.Add("totalMovedSteps", movedSteps);
        dic.Add("totalStepsToDest", totalStepsToDest);
        DServerConnection.instance.Post<CastleMoveVO>("api/castle/savedest.php", dic, changeDestination_completedHandler);
    }

    public void changeDestination_completedHandler(CastleMoveVO vo)
    {
        if (vo.success == true)
        {
            HDebug.Log("changeDestination_completedHandler!");
            SendNotification("save_dest_response", vo);
        }
    }
    #endregion

    #region encounter Castle
    /// <summary>
    /// Encounter battle and retreat send only the event and sub-event IDs, with no castle or
    /// position.
    /// </summary>
    public void encounterBattle()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "CastleService.encounterBattle");
        dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("subEvent", subEvent);
        DServerConnection.instance.Post<CastleSiegeEncounterBattleVO>("api/castle/encounterbattle.php", dic, encounterBattle_completedHandler);
    }
    public void encounterBattle_completedHandler(CastleSiegeEncounterBattleVO vo)
    {
        if (vo.success == true)
        {
            SendNotification("get_castle_siege_encounter_battle_info_ok", vo);
        }
    }
    #endregion

    #region encounter retreat
    public void encounterRetreat()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "CastleService.encounterRetreat");
        dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("subEvent", subEvent);
        DServerConnection.instance.Post<CastleMoveVO>("api/castle/encounterretreat.php", dic, encounterRetreat_completedHandler);
    }

    public void encounterRetreat_completedHandler(CastleMoveVO vo)
    {
        if (vo.success == true)
        {
            SendNotification("notification_castle_retreat_response", vo);
        }
    }
    #endregion

    #region get castle detail base information
    public void getCastleBaseInfo(string castlesId)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "CastleService.getCastleStatus");
        dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("subEvent", subEvent);
        dic.Add("castles", castlesId);
        DServerConnection.instance.Post<CastleBaseStatusVO>("api/castle/getcastlestatus.php", dic, getCastleBaseInfo_completedHandler);
    }

    public void getCastleBaseInfo_completedHandler(CastleBaseStatusVO vo)
    {
        if (vo.success == true)
        {

        }
    }

    public void openMiniMap()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "CastleService.getCastleStatus");
        dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("subEvent", subEvent);
        // Same action as getCastleBaseInfo with an empty "castles" value; this handler forwards
        // the response as notification_get_castles_info_response.
        dic.Add("castles", string.Empty);
        DServerConnection.instance.Post<CastleBaseStatusVO>("api/castle/getcastlestatus.php", dic, openMiniMap_completedHandler);
    }

    public void openMiniMap_completedHandler(CastleBaseStatusVO vo)
    {
        if (vo.success == true)
        {
            SendNotification("notification_get_castles_info_response", vo);
        }
    }
    #endregion

    #region get castle detail enterCastle information
    public void getEnterCastleStatus(string castleId, CompleteCallBack<CastleInfoVO> completeCallBack = null)
    {
        // A null or empty ID logs a warning and sends nothing, so the callback never runs.
        if (string.IsNullOrEmpty(castleId) == true)
        {
            Debug.LogWarning("castle id is empty!");
            return;
        }

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "CastleService.enter");
        dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("subEvent", subEvent);
        dic.Add("castleId", castleId);
        // The default callback opens the castle enter state; ResetStatus passes popAndEnterCastle
        // instead, which closes the current module first.
        if (completeCallBack == null)
        {
            completeCallBack = enterCastleState_completedHandler;
        }
        DServerConnection.instance.Post<CastleInfoVO>("api/castle/enter.php", dic, completeCallBack);
    }
    /// <summary>
    /// These battle-result callbacks close the PvP result screen and then reuse a normal handler;
    /// they copy garrisonCastleId even when the response failed, whereas
    /// enterCastleState_completedHandler copies it only on success.
    /// </summary>
    public void npcBattleResultStatus_completedHandler(CastleInfoVO vo)
    {
        ApplicationFacade.Instance.SendNotification("notification_close_pvp_result");
        enterCastleState_completedHandler(vo);
        garrisonCastleId = vo.garrisonCastleId;
    }

    public void npcBattleResultSelectDifficultyStatus_complete(CastleInfoVO vo)
    {
        ApplicationFacade.Instance.SendNotification("notification_close_pvp_result");

        getSelectDifficultyData_completedHandler(vo);

        garrisonCastleId = vo.garrisonCastleId;
    }



    public void updateGarrisonsBattleResultStatus_complete(CastleInfoVO vo)
    {
        ApplicationFacade.Instance.SendNotification("notification_close_pvp_result");

        enterCastleState_completedHandler(vo);

        garrisonCastleId = vo.garrisonCastleId;
    }

    public void getSelectDifficultyData_completedHandler(CastleInfoVO vo)
    {
        ApplicationFacade.Instance.SendNotification("notification_close_castle_enter_state");

        // Requires CastleSelectDifficultMediator to be registered, since the as-cast yields null
        // otherwise and the next call throws; the defense type is sent as its integer in string
        // form, e.g. enum value 2 becomes "2".
        CastleSelectDifficultMediator mediator = ApplicationFacade.Instance.RetrieveMediator("CastleSelectDifficultMediator") as CastleSelectDifficultMediator;
        string castleId = mediator.GetCastleId();
        string defenseType = ((int)mediator.GetDefenseItemType()).ToString();
        string difficulty = mediator.GetDefenseItemTypeDifficulty().ToString();
        ApplicationFacade.Instance.SendNotification("module_castle_enter_select_difficulty", vo, ((int)mediator.GetDefenseItemType()).ToString());
        garrisonCastleId = vo.garrisonCastleId;
    }

    public void retreateCastleNpcBattle(CastleInfoVO vo)
    {
        // Unlike getSelectDifficultyData_completedHandler, this pops the module stack rather than
        // closing the castle enter state, then reopens difficulty selection with the returned
        // castle data.
        ApplicationFacade.Instance.SendNotification("popModuleStack", false);

        CastleSelectDifficultMediator mediator = ApplicationFacade.Instance.RetrieveMediator("CastleSelectDifficultMediator") as CastleSelectDifficultMediator;
        string castleId = mediator.GetCastleId();
        string defenseType = ((int)mediator.GetDefenseItemType()).ToString();
        string difficulty = mediator.GetDefenseItemTypeDifficulty().ToString();
        ApplicationFacade.Instance.SendNotification("module_castle_enter_select_difficulty", vo, ((int)mediator.GetDefenseItemType()).ToString());

        garrisonCastleId = vo.garrisonCastleId;
    }
    #endregion


    #region declare war 宣战
    public void declareWar(string castleId)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "CastleService.declareWar");
        dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("subEvent", subEvent);
        dic.Add("castleId", castleId);
        // declareWar, claim, upgradeGarrison and upgradeNPC all reuse
        // enterCastleState_completedHandler, so each success reopens the castle enter state with
        // the updated castle.
        DServerConnection.instance.Post<CastleInfoVO>("api/castle/declarewar.php", dic, enterCastleState_completedHandler);
    }
    #endregion

    #region claim  占领
    public void claim(string castleId)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "CastleService.claim");
        dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("subEvent", subEvent);
        dic.Add("castleId", castleId);
        DServerConnection.instance.Post<CastleInfoVO>("api/castle/claim.php", dic, enterCastleState_completedHandler);
    }
    #endregion

    #region upgrade Garrison 部署公会支援
    public void upgradeGarrison(string castleId, string garrisonType)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "CastleService.garrison");
        dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("subEvent", subEvent);
        dic.Add("castleId", castleId);
        dic.Add("op", garrisonType);
        DServerConnection.instance.Post<CastleInfoVO>("api/castle/garrison.php", dic, enterCastleState_completedHandler);
    }
    #endregion


    #region upgrade NPC Garrison 升级 NPC Garrison
    public void upgradeNPC(string castleId, string type)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "CastleService.upgrade");
        dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("subEvent", subEvent);
        dic.Add("castleId", castleId);
        dic.Add("defenseType", type);
        DServerConnection.instance.Post<CastleInfoVO>("api/castle/upgrade.php", dic, enterCastleState_completedHandler);
    }
    #endregion

    #region get VS Info Npc
    public void getVSInfoNpc(string castleId, string type, string difficulty)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "VSService.getVSInfo");
        dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("subEvent", subEvent);
        dic.Add("castleId", castleId);
        dic.Add("defenseType", type);
        dic.Add("difficulty", difficulty);
        DServerConnection.instance.Post<VersusVO>("api/vs/getvsinfo.php", dic, getVSInfo_completedHandler);
    }
    #endregion

    #region get VS Info Garrison
    public void getVSInfoGarrison(string castleId)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "VSService.getVSInfo");
        dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("subEvent", subEvent);
        dic.Add("castleId", castleId);
        // The garrison variant sends the GARRISON defense type as its integer and an empty
        // difficulty, so both variants can share one handler.
        dic.Add("defenseType", ((int)CastleMarcher.DefenseItemTypeEnum.GARRISON).ToString());
        dic.Add("difficulty", string.Empty);
        DServerConnection.instance.Post<VersusVO>("api/vs/getvsinfo.php", dic, getVSInfo_completedHandler);
    }
    #endregion

    public void getVSInfo_completedHandler(VersusVO vo)
    {
        CastleSelectDifficultMediator mediator = ApplicationFacade.Instance.RetrieveMediator("CastleSelectDifficultMediator") as CastleSelectDifficultMediator;
        // The difficulty picker is closed if it is still visible, before either the versus
        // animation or the error dialog is shown.
        if (mediator.innerView.gameObject.activeInHierarchy == true)
        {
            mediator.Pop(true);
        }

        // A response with neither NPC nor garrison rivals shows the text under "castle.error.1";
        // closing that dialog runs ResetStatus.
        if (vo.rivalCastleNpc == null &&
            vo.rivalCastleGarrisons == null)
        {
            ConfirmationVO v = new ConfirmationVO(DataStr.getString("castle.error." + 1), "Tip", 1, this.ResetStatus);
            ApplicationFacade.Instance.SendNotification("showConfirmation", v);
        }
        else
        {
            ApplicationFacade.Instance.SendNotification("module_versus_anim", vo);
        }
    }

    #region castle npc battle
    public void castleNpcEncounter()
    {
        // Castle ID, defense type and difficulty all come from the difficulty picker, so this must
        // run while CastleSelectDifficultMediator is registered.
        CastleSelectDifficultMediator mediator = ApplicationFacade.Instance.RetrieveMediator("CastleSelectDifficultMediator") as CastleSelectDifficultMediator;
        string castleId = mediator.GetCastleId();
        string defenseType = ((int)mediator.GetDefenseItemType()).ToString();
        string difficulty = mediator.GetDefenseItemTypeDifficulty().ToString();
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "CastleService.castleBattle0");
        dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("subEvent", subEvent);
        dic.Add("castleId", castleId);
        dic.Add("defenseType", defenseType);
        dic.Add("difficulty", difficulty);
        DServerConnection.instance.Post<CastleSiegeEncounterBattleVO>("api/castle/castlebattle0.php", dic, costleNpcEncounter_completedHandler);
    }

    public void castleGarrisonEncounter(string uid)
    {
        // The garrison battle takes its castle ID from CastleEnterStateMediator instead, plus the
        // rival's uid.
        CastleEnterStateMediator mediator = ApplicationFacade.Instance.RetrieveMediator("CastleEnterStateMediator") as CastleEnterStateMediator;
        string castleId = mediator.GetCastleId().ToString();
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "CastleService.castleBattle1");
        dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("subEvent", subEvent);
        dic.Add("castleId", castleId);
        dic.Add("rivalUid", uid);
        DServerConnection.instance.Post<CastleSiegeEncounterBattleVO>("api/castle/castlebattle1.php", dic, costleGarrisonEncounter_completedHandler);
    }

    public void costleNpcEncounter_completedHandler(CastleSiegeEncounterBattleVO vo)
    {
        if (vo.success == true)
        {
            // Same check as HandleCastleStatus, written inline: a non-OK status shows the matching
            // error text, and only OK sends the battle info notification.
            CastleBaseVO.StatusCode status = (CastleBaseVO.StatusCode)vo.baseStatus;
            if (status != CastleBaseVO.StatusCode.OK)
            {
                ConfirmationVO v = new ConfirmationVO(DataStr.getString("castle.error." + vo.baseStatus), "Tip", 1, this.ResetStatus);
                ApplicationFacade.Instance.SendNotification("showConfirmation", v);
            }
            else
            {
                SendNotification("get_castle_siege_encounter_npc_battle_info_ok", vo);
            }
        }
    }

    public void costleGarrisonEncounter_completedHandler(CastleSiegeEncounterBattleVO vo)
    {
        if (vo.success == true)
        {
            CastleBaseVO.StatusCode status = (CastleBaseVO.StatusCode)vo.baseStatus;
            if (status != CastleBaseVO.StatusCode.OK)
            {
                ConfirmationVO v = new ConfirmationVO(DataStr.getString("castle.error." + vo.baseStatus), "Tip", 1, this.ResetStatus);
                ApplicationFacade.Instance.SendNotification("showConfirmation", v);
            }
            else
            {
                SendNotification("get_castle_siege_encounter_garrison_battle_info_ok", vo);
            }
        }
    }

    #endregion
    /// <summary>
    /// Callback that ResetStatus passes to getEnterCastleStatus: it closes the current module, then
    /// shows the refreshed castle state.
    /// </summary>
    public void popAndEnterCastle(CastleInfoVO vo)
    {
        ApplicationFacade.Instance.SendNotification("popModuleStack",false);
        enterCastleState_completedHandler(vo);
        garrisonCastleId = vo.garrisonCastleId;
    }
	public void enterCastleState_completedHandler(CastleInfoVO vo)
	{
		if (vo.success == true)
		{
            // A non-OK status shows an error instead of the module, but garrisonCastleId is still
            // updated from the response.
            if (HandleCastleStatus(vo.baseStatus) == true)
            {
                ApplicationFacade.Instance.SendNotification("module_castle_enter_state", vo);
            }
            garrisonCastleId = vo.garrisonCastleId;
		}
		else if (vo.code == 10103)
        {
            // Failed responses with code 10103 show the cannot-leave text formatted with the name
            // of the castle in garrisonCastleId, which still holds the value from an earlier
            // response because failures do not update it.
            ConfirmationVO con = new ConfirmationVO(string.Format(DataStr.getString("castle.garrison.cannotLeave"), CastleMarcher.GetCastleName(garrisonCastleId.ToString())), string.Empty, 1, null, false);
            this.SendNotification("showConfirmation", con);
        }
	}

    /// <summary>
    /// Returns true only for StatusCode.OK; any other value shows the string under "castle.error."
    /// plus the raw number, e.g. status 4 looks up "castle.error.4", with ResetStatus as the dialog
    /// callback.
    /// </summary>
    private bool HandleCastleStatus(int  status)
    {
        CastleBaseVO.StatusCode sta = (CastleBaseVO.StatusCode)status;
        if (sta != CastleBaseVO.StatusCode.OK)
        {
            ConfirmationVO v = new ConfirmationVO(DataStr.getString("castle.error." + status), "Tip", 1, this.ResetStatus);
            ApplicationFacade.Instance.SendNotification("showConfirmation", v);
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// The dialog result is ignored; closing it always re-requests the state of the castle held by
    /// CastleEnterStateMediator, and popAndEnterCastle pops the current module before showing it
    /// again.
    /// </summary>
    private void ResetStatus(bool ok)
    {
        CastleEnterStateMediator mediator = ApplicationFacade.Instance.RetrieveMediator("CastleEnterStateMediator") as CastleEnterStateMediator;
        string castleId = mediator.GetCastleId().ToString();
        getEnterCastleStatus(castleId, this.popAndEnterCastle);
    }

    #region castle fight NPC Boss

    /// <summary>
    /// continueFight defaults to 0 and is sent as "continue"; the child boss ID is sent as the
    /// difficulty.
    /// </summary>
    public void FightCastleBoss(CastleBossVO bossVO, ChildBossVO childVO, int continueFight = 0)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "CastleService.castleBattle2");
        dic.Add("castleId", bossVO.castleId);
        dic.Add("difficulty", childVO.childId.ToString());
        dic.Add("continue", continueFight.ToString());
        dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("subEvent", subEvent);
        DServerConnection.instance.Post<GuildBossBattle>("api/castle/castlebattle2.php", dic, FightCastleBossHandle);
    }

    private void FightCastleBossHandle(GuildBossBattle vo)
    {
        // A non-OK status shows the error dialog instead of opening the boss battle module.
        if (HandleCastleStatus(vo.baseStatus) == true)
        {
            SendNotification("module_castle_boss_battle", vo);
        }
    }
    #endregion
    #region ViewCastleBoss

    public void ViewCastleBoss(string castleId)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("action", "CastleService.viewBoss");
        dic.Add("castleId", castleId);
        dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("subEvent", subEvent);
        DServerConnection.instance.Post<CastleBossVO>("api/castle/viewboss.php", dic, ViewCastleBossHandler);
    }
    private void ViewCastleBossHandler(CastleBossVO vo)
    {
        SendNotification("module_castle_boss", vo);
    }
    #endregion

	public static Vector3 GetCastlePosition(int castleId)
	{
		Vector3 v = Vector3.zero;
		if (CastleSiegeProxy.castleSiegeDataPack != null)
		{
			foreach (GDS_CastleInfo _var in CastleSiegeProxy.castleSiegeDataPack.castleList)
			{
				if (_var != null && _var.id == castleId)
				{
					// Positions are stored as "x:y" and y is negated, so "120:45" gives (120, -45,
					// 0).
					string[] p = _var.position.Split(":"[0]);
					v.x = (float)Convert.ToInt32(p[0]);
					v.y = (float)( -Convert.ToInt32(p[1]));
					return v;
				}
			}
		}
		// An unknown castle ID, or no loaded definitions, returns Vector3.zero.
		return v;
	}

	public void getCastleRank()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("action", "CastleService.getRankList");
		dic.Add("eventId", castleSiegeEventID.ToString());
        dic.Add("subEvent", subEvent);

        // The ranking request posts to the shared gateway rather than an api/castle endpoint and
        // reads the response as the arena ranking VO.
        DServerConnection.instance.Post<ArenaRankingListVO>("gateway.php", dic, getCastleRank_completeHandler);
	}
    private void getCastleRank_completeHandler(ArenaRankingListVO vo)
    {
        if (vo.success == true)
        {
            SendNotification("module_castle_siege_rank_response", vo);
        }
    }
}
