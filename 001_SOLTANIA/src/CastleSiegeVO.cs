public class CastleSiegeVO : BaseVO
{
	public UserCastle userCastle;			// 用户所处的城堡
	public CastleGDS castleGDS;             // 静态数据
	public int newEventId;					// CastleRoute的ID，直接跳转同样强制客户端展示攻城战模块
	public CastleBaseInfoVO[] castles;		// 展示用到的CastleInfo
	public int eventLeftSecs;				// 活动剩余时间（s）
}

// 城堡模块的静态数据
public class CastleGDS
{
	public CastleCommon castleCommon;           // 城堡共用子活动
	public GDS_CastleInfo[] castleList;			// 城堡列表
	public GDS_CastleRoute[] castleRoute;		// 被攻击的城堡的行走路线
	public GDS_CastleWayPoint[] castleWayPoints;// 每个城堡可能被移动的路线
}

// 子活动的静态信息
public class GDS_CastleInfo
{
	public int id;
	public int type;					// 可能使用的更新策略
	public string img;					// 图
	public string name;					// 名字
	public int territory;				// 所属领土
	public string position;				// 位置 以分号分隔的位置数值
	public string sceneName;            // 场景地图
}

public class GDS_CastleRoute
{
	public int eventId; // 被引导到该活动入口
	public int id;
	public int castleId_1; // 参战城堡ID_1
	public int castleId_2; // 参战城堡ID_2
	public int step; // 步数
	public string wayPoints; // 可移动的路线上的点（实用的ID记录）
}

// 城堡的临时信息
public class UserCastle
{
	public string from;					// 上一个途经的
	public string to;					// 下一个要去的
	public int step;					// 当前步数（客户端来维护）
	public int totalSteps;				// 当前到下一个城堡需要的总步数
	public string destination;			// 最终目的地
	public int totalMovedSteps;			// 当前已经走了的总步数
	public int totalStepsToDest; // 移动到命令指定的终点需要的总步数
	public string subEvent;				// 子活动信息
	public int moveType; // 移动类型 1.正常移动 2.鲁斯之脚
}

public class GDS_CastleWayPoint
{
	public string id;           // 公式
	public int x;				// 第一个点
	public int y;				// 第二个点
}

// 城堡共用子活动的静态数据
public class CastleCommon {
    public float claimNum;
    public float siegeTime;
    public float combatTime;
    public float recoveryTime;
    public float claimTime;
    public float protectionTime;
    public float injuryTime;
    public float centerFactor;
}
