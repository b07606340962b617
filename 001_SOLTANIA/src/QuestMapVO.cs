/*
 * Defines shared position and lock data for maps, the quest map that adds progress and event info,
 * and the reply that lists maps.
 */
using System;

/// <summary>
/// 地图/迷宫/城池基类
/// </summary>
public class CityBaseVO
{
    public string id;
    public string mapType;
    public int x;
    public int y;
    public bool locked;
    public int imageType;
    /// <summary>
    /// countdown defaults to -1 when the data leaves it unset.
    /// </summary>
    public int countdown = -1;
}

[System.Serializable]
public class CityEvent_DynamicMapData
{
    public string name;
    public string cityIconName;
    public string eventIconName;
    public int hideCountdown;
    public bool hasEnded;
    /// <summary>
    /// hideDurtion defaults to 60 when the data leaves it unset.
    /// </summary>
    public int hideDurtion = 60;
}

public class QuestMapVO : CityBaseVO
{
    public int stepProgress;
    public int cardProgress;
    public int current_card;
    public int total_card;
    public CrestSetting crest;
    public int bossStatus;
    public CityEvent_DynamicMapData extraMapInfo;
}

/// <summary>
/// 前置地图 地图列表返回值实体
/// </summary>
public class MapListVO : BaseVO
{
    public QuestMapVO[] maps;
    public BossItemVO[] bossList;
}
