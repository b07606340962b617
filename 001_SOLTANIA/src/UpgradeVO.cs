/*
 * Upgrade payload that pairs a versioned GDSVO table set with a versioned string-keyed dictionary
 * under str.
 */
using System;
using System.Collections.Generic;

public class UpgradeVO : BaseVO
{
	public UP_GDSVO	gds;
	public UP_STRVO	str;
}

public class UP_GDSVO
{
	public string		version;
	public GDSVO		context;
}

public class UP_STRVO
{
	public string							version;
	public Dictionary<string, System.Object>		context;
}
