/*
 * Keeps the player's march state on the castle world map: the current path segment (start, end,
 * step, segment length), the final destination, and the steps moved and the total steps across the
 * whole route. SetContent loads this state from a CastleSiegeVO and stores the shared castle table
 * in s_CastleGDS. It then builds a CastleRoute under the sibling "RouteRoot" and places the
 * marcher. SetCastleDestination rebuilds the route when the destination changes, and Update copies
 * the fields back into CastleWorldMapView.castleVo every frame. MarchRequest and SaveDest send the
 * segment and totals to CastleSiegeProxy, and MarchRequestSucc applies the server's reply. The
 * static lookups and the Dijkstra graph read s_CastleGDS.
 */
using UnityEngine;
using System.Collections.Generic;

public class CastleMarcher : MonoBehaviour
{
	public CastleRoute castleRoutePrefab;
	public CastleRoute curRoute;
	
	private string reachedCastleID;
	
	public UISprite charSprite;
	public CastleWorldMapView worldParent;
	
	#region dijkstra
	
	public CastleSiege.Dijkstra castleDijkstra;
	public Dictionary<string, CastleSiege.Node> s_NodesDict = new Dictionary<string, CastleSiege.Node>();
	/// <summary>
	/// Static, so every instance and the static lookups share one table; SetContent replaces it
	/// only when the incoming VO carries one.
	/// </summary>
	public static CastleGDS s_CastleGDS;
	public List<CastleSiege.Node> NodeList = new List<CastleSiege.Node>();
	public List<CastleSiege.Edge> EdgeList = new List<CastleSiege.Edge>();
	#endregion
	
	#region 行军信息
	private string curPathStart = string.Empty;
	private string curPathEnd = string.Empty;
	private string curRouteTerminal;
	private int curPathStep;
	private int curPathTotalStep;
	/// <summary>
	/// Whole-route totals, not per segment; both are sent as strings with march and destination
	/// requests and drive GetMoveProgress.
	/// </summary>
	private int TotalStepsToDest;
	private int TotalMovedStep;
	public enum MarcherMode
	{
		IN_WORLDMAP = 0,
		IN_MARCHING,
		MAX,
	}
	public MarcherMode  marchMode = MarcherMode.IN_WORLDMAP;
	public enum DefenseItemTypeEnum { WALL = 0, GUARDS, GARRISON }
	private string curWayPointID = string.Empty;
	
	#endregion
	
	void Awake()
	{
	}
	
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Writing back every frame keeps castleVo.userCastle equal to the local march fields, so
		// code reading the VO sees the latest destination and steps.
		UpdateMarcherRouteInfo();
	}
	
	#region route
	
	public Vector3 Pos
	{
		get {return transform.localPosition;}
	}
	
	public string Terminal{
		get { return curRouteTerminal; }
		// Assigning Terminal goes through SetCastleDestination, so it rebuilds the route;
		// UpdateRouteTerminal changes the field without rebuilding.
		set { SetCastleDestination(value); }
	}
	
	public string GetUserDestination()
	{
		return curRouteTerminal;
	}
		
	public void UpdateRouteTerminal(string termi)
	{
		curRouteTerminal = termi;
	}
	
	public void SetCastleDestination(string to)
	{
		// A rebuild happens only for a different destination, or when the current terminal is "0",
		// which forces a rebuild even for the same value.
		if (to != curRouteTerminal || curRouteTerminal == "0")
		{
			// Moved steps restart at zero for the new destination; the route is then rebuilt from
			// the current segment, and TotalStepsToDest is read from that new route.
			TotalMovedStep = 0;
			UpdateRouteTerminal(to);
			CreateMarcherRoute(curPathStart, curPathEnd, curRouteTerminal, curPathStep, curPathTotalStep);
			CalcTotalStepsToDest();			
			// A segment end of "0" is replaced by the new terminal, so the next
			// UpdateMarcherRouteInfo writes a real end id.
			if (curPathEnd == "0")
			{
				curPathEnd = curRouteTerminal;
			}
			if (marchMode == MarcherMode.IN_WORLDMAP)
			{
				ApplicationFacade.Instance.SendNotification("showSideToolBarByTag", "castle_worldmap_march");
				// GetCastleType returns -1 for an unknown id, so only a known type-0 castle or no
				// castle hides the enter button here.
				if (string.IsNullOrEmpty(reachedCastleID) || GetCastleType(reachedCastleID) == 0)
				{
					ApplicationFacade.Instance.SendNotification("hideSideToolBarByTag", "castle_worldmap_enter");
				}
			}
		}
	}
	
	public void ReachedCastle(string castleid)
	{
		reachedCastleID = castleid;
		if (marchMode == MarcherMode.IN_WORLDMAP)
		{
			if (!string.IsNullOrEmpty(reachedCastleID))
			{
				// While standing at a castle with no pending path, the march button is hidden.
				if (curRoute.GetCurPath() == null)
				{
					ShowToolBarByTag(false, "castle_worldmap_march");
				}
				
				int reachedCsType = GetCastleType(reachedCastleID);
				// Enter is offered only at type-1 castles, and only when no route is pending.
				if (reachedCsType == 1)
				{
					ShowToolBarByTag(!HasRoute(), "castle_worldmap_enter");
				}
				else
				{
					ShowToolBarByTag(false, "castle_worldmap_enter");
				}
			}
			else
			{
				// When not at any castle, march is shown and enter is hidden.
				ShowToolBarByTag(true, "castle_worldmap_march");
				ShowToolBarByTag(false, "castle_worldmap_enter");
			}
		}
	}
	
	private void ShowToolBarByTag(bool show, string tag)
	{
		if (string.IsNullOrEmpty(tag))
		{
			return;
		}
		if (show)
		{
			ApplicationFacade.Instance.SendNotification("showSideToolBarByTag", tag);
		}
		else
		{
			ApplicationFacade.Instance.SendNotification("hideSideToolBarByTag", tag);
		}
	}
	
	/// <summary>
	/// 路线不为空
	/// </summary>
	/// <returns></returns>
	public bool HasRoute()
	{
		return curRoute != null && curRoute.GetCurPath() != null;
	}
	
	/// <summary>
	/// 进入城堡
	/// </summary>
	public void EnterCastle()
	{
		CastleSiegeProxy csProxy = ApplicationFacade.Instance.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy;
		csProxy.getEnterCastleStatus(reachedCastleID, csProxy.popAndEnterCastle);
	}
	/// <summary>
	/// 是大门么
	/// </summary>
	/// <returns></returns>
	public static bool IsGate(string castleid)
	{
		if (s_CastleGDS.castleList != null && s_CastleGDS.castleList.Length > 0)
		{
			foreach (GDS_CastleInfo cInfo in s_CastleGDS.castleList)
			{
				if (cInfo.id.ToString() == castleid)
				{
					return cInfo.type == 0 ;
				}
			}
		}
		return true;
	}
	
		/// <summary>
	/// 获得城堡类型
	/// </summary>
	/// <returns></returns>
	public static int GetCastleType(string castleid)
	{
		if (s_CastleGDS.castleList != null && s_CastleGDS.castleList.Length > 0)
		{
			foreach (GDS_CastleInfo cInfo in s_CastleGDS.castleList)
			{
				if (cInfo.id.ToString() == castleid)
				{
					return cInfo.type;
				}
			}
		}
		return -1;
	}
	
	public void ShowRoute(bool show)
	{
		if (curRoute != null && curRoute.gameObject != null)
		{
			curRoute.gameObject.SetActive(show);
		}
	}
	
	/// <summary>
	/// 获得sceneName
	/// </summary>
	/// <param name="castleid"></param>
	/// <returns></returns>
	public static string GetCastleSceneName(string castleid)
	{
		if (s_CastleGDS.castleList != null && s_CastleGDS.castleList.Length > 0)
		{
			foreach (GDS_CastleInfo cInfo in s_CastleGDS.castleList)
			{
				if (cInfo.id.ToString() == castleid)
				{
					return cInfo.sceneName;
				}
			}
		}
		// Falls back to "castle_100" when the id is not found.
		return "castle_100";
	}
	
	public string ReachedCastleID
	{
		get{ return reachedCastleID;}
	}
	
	/// <summary>
	/// 删除route
	/// </summary>
	public void DestoryRoute()
	{
		// The route's own Destory runs before its GameObject is destroyed; nulling the field makes
		// the next CreateMarcherRoute instantiate a fresh prefab.
		if (curRoute != null)
		{
			curRoute.Destory();
			Destroy(curRoute.gameObject);
		}
		curRoute = null;
	}
	
	/// <summary>
	/// 创建route
	/// </summary>
	/// <param name="from"></param>
	/// <param name="to"></param>
	/// <param name="routeTerminal"></param>
	/// <param name="step"></param>
	/// <param name="totalStep"></param>
	public void CreateMarcherRoute(string from="", string to="", string routeTerminal="", int step = 0, int totalStep = 0)
	{
		//如果不为空，就删掉
		if (curRoute != null)
		{
			curRoute.Destory();
		}
		else
		{
			curRoute = Instantiate(castleRoutePrefab) as CastleRoute;
		}
		// The route is visible only in world-map mode; while marching it exists but stays hidden.
		curRoute.gameObject.SetActive(marchMode == MarcherMode.IN_WORLDMAP);
		
		// The route is parented under the marcher parent's child "RouteRoot", with its local
		// transform reset, so route and marcher share one coordinate space.
		curRoute.transform.parent = gameObject.transform.parent.Find("RouteRoot");
		curRoute.transform.localPosition = new Vector3(0,0,0);
		curRoute.transform.localScale = new Vector3(1,1,1);
		
		// CreateRoute receives this marcher, so the route can call back into it.
		curRoute.CreateRoute(this, from, to, routeTerminal, step, totalStep);
	}
	/// <summary>
	/// 设置部队位置
	/// </summary>
	/// <param name="vo"></param>
	public void SetMarcherPosition(CastleSiegeVO vo)
	{
		if (curRoute != null)
		{
			// The route computes the marcher's local position from userCastle, then updates its
			// drawn path from the same data.
			Vector3 pos = curRoute.GetMarcherPosition(vo.userCastle);
			gameObject.transform.localPosition = pos;
			curRoute.UpdatePath(vo.userCastle);
		}
	}
	
	/// <summary>
	/// 更新CurrentRoutInfo
	/// </summary>
	public void UpdateCurrentRoutInfo(UserCastle vo)
	{
		
		// Only a finished segment (step equals totalSteps) changes anything: the marcher now
		// stands at vo.to, so start and end both become vo.to and the step counts reset to 0.
		if (vo.step == vo.totalSteps)
		{
			curPathStart = vo.to;
			curPathEnd = vo.to;
			curPathStep = 0;
			curPathTotalStep = 0;
		}
	}
	
	public void UpdateMarcherRouteInfo()
	{
		// Nothing is written when no castleVo or userCastle exists yet.
		if (CastleWorldMapView.castleVo != null && CastleWorldMapView.castleVo.userCastle != null)
		{
			
			CastleWorldMapView.castleVo.userCastle.destination = curRouteTerminal;
			CastleWorldMapView.castleVo.userCastle.from = curPathStart;
			CastleWorldMapView.castleVo.userCastle.to = curPathEnd;
			CastleWorldMapView.castleVo.userCastle.step = curPathStep;
			CastleWorldMapView.castleVo.userCastle.totalSteps = curPathTotalStep;
			CastleWorldMapView.castleVo.userCastle.totalMovedSteps = TotalMovedStep;
			CastleWorldMapView.castleVo.userCastle.totalStepsToDest = TotalStepsToDest;
		}
	}

	
	/// <summary>
	/// 行军请求
	/// </summary>
	public void MarchRequest()
	{
		if (curRoute != null)
		{
			// No request is sent without a current path; the server receives the segment's origin
			// and terminal, the final destination, and both totals.
			if (HasRoute())
			{
				CastlePath vPath = curRoute.GetCurPath();
				string fromId = vPath.Origin;
				string toId = vPath.Terminal;
				CastleSiegeProxy csProxy = ApplicationFacade.Instance.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy;
				csProxy.march(fromId, toId, curRouteTerminal, TotalMovedStep.ToString(), TotalStepsToDest.ToString());
			}
		}
	}
	
	
	/// <summary>
	/// 保存目的地
	/// </summary>
	public void SaveDest()
	{
		if (curRoute != null)
		{
			if (HasRoute())
			{
				CastlePath vPath = curRoute.GetCurPath();
				string fromId = vPath.Origin;
				string toId = vPath.Terminal;
				CastleSiegeProxy csProxy = ApplicationFacade.Instance.RetrieveProxy("CastleSiegeProxy") as CastleSiegeProxy;
				// Same payload as MarchRequest, but it only changes the saved destination rather
				// than moving.
				csProxy.changeDestination(fromId, toId, curRouteTerminal, TotalMovedStep.ToString(), TotalStepsToDest.ToString());
			}
		}
	}
	
	/// <summary>
	/// 成功行军回包
	/// </summary>
	public CastleWalkVO MarchRequestSucc(CastleMoveVO vo)
	{
		CastleWalkVO cw = new CastleWalkVO();
		// Moved steps are clamped to the route total, so cw.step is at most 3: moved 10 of 12
		// gives 10 - 12 + 3 = 1, and arrival (12 of 12) gives 3.
		if (vo.userCastle.totalMovedSteps > vo.userCastle.totalStepsToDest)
		{
			vo.userCastle.totalMovedSteps = vo.userCastle.totalStepsToDest;
		}
		cw.step = vo.userCastle.totalMovedSteps - vo.userCastle.totalStepsToDest + 3;
		cw.moveSucc = vo.moveSucc;
		cw.type = vo.userCastle.moveType;
		// cw.step has already been taken from the reply's totals before this call; when the reply
		// shows the final segment finished, UpdateCurPathInfo zeroes both totals in the reply, so
		// TotalMovedStep below becomes 0.
		UpdateCurPathInfo(vo.userCastle);
		TotalMovedStep = vo.userCastle.totalMovedSteps;
		if (vo.userCastle.totalStepsToDest < TotalStepsToDest)
		{
			TotalStepsToDest = vo.userCastle.totalStepsToDest;
		}
		// curRoute must exist here; the route redraws from the reply's segment.
		curRoute.UpdatePath(vo.userCastle);
		cw.reachedCastleID = reachedCastleID;
		return cw;
	}
	
	private void CalcTotalStepsToDest()
	{
		// Requires curRoute; it is called only after CreateMarcherRoute.
		TotalStepsToDest = curRoute.GetRouteTotalSteps();
	}
	
	/// <summary>
	/// 行军
	/// </summary>
	/// <param name="to"></param>
	public void DoMarch(Vector3 to)
	{
		Vector3 from = gameObject.transform.localPosition;
		// A marcher at the local origin is treated as not yet placed and jumps straight to the
		// target; otherwise it tweens there over 1.2 s with sine easing.
		if (Mathf.Approximately(from.magnitude, 0))
		{
			gameObject.transform.localPosition = to;
		}
		else
		{
			// iTween calls the onupdate method by name on this GameObject, so renaming
			// ChangeMracherPosition breaks the animation.
			iTween.ValueTo (gameObject, 
				iTween.Hash(
					"from", from, "to", to,
	                "easetype",iTween.EaseType.easeInOutSine,
					"time", 1.2f,
	               	"onupdate", "ChangeMracherPosition"
					)
				);
		}
	}
	
	/// <summary>
	/// 改变部队位置
	/// </summary>
	/// <param name="value"></param>
	public void ChangeMracherPosition(Vector3 value)
	{
		// Receives each interpolated Vector3 from the tween started in DoMarch.
		gameObject.transform.localPosition = value;
	}
	
	/// <summary>
	/// [显示 / 隐藏]设置部队
	/// </summary>
	/// <param name="show"></param>
	public void ShowMarcher(bool show)
	{
		charSprite.gameObject.SetActive(show);
	}
	
	/// <summary>
	/// 显示route 和 marcher
	/// </summary>
	/// <param name="show"></param>
	public void Show(bool show)
	{
		ShowMarcher(show);
		ShowRoute(show);
	}
	
	#endregion
	
	#region content & route
	public void SetContent(CastleSiegeVO vo, CastleWorldMapView worldMap = null)
	{
		// The mode depends only on whether a world map view is passed; the marcher sprite is shown
		// only in world-map mode.
		if (worldMap != null)
		{
			marchMode = MarcherMode.IN_WORLDMAP;
		}
		else
		{
			marchMode = MarcherMode.IN_MARCHING;
		}
		
		ShowMarcher(marchMode == MarcherMode.IN_WORLDMAP);
		worldParent = worldMap;
		if (vo.castleGDS != null)
		{
			s_CastleGDS = vo.castleGDS;
		}
		// Path info must be loaded before the route is created and the marcher positioned, because
		// both read these fields.
		UpdateCurPathInfo(vo.userCastle);
		// UpdateCurPathInfo copies the destination; when the destination is empty, the segment end
		// becomes the terminal.
		if (string.IsNullOrEmpty(curRouteTerminal))
		{
			curRouteTerminal = curPathEnd;
		}
		CreateMarcherRoute(curPathStart, curPathEnd, curRouteTerminal, curPathStep, curPathTotalStep);
		SetMarcherPosition(vo);
	}
	
	private void UpdateCurPathInfo(UserCastle uv)
	{
		curRouteTerminal = uv.destination;
		curPathStart = uv.from;
		curPathEnd = uv.to;
		curPathStep = uv.step;
		curPathTotalStep = uv.totalSteps;
		// Arrival at the final destination (segment end is the destination and step equals a
		// nonzero total) zeroes both totals in the caller's object as well as locally.
		if (curPathEnd == curRouteTerminal && curPathStep > 0 && curPathTotalStep == curPathStep)
		{
			uv.totalStepsToDest = 0;
			uv.totalMovedSteps = 0;
		}
		TotalMovedStep = uv.totalMovedSteps;
		TotalStepsToDest = uv.totalStepsToDest;
	}
	#endregion
	
	#region dijkstra
	/// <summary>
	/// Each castle becomes a node keyed by its id string, and each route becomes two directed edges
	/// weighted by its step count; Dictionary.Add throws on a duplicate id, and an edge naming an
	/// id without a node throws KeyNotFoundException.
	/// </summary>
	public void InitDijkstar()
	{
		if (s_CastleGDS != null)
		{
			if (s_CastleGDS.castleList != null && s_CastleGDS.castleList.Length > 0)
			{
				foreach (GDS_CastleInfo cInfo in s_CastleGDS.castleList)
				{
					HDebug.Log("Node:" + cInfo.id.ToString());
					s_NodesDict.Add(cInfo.id.ToString(), new CastleSiege.Node(cInfo.id.ToString()));
					NodeList.Add(s_NodesDict[cInfo.id.ToString()]);
				}
			}
			if (s_CastleGDS.castleRoute != null && s_CastleGDS.castleRoute.Length > 0)
			{
				foreach (GDS_CastleRoute cRoute in s_CastleGDS.castleRoute)
				{
					HDebug.Log("castleID: " + cRoute.castleId_1.ToString() + ", " + cRoute.castleId_2.ToString());
					EdgeList.Add(new CastleSiege.Edge(s_NodesDict[cRoute.castleId_1.ToString()], s_NodesDict[cRoute.castleId_2.ToString()], cRoute.step));
					EdgeList.Add(new CastleSiege.Edge(s_NodesDict[cRoute.castleId_2.ToString()], s_NodesDict[cRoute.castleId_1.ToString()], cRoute.step));
				}
			}
		}
	}
	
	/// <summary>
	/// 获得寻路Dijkstra
	/// </summary>
	/// <returns></returns>
	public CastleSiege.Dijkstra GetCurDijkstra()
	{
		// The previous graph is destroyed and the node dictionary cleared before rebuilding, so
		// InitDijkstar's Add calls do not collide with old keys.
		if (castleDijkstra != null)
		{
			castleDijkstra.Destory();
			castleDijkstra = null;
			s_NodesDict.Clear();
		}
		InitDijkstar();
		castleDijkstra = new CastleSiege.Dijkstra(EdgeList, NodeList);
		return castleDijkstra;
	}
	
	#endregion
	
	
	#region 无用逻辑
	
	public int GetMoveProgress()
	{
		// Percent of the route done, rounded down: 3 of 8 steps gives 37; with no total it reports
		// 100.
		if (TotalStepsToDest > 0)
		{
			float progress = TotalMovedStep * 100f / TotalStepsToDest ;
			return (int)Mathf.Floor(progress);
		}
		return 100;
	}
	#endregion
	#region  繁琐功能函数
	/// <summary>
	/// 获得城堡名字
	/// </summary>
	/// <param name="castleId"></param>
	/// <returns></returns>
	public static string GetCastleName(string castleId)
	{
		string szCastleName = string.Empty;
		if (s_CastleGDS != null && s_CastleGDS.castleList != null && s_CastleGDS.castleList.Length > 0)
		{
			foreach (GDS_CastleInfo cInfo in s_CastleGDS.castleList)
			{
				// The loop does not stop at a match, so the last matching entry wins; an unknown
				// id yields an empty string.
				if (cInfo.id.ToString() == castleId)
				{
					szCastleName = DataStr.getString(cInfo.name);
				}
			}
		}
		return szCastleName;
	}
	
	/// <summary>
	/// 获得目的地的城堡名称
	/// </summary>
	/// <returns></returns>
	public string GetTerminalCastleName()
	{
		return GetCastleName(curRouteTerminal);
	}
	/// <summary>
	/// 获得阵营名字
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public static string GetFactionName(int id)
	{
		// Ids are zero-padded to two digits: 5 becomes "castle.factionName_05".
		string szKey = "castle.factionName_" + id.ToString("00");
		return DataStr.getString(szKey);
	}
	
	/// <summary>
	/// 获得城堡状态描述
	/// </summary>
	/// <param name="state"></param>
	/// <returns></returns>
	public static string GetCastleStateDescription(int state)
	{
		// Same padding as faction names: state 3 reads "castle.view.state_03".
		string szKey = "castle.view.state_" + state.ToString("00");
		return DataStr.getString(szKey);
	}
	
	public static string GetCastleStateSprite(int state)
	{
		return "castle_state_" + state;
	}
	
	public static string GetCastleCityLigthSpriteName(int territory)
	{
		return "castle_city_light_" + territory.ToString();
	}
	
	public static string GetCastleCitySpriteName(int territory)
	{
		return "castle_city_" + territory.ToString();
	}
	
	/// <summary>
	/// 获得城堡所属，新增野，占位符
	/// </summary>
	/// <param name="clan"></param>
	/// <param name="small"></param>
	/// <returns></returns>
	public static string GetCastleClanSprite(int clan, bool small = true)
	{
		string s;
		if (small == true)
		{
			// The clan number is inserted unpadded, with suffix "_s" for small and "_big"
			// otherwise.
			s = string.Format("castle_clan_{0}_s", clan);
		}
		else
		{
			s = string.Format("castle_clan_{0}_big", clan);
		}
		return s;
	}
	
	public static float GetStateLeftTime(int state,float startTime)
	{
		return startTime;
	}
	
	
	public static float GetStateDurationTime(CastleStatus state)
	{
		float retValue = 0;
		if (state == CastleStatus.PREPARE)
		{
			retValue = CastleSiegeProxy.castleSiegeDataPack.castleCommon.siegeTime;
		}
		else if (state == CastleStatus.COMBAT)
		{
			retValue = CastleSiegeProxy.castleSiegeDataPack.castleCommon.combatTime;
		}
		else if (state == CastleStatus.RECOVER)
		{
			retValue = CastleSiegeProxy.castleSiegeDataPack.castleCommon.recoveryTime;
		}
		else if (state == CastleStatus.CLAIMING)
		{
			retValue = CastleSiegeProxy.castleSiegeDataPack.castleCommon.claimTime;
		}
		else if (state == CastleStatus.PROTECTION)
		{
			retValue = CastleSiegeProxy.castleSiegeDataPack.castleCommon.protectionTime;
		}
		else
		{
			retValue = 0;
		}
		// The configured values are multiplied by 3600, converting hours to seconds: 2 becomes
		// 7200. States without a setting give 0.
		return retValue * 3600;
	}
	#endregion
}
