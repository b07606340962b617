/*
 * Holds the four integer ids that make up a guild crest (style, base color, primary color,
 * emblem), with field-wise comparison, copy-in and logging. Instances are mutable and are passed
 * around by reference, so a caller that needs a snapshot must build a new one.
 */
using UnityEngine;

public class CrestSetting {
	
	public int crestStyleId;
	public int crestBaseColor;
	public int crestPrimaryColor;
	public int crestEmblem;

	public CrestSetting(int basecol, int pricol, int emblem, int styleid)
	{
		crestStyleId = styleid;
		crestBaseColor = basecol;
		crestPrimaryColor	= pricol;
		crestEmblem = emblem;
	}

	public CrestSetting()
	{
		crestStyleId = 0;
		crestBaseColor = 0;
		crestPrimaryColor	= 0;
		crestEmblem = 0;	
	}

	/// <summary>
	/// True only when all four ids match; other must be non-null, since its fields are read
	/// directly.
	/// </summary>
	public bool IsEqual(CrestSetting other)
	{
		return (crestStyleId == other.crestStyleId && crestBaseColor == other.crestBaseColor && crestPrimaryColor == other.crestPrimaryColor && crestEmblem == other.crestEmblem);
	}

	public void Log()
	{
		HDebug.Log("Style:" + crestStyleId + ", base: " + crestBaseColor + ", primary: " + crestPrimaryColor + ", emblem:" + crestEmblem);
	}
	
	/// <summary>
	/// Copies other's ids into this existing instance, so anything already holding a reference to
	/// it sees the new values.
	/// </summary>
	public void Clone(CrestSetting other)
	{
		crestStyleId = other.crestStyleId;
		crestBaseColor = other.crestBaseColor;
		crestPrimaryColor	= other.crestPrimaryColor;
		crestEmblem = other.crestEmblem;
	}
}
