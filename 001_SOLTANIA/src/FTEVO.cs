/*
 * Describes FTE scripts as plain data. FTEConfigVO holds an array of stages, each FTEStageVO holds
 * its FTEStepVO steps, and each step lists its trigger events, the object to hint, message text,
 * arrow direction, delay and the commands to send on exit. Server values sit in string-keyed
 * dictionaries at both stage and step level. FTECompleteVO carries an FTEId, and FTEServerDataVO
 * carries a loose dictionary of server data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FTEStepVO
{
	public string stepID;
	public string[] triggerEvents;
	/// <summary>
	/// A new step starts with these non-zero values unless they are set: hintHead true, an empty
	/// fteRewardCardID, dragAnimDelay 1.0 and fte_350 -1.
	/// </summary>
	public bool hintHead = true;
	public string hintObject;
	public string hintObjectTag;
	public string tagIndex;
	public float[] expandHintRect;
	public float[] offsetHintRect;
	public string highlightSprite;
	public string[] hintObjectLight;
	public string lightenObjectTag;
	public string lightenTagIndex;
	public string fteRewardCardID = string.Empty;
	public int arrowDir;
	public string hintMsg;
	public string[] hintMsgSupplement;
	public float delay;
	public bool clearMaskColor;
	public string gotoModule;
	public string clickfinish;
	public string holemask;
	public string[] sendCommandsWhileExit;
	public bool IsDraging;
	public string[] hintcurrency;
	public string currencytitle;
	public float[] tipsPos;
	public bool showSecretary;
	public float[] dragDeltPos;
	public float dragAnimDelay = 1.0f;
	public bool notTrigerGame;
	public Dictionary<string, string[]> serverData;
	public bool independentUI;
	public int fte_350 = -1;
	public float[] textBgScale;
	/// <summary>
	/// This is created empty along with the step, so it starts non-null; stageServerData works the
	/// same way.
	/// </summary>
	public Dictionary<string, Dictionary<string, System.Object>> stepServerData = new Dictionary<string, Dictionary<string, System.Object>>();
	public bool firstClickFinish;
	public bool tipCliderFullScreen;
	public string stepStartNoticeEvent;
}

public class FTEStageVO
{
	public string stageID;
	public bool save;
	public Dictionary<string, string[]> serverData;
	public FTEStepVO[] steps;
	public Dictionary<string, Dictionary<string, System.Object>> stageServerData = new Dictionary<string, Dictionary<string, System.Object>>();
}

public class FTEConfigVO
{
	public FTEStageVO[] stages;
}

public class FTECompleteVO : BaseVO
{
	public int FTEId;
}

public class FTEServerDataVO
{
	public Dictionary<string, System.Object> serverData;
}
