/*
 * Holds a PVP result with its rival, winner, scored rows and special items. Result rows get date
 * and time-of-day formatting helpers through PVPBaseVO.
 */
using System;


public class PVPResultVO :BaseVO
{

    public string rivalName;
	public string winner;
    public ResultRowVO[] thirdResult;
    public SpecialItemVO specialItems;
    public PVPResultVO()
	{
	}
}

public class ResultRowVO:PVPBaseVO
{
    public string type;
    public float point;
    public int streakBonus;
}

public class ResultExtVO : PVPBaseVO
{
    public string key;
    public string val;
}

public class PVPBaseVO
{
    public PVPBaseVO()
    {

    }
    /// <summary>
    /// Index 0 is padding, so DateTime.Month values 1 to 12 index their names directly.
    /// </summary>
    private static String[] M_KEY = { "0", "Jan" , "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
    public DateTime str2DataTime(string s)
    {
        // The input must match this layout exactly; any other layout makes ParseExact throw a
        // FormatException.
        DateTime df = DateTime.ParseExact(s, "yyyy-MM-dd HH:mm:ss", null);
        return df;
    }
    public string strMonthDate(string s)
    {
        DateTime df = DateTime.ParseExact(s, "yyyy-MM-dd HH:mm:ss", null);
        return M_KEY[df.Month] + " " + df.Day;
    }
    /// <summary>
    /// Formats seconds as hours:minutes:seconds with hours wrapped at 24. For example, 90061 is 25
    /// hours, 1 minute and 1 second, shown as "1:01:01".
    /// </summary>
    public string ts2HMS(long ts)
    {
        long h = ts / 3600;
        h = h % 24;
        ts = ts % 3600;
        long m = ts / 60;
        long s = ts % 60;
        return string.Format("{0}:{1:00}:{2:00}", h, m, s);
    }
}
