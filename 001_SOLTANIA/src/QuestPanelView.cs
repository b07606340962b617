/*
 * The quest map. ShowMapList places one MapListItemView per city (named "map_<id>") on the
 * scrolling map and can centre one of them; ShowAreaList opens a city's areas beside it, with the
 * city-event details for an event city, or otherwise the city's full-collection reward and, while
 * the server marks it claimable, its claim button; ShowGuildBossView opens a guild's boss list
 * instead. The city-event leaderboards, rank rewards and result open in their dialogs. Cities are
 * placed in 1136x768 design-screen units (XRatio and YRatio scale them to the UI root). Area clicks
 * reach itemClickHandler; claim and the guild boss commands reach actionEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ValnoVia.Core;

public class QuestPanelView : MonoBehaviour
{
	/// <summary>
	/// AreaListVO.claimFullRewards of a full-collection reward that can be claimed.
	/// </summary>
	public const int FULL_REWARD_CLAIMABLE = 1;

	public static float XRatio
	{
		get { return UIRoot.screenWidth / ScreenAdapter.DesignWidth; }
	}

	public static float YRatio
	{
		get { return UIRoot.screenHeight / ScreenAdapter.DesignHeight; }
	}

	public event EventHandler<EventArgs> itemClickHandler;
	public IActionHandler actionEvent;

	public UIDraggablePanel mapPanel;
	public MapListItemView mapItemPrefab;

	public GameObject areaPanel;
	public UILabel areaTitle;
	public UILabel playerAP;
	public AreaListView areaListView;
	public CityEventCityDetailsView cityEventDetails;
	public GameObject fullRewardRoot;
	public CommonReward fullRewardPrefab;
	public float fullRewardSpace = 80f;
	public GameObject claimButton;

	public GuildBossListView guildBossListView;
	public GameObject guildBossCloseButton;

	public CityEventRankingDialog rankingDialog;
	public CityEventResultDialogNew resultDialog;

	private List<MapListItemView> mapItems = new List<MapListItemView>();
	private string currentMapID = string.Empty;

	void Awake()
	{
		rankingDialog.gameObject.SetActive(false);
		resultDialog.gameObject.SetActive(false);
		areaListView.listItemClickHandler += OnAreaClick;
		UIEventListener.Get(claimButton).onClick = OnClaimClick;
		UIEventListener.Get(guildBossCloseButton).onClick = OnCloseGuildBoss;
	}

	public string GetCurrentMapID()
	{
		return currentMapID;
	}

	public void ShowMapList(QuestMapVO[] maps, Action<object> clickHandler, string focusCityId)
	{
		areaPanel.SetActive(false);
		guildBossListView.gameObject.SetActive(false);
		for (int i = mapItems.Count; i < maps.Length; i++)
		{
			MapListItemView item = Instantiate(mapItemPrefab) as MapListItemView;
			item.transform.parent = mapPanel.transform;
			item.transform.localScale = Vector3.one;
			mapItems.Add(item);
		}
		for (int i = 0; i < mapItems.Count; i++)
		{
			MapListItemView item = mapItems[i];
			item.gameObject.SetActive(i < maps.Length);
			if (i >= maps.Length)
			{
				continue;
			}
			item.gameObject.name = "map_" + maps[i].id;
			item.clickHandler = clickHandler;
			item.SetContent(maps[i]);
			if (maps[i].id == focusCityId && item.gameObject.activeSelf)
			{
				FocusOn(item);
			}
		}
	}

	/// <summary>
	/// Scrolls the map so the city sits in the middle, then keeps the map inside its bounds.
	/// </summary>
	void FocusOn(MapListItemView item)
	{
		mapPanel.MoveRelative(-item.transform.localPosition - mapPanel.transform.localPosition);
		mapPanel.RestrictWithinBounds(true);
		item.PlayAnim(true);
	}

	public void RefreshGuildMap()
	{
		foreach (MapListItemView item in mapItems)
		{
			if (item.gameObject.activeSelf)
			{
				item.RefreshGuildMap();
			}
		}
	}

	public void ShowAreaList(AreaListVO vo)
	{
		currentMapID = vo.id;
		guildBossListView.gameObject.SetActive(false);
		areaPanel.SetActive(true);
		bool cityEvent = vo.type == QuestType.cityEvent && vo.extraCityDetails != null;
		areaTitle.text = cityEvent ? vo.extraCityDetails.name : DataStr.getString("quest.map.name." + vo.id);
		cityEventDetails.gameObject.SetActive(cityEvent);
		fullRewardRoot.SetActive(!cityEvent);
		if (cityEvent)
		{
			cityEventDetails.SetContent(vo);
		}
		else
		{
			ShowFullRewards(vo);
		}
		areaListView.createItems(vo);
	}

	void ShowFullRewards(AreaListVO vo)
	{
		PrideRo.Utils.clearAllChild(fullRewardRoot.transform);
		QuestRewardNewVO[] rewards = vo.newCollectFullRewards ?? new QuestRewardNewVO[0];
		for (int i = 0; i < rewards.Length; i++)
		{
			CommonReward reward = Instantiate(fullRewardPrefab) as CommonReward;
			reward.transform.parent = fullRewardRoot.transform;
			reward.transform.localScale = Vector3.one;
			reward.transform.localPosition = new Vector3(i * fullRewardSpace, 0f, 0f);
			reward.SetContent(rewards[i]);
		}
		claimButton.SetActive(rewards.Length > 0 && (int)vo.claimFullRewards == FULL_REWARD_CLAIMABLE);
	}

	/// <summary>
	/// The answer to a claim: once claimed, the reward cannot be claimed again.
	/// </summary>
	public void RefreshClaimStatus(AreaListVO outline)
	{
		if (outline != null && outline.success)
		{
			claimButton.SetActive(false);
		}
	}

	public void SetPlayerInfo(PlayerInfo info)
	{
		if (info != null)
		{
			playerAP.text = info.curAP + "/" + info.maxAP;
		}
	}

	public void ShowGuildBossView(GuildBossList vo)
	{
		areaPanel.SetActive(false);
		guildBossListView.gameObject.SetActive(true);
		guildBossListView.SetContent(vo, actionEvent);
	}

	public void ShowCityEventRankList(bool show, ArenaRankingListVO vo)
	{
		if (!show || vo == null)
		{
			rankingDialog.gameObject.SetActive(false);
			return;
		}
		vo.mergeSelfData();
		rankingDialog.setList(vo, string.Empty);
	}

	public void ShowCityEventAllianceRankList(CityEventAllianceLeaderBoardVO vo)
	{
		if (vo != null)
		{
			vo.mergeSelfData();
			rankingDialog.setList(vo, string.Empty);
		}
	}

	public void ShowCityEventRankRewards(bool show, CityEventRankRewardsVO vo)
	{
		if (show && vo != null)
		{
			cityEventDetails.ShowRankRewardsList(vo);
		}
	}

	public void ShowCityEventResult(bool show, CityEventResultVO vo)
	{
		if (show && vo != null)
		{
			resultDialog.ShowResult(vo);
		}
		else
		{
			resultDialog.show(false);
		}
	}

	/// <summary>
	/// The object of this panel tagged or named key, for the tutorial's hint.
	/// </summary>
	public GameObject PingFTE(string key)
	{
		foreach (Transform t in GetComponentsInChildren<Transform>())
		{
			if (t.gameObject.tag == key || t.name == key)
			{
				return t.gameObject;
			}
		}
		return null;
	}

	void OnAreaClick(object target, EventArgs args)
	{
		if (itemClickHandler != null)
		{
			itemClickHandler(target, args);
		}
	}

	void OnClaimClick(GameObject obj)
	{
		if (actionEvent != null)
		{
			actionEvent.handleAction("claim", currentMapID, this);
		}
	}

	void OnCloseGuildBoss(GameObject obj)
	{
		guildBossListView.gameObject.SetActive(false);
		if (actionEvent != null)
		{
			actionEvent.handleAction("OnCloseGuildBoss", null, this);
		}
	}
}
