/*
 * Sends quest and city-event requests to the game server and turns each reply into a PureMVC
 * notification for the view layer. Most request methods build an action dictionary, choose a quest
 * or city-event endpoint from the QuestType, and post through DServerConnection with a typed
 * handler that receives the reply later. The only state kept is areaListVO, which holds the most
 * recent area list received.
 */
using System.Collections.Generic;
using ValnoVia.Core;
using PureMVC.Patterns;

public class QuestProxy : Proxy
{
	public new const string NAME = "QuestProxy";

	public const bool QUEST_SERVICE_POST = true;

	/// <summary>
	/// Replaced by every area-list reply, whichever type was requested, and null until the first
	/// one arrives.
	/// </summary>
	public AreaListVO areaListVO;

	public QuestProxy()
		: base("QuestProxy")
	{
	}

	public void GetMaps()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>
		{
			{ "action", "QuestService.getMaps" },
			{ "id", "0" }
		};
		DServerConnection.instance.Post<MapListVO>("api/quest/getmaps.php", dic, GetMapsComplteHandler);
	}

	private void GetMapsComplteHandler(MapListVO vo)
	{
		SendNotification("mapListReply", vo);
	}

	/// <summary>
	/// A city event sends the id under the key eventId, and every other type sends it under the key
	/// id. Both replies go to the same handler, so areaListVO does not record which kind it holds.
	/// </summary>
	public void GetAreas(string id, QuestType type)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		if (type == QuestType.cityEvent)
		{
			dictionary.Add("action", "CityEventService.getAreas");
			dictionary.Add("eventId", id);
			DServerConnection.instance.Post<AreaListVO>("api/cityevent/getareas.php", dictionary, GetAreasComplteHandler);
		}
		else
		{
			dictionary.Add("action", "QuestService.getAreas");
			dictionary.Add("id", id);
			DServerConnection.instance.Post<AreaListVO>("api/quest/getareas.php", dictionary, GetAreasComplteHandler);
		}
	}

	private void GetAreasComplteHandler(AreaListVO vo)
	{
		areaListVO = vo;
		SendNotification("areaListReply", vo);
	}

	public void GetCityEventRankRewards(string eventId, int type = 1)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>
		{
			{ "action", "CityEventService.getRankRewards" },
			{ "eventId", eventId },
			{ "type", type.ToString() }
		};
		DServerConnection.instance.Post<CityEventRankRewardsVO>("api/cityevent/getrankrewards.php", dic, GetCityEventRankRewardsComplete);
	}

	/// <summary>
	/// Posts to the same endpoint as GetCityEventLeadBoard; it differs only in the action value and
	/// the reply type it expects.
	/// </summary>
	public void GetCityEventResult(string eventId)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>
		{
			{ "action", "CityEventService.getRank" },
			{ "eventId", eventId }
		};
		DServerConnection.instance.Post<CityEventResultVO>("api/cityevent/getranklist.php", dic, GetCityEventResultComplete);
	}

	public void GetCityEventRankRewardsComplete(CityEventRankRewardsVO vo)
	{
		SendNotification("city_event_get_rank_rewards_list_reply", vo);
	}

	/// <summary>
	/// Replies without extraCityDetails are dropped, so listeners get no notification for them.
	/// </summary>
	public void GetCityEventResultComplete(CityEventResultVO vo)
	{
		if (vo.extraCityDetails != null)
		{
			SendNotification("cCityEventGetResultReply", vo);
		}
	}

	public void GetCityEventLeadBoard(string eventId)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>
		{
			{ "action", "CityEventService.getRankList" },
			{ "eventId", eventId }
		};
		DServerConnection.instance.Post<ArenaRankingListVO>("api/cityevent/getranklist.php", dic, GetCityEventLeadBoardComplete);
	}

	public void GetCityEventLeadBoardComplete(ArenaRankingListVO vo)
	{
		SendNotification("get_city_event_leadboard_reply", vo);
	}

	public void GetCityEventAlliacneLeadBoard(string eventId)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>
		{
			{ "action", "CityEventService.getAllianceRankList" },
			{ "eventId", eventId }
		};
		DServerConnection.instance.Post<CityEventAllianceLeaderBoardVO>("api/cityevent/getallianceranklist.php", dic, GetCityEventAllianceLeadBoardComplete);
	}

	public void GetCityEventAllianceLeadBoardComplete(CityEventAllianceLeaderBoardVO vo)
	{
		SendNotification("get_city_event_alliacne_leaderboard_replay", vo);
	}

	/// <summary>
	/// Both branches send ignoreRetry, which no other request in this proxy does.
	/// </summary>
	public void Move(string id, QuestType type)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("id", id);
		dictionary.Add("ignoreRetry", "true");
		if (type == QuestType.cityEvent)
		{
			dictionary.Add("action", "CityEventService.move");
			DServerConnection.instance.Post<QuestMoveVO>("api/cityevent/move.php", dictionary, MoveCompleteHandler);
		}
		else
		{
			dictionary.Add("action", "QuestService.move");
			DServerConnection.instance.Post<QuestMoveVO>("api/quest/move.php", dictionary, MoveCompleteHandler);
		}
	}

	private void MoveCompleteHandler(QuestMoveVO vo)
	{
		SendNotification("moveReply", vo);
	}

	/// <summary>
	/// The default QuestType.none, like every type other than cityEvent, goes to the quest
	/// endpoint.
	/// </summary>
	public void EnterQuest(string id, QuestType type = QuestType.none)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("id", id);
		if (type == QuestType.cityEvent)
		{
			dictionary.Add("action", "CityEventService.enter");
			DServerConnection.instance.Post<QuestEnterVO>("api/cityevent/enter.php", dictionary, EnterCompleteHandler);
		}
		else
		{
			dictionary.Add("action", "QuestService.enter");
			DServerConnection.instance.Post<QuestEnterVO>("api/quest/enter.php", dictionary, EnterCompleteHandler);
		}
	}

	/// <summary>
	/// A failed enter sends no notification, unlike the other handlers here, which forward every
	/// reply.
	/// </summary>
	private void EnterCompleteHandler(QuestEnterVO vo)
	{
		if (vo.success)
		{
			SendNotification("enterQuest", vo);
		}
	}

	/// <summary>
	/// Posts to gateway.php with eventId and areaId and shares EnterCompleteHandler with
	/// EnterQuest, so listeners get the same enterQuest notification from both.
	/// </summary>
	public void EnterCityEventQuest(string id, string areaId)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>
		{
			{ "action", "CityEventService.enter" },
			{ "eventId", id },
			{ "areaId", areaId }
		};
		DServerConnection.instance.Post<QuestEnterVO>("gateway.php", dic, EnterCompleteHandler);
	}

	public void ClaimQeustRewards(string id)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>
		{
			{ "action", "QuestService.claimFullReward" },
			{ "id", id }
		};
		DServerConnection.instance.Post<AreaListVO>("api/quest/claimfullreward.php", dic, ClaimQeustRewardsCB);
	}

	/// <summary>
	/// The area list in this reply is only forwarded and is not stored in areaListVO.
	/// </summary>
	private void ClaimQeustRewardsCB(AreaListVO vo)
	{
		SendNotification("questCompletionReward", vo);
	}
}
