/*
 * Describes one server with its id, language, player name, time since last login and status, plus
 * static helpers for display text. GetLanguageName loads a language-name table from a resource on
 * first use and falls back to "XX". GetDurationSinceLastLogin picks a localized phrase by elapsed
 * seconds, and GetWorldName looks up a localized name by world id. RealmsInfosVO and RealmSwitchVO
 * wrap a realm list and a switch result.
 */
using System;
using System.Collections.Generic;

public class RealmInfo
{
    //    服务器的基本信息
    //         | id                | Integer | 服务器id               |
    //         | name              | String  | 服务器姓名             |
    //         | language         | String  | 服务器语言             |
    //         | playerName       | String  | 当前登录角色的名字     |
    //         | SecondsSinceLastLogin | Integer | 上次登录角色的时间    |
    /// <summary>
    /// 服务器Id
    /// </summary>
    public int WorldID;

    /// <summary>
    /// 服务器语言
    /// </summary>
    public string Language;

    /// <summary>
    /// 当前登录角色的名字
    /// </summary>
    public string PlayerName;

    /// <summary>
    /// 上次登录距现在的时间 客户端显示时自己算数据
    /// </summary>
    public  int SecondsSinceLastLogin;

    public enum EWorldStatus
    {
        EWS_Disable,
        EWS_Maintenance,
        EWS_Smooth,
        EWS_Suspend
    }
    public  EWorldStatus WorldStatus;

    /// <summary>
    ///  码表
    /// </summary>
    static Dictionary<string, string> LanguagesName = new Dictionary<string, string>();

    // 留下来吧,如果空了直接返回XX，XX长度不会变
    static void InitLanguagesName()
    {
        // Loads only while the table is empty. If the resource is missing, the table stays empty,
        // and the load is tried again on the next call.
        if (LanguagesName.Count == 0)
        {
            UnityEngine.TextAsset testAssets = UnityEngine.Resources.Load("Lang/options", typeof(UnityEngine.TextAsset)) as UnityEngine.TextAsset;
            if (testAssets == null)
            {
                HDebug.Log("fuck, I can not get the language testAssets: ");
                return;
            }
            // The table becomes the lang map read from the resource text.
            AppLangVO vo = JsonFx.Json.JsonReader.Deserialize<AppLangVO>(testAssets.text);
            LanguagesName = vo.lang;
        }
    }

    public static string GetLanguageName(string language)
    {
        var returnName = "XX";
        if (LanguagesName.Count == 0)
        {
            InitLanguagesName();
        }
        // TryGetValue sets returnName to null on a miss, so "XX" has to be assigned again
        // afterward.
        bool IsGet = LanguagesName.TryGetValue(language, out returnName);
        if (!IsGet)
            returnName = "XX";
        return returnName;
    }

    // 服务器上次登陆时间显示的格式处理
    public static string GetDurationSinceLastLogin(long secondsSinceLastLogin)
    {
        // Each threshold is strictly greater than: 777600 seconds is nine days, 86400 is one day
        // and 3600 is one hour. For example 90000 gives daysAgo 1, 7200 gives hourAgo 2, and
        // exactly 86400 falls to the hour branch with 24.
        if (secondsSinceLastLogin > 777600)
		{
			return DataStr.getString("guild.members.lastLogin_ago3");
		}
		else if (secondsSinceLastLogin > 86400)
		{
            // Integer division truncates, so 172000 seconds still reads as 1 day.
            int daysAgo = (int)(secondsSinceLastLogin / 86400);
			return DataStr.getString("guild.members.lastLogin_ago", daysAgo);
		}
		else if (secondsSinceLastLogin > 3600)
		{
            int hourAgo = (int)(secondsSinceLastLogin / 3600);
			return DataStr.getString("guild.members.lastLogin_ago2", hourAgo);
		}
		else
		{
			return DataStr.getString("guild.members.lastLogin_0");
		}
    }

    // 得到现有服务器的显示名称
    public static string GetWorldName(int worldID)
    {
        // The key is "world.name." followed by the id, so world 3 reads "world.name.3".
        return DataStr.getString("world.name." + worldID);
    }
}

public class RealmsInfosVO : BaseVO
{
    public RealmInfo[] RealmsInfo;
}

public class RealmSwitchVO : BaseVO
{
    // 送哪个服务器
    public int world;
    public int Result;
    public RealmInfo.EWorldStatus WorldStatus;
}
