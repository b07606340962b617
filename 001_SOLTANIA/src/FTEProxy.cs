/*
 * Drives a guided step flow. It parses the step configuration from a Resources JSON file, wraps
 * each configured stage in an FTEStage, and relays game messages, finishes and skips to those
 * stages. It also reports finished stages and per-step analytics to the server. The constructor
 * only parses the config; the stages list stays empty until FTE_350 is first assigned, which
 * filters the steps and builds the stages. Static fields hold state shared with FTEStage and
 * FTEStep: curStageID names the stage most recently entered, and currFteFlag is a bit mask of
 * completed stages.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class FTEProxy : Proxy
{
    /// <summary>
    /// When false, UpdateActive still records the flag but leaves every stage's active state as it
    /// is.
    /// </summary>
    public static bool enableFTE = true;
    public const string NAME = "FTEProxy";
    public FTEConfigVO configVO;
    public List<FTEStage> stages = new List<FTEStage>();
    public static int currFteFlag = 0;
    public static String curStageID = string.Empty;
    // faction id
    public static int factionID = 1;
    public static string playerName = string.Empty;
    public static bool didFirstStageFTE = false;
    public static string currentStepId = string.Empty;

    /// <summary>
    /// Step ids already reported by SendBiStepLog. No code here ever removes one, so each id is
    /// reported at most once per run.
    /// </summary>
    private static HashSet<string> stepIdSet = new HashSet<string>();

    private int _fte_350 = -1;

    public int FTE_350
    {
        get
        {
            return this._fte_350;
        }
        set
        {
            // Once a value other than -1 is stored, later sets are ignored, so filtering and stage
            // building happen only once. This needs configVO from InitStage; if loading failed,
            // TrimFTEDic throws on the null config.
            if (this._fte_350 == -1)
            {
                this._fte_350 = value;
                this.TrimFTEDic();
            }
        }
    }
    

    void TrimFTEDic()
    {
        for (int i = 0; i < configVO.stages.Length; i++)
        {
            List<FTEStepVO> list = new List<FTEStepVO>();
            for (int j = 0; j < configVO.stages[i].steps.Length; j++)
            {
                // Keeps the steps tagged -1 plus those matching the chosen value. For example,
                // with _fte_350 = 2, steps tagged -1, 1 and 2 keep -1 and 2 and drop 1.
                if (configVO.stages[i].steps[j].fte_350 == -1 || configVO.stages[i].steps[j].fte_350 == this._fte_350)
                {
                    list.Add(configVO.stages[i].steps[j]);
                }
            }
            configVO.stages[i].steps = list.ToArray();
        }

        for (int i = 0; i < configVO.stages.Length; i++)
        {
            stages.Add(new FTEStage(configVO.stages[i]));
        }
    }

    public FTEProxy()
        : base(FTEProxy.NAME)
    {
        InitStage("FTEConfig");

    }

    public void InitStage(string fileName)
    {
        try
        {
            // A missing asset is only logged and leaves configVO null.
            TextAsset textAsset = Resources.Load("FTE/" + fileName, typeof(TextAsset)) as TextAsset;
            if (textAsset == null)
            {
                HDebug.Log("I can not get the testAssets: " + fileName);
                return;
            }
            configVO = JsonFx.Json.JsonReader.Deserialize<FTEConfigVO>(textAsset.text);

            // deal server data 
            for (int i = 0; i < configVO.stages.Length; i++)
            {
                if (configVO.stages[i].serverData == null)
                    continue;
                // Each serverData key lists asset names under FTE/ServerData. Every asset found
                // adds one action-name to message-body pair, and missing assets are skipped. The
                // result is stored in stageServerData under the same key, and EnterStage later
                // hands it to DServerConnection.
                foreach(string key in configVO.stages[i].serverData.Keys)
                {
                    Dictionary<string, object> dodic = new Dictionary<string, object>();
                    for (int j = 0; j < configVO.stages[i].serverData[key].Length; j++ )
                    {
                        TextAsset ta = Resources.Load("FTE/ServerData/" + configVO.stages[i].serverData[key][j], typeof(TextAsset)) as TextAsset;
                        if (ta != null)
                        {
                            string actionname;
                            string msgbody;
                            GetActionAndMsgName(ta.text, out actionname, out msgbody);
                               
                            // Dictionary.Add throws on a repeated action name within one key. The
                            // catch below then logs it, and the remaining stages are left
                            // unparsed.
                            dodic.Add(actionname, msgbody);
                        }
                    }
                    configVO.stages[i].stageServerData.Add(key, dodic);
                }

                for (int k = 0; k < configVO.stages[i].steps.Length; k++)
                {
                    if (configVO.stages[i].steps[k].serverData == null)
                        continue;
                    foreach(string key in configVO.stages[i].steps[k].serverData.Keys)
                    {
                        Dictionary<string, object> dodic = new Dictionary<string, object>();
                        for (int j = 0; j < configVO.stages[i].steps[k].serverData[key].Length; j++)
                        {
                            TextAsset ta = Resources.Load("FTE/ServerData/" + configVO.stages[i].steps[k].serverData[key][j], typeof(TextAsset)) as TextAsset;
                            if (ta != null)
                            {
                                string actionname;
                                string msgbody;
                                GetActionAndMsgName(ta.text, out actionname, out msgbody);

                                dodic.Add(actionname, msgbody);
                            }
                        }
                        // Per-step data is stored the same way, and FTEStep.EnterStep installs it.
                        configVO.stages[i].steps[k].stepServerData.Add(key, dodic);
                    }
                }        
            }
        }
        catch (Exception e)
        {
            // Every failure is logged to both loggers and swallowed, so construction still
            // completes with a partly parsed or null config.
            HDebug.Log(e);
			UnityEngine.Debug.LogError(e);

        }
    }

	/// <summary>
	/// Expects text shaped like a one-key JSON object that ends in its closing brace. For example,
	/// {"getUser":{"a":1}} gives actionname getUser, the text between the first two quotes. It
	/// gives msgbody {"a":1}, everything after the next colon minus the last character.
	/// </summary>
	private void GetActionAndMsgName(string str, out string actionname, out string msgbody)
	{
		// get action name
		int index = str.IndexOf("\"");
		str = str.Substring(index+1);
		
		int secondIndex = str.IndexOf("\"");
		actionname = str.Substring(0, secondIndex);

		// get msg body 

		// get position of first ':'
		int nameSepIndex = str.IndexOf(':');
		// left a char ':'
		str = str.Substring(nameSepIndex + 1);
		msgbody = str.Substring(0, str.Length-1) ;
	}

    public void UpdateActive(int fteFlag)
    {
        // The flag is stored before the enable check, so IsStageComplete reflects the server flag
        // even when stages are disabled.
        currFteFlag = fteFlag;
        if (!enableFTE)
            return;
        foreach (FTEStage stage in stages)
        {
            stage.updateActive(fteFlag);
        }
    }

    public static bool IsStageComplete(int stageID)
    {
         // Bit n marks stage n as done. For example, a flag of 5 (binary 101) means stages 0 and 2
         // are complete.
         bool complete = (currFteFlag & (1 << stageID)) != 0;
         return complete;
    }

    public void ProcessFTEMsg(string msg)
    {
        foreach (FTEStage stage in stages)
        {
            if (!stage.active)
                continue;
            stage.ProcessFTEMsg(msg);
        }
    }

    public void ReplayFTEMsg(string msg)
    {
        // Unlike ProcessFTEMsg, every stage is offered the message, complete or not. A stage whose
        // current step triggers switches itself into local replay.
        foreach (FTEStage stage in stages)
        {
            stage.ReplayFTEMsg(msg);
        }
    }

    public void FinishStep(string stepID)
    {
        foreach (FTEStage stage in stages)
        {
            // Both live and replaying stages receive the call. FTEStage.FinishStep still ignores
            // it unless the stage is entered and the id matches its current active step.
            if (!stage.active && !stage.localReplay)
                continue;
            stage.FinishStep(stepID);
        }
    }

    public void SkipStep(string stepID)
    {
        foreach (FTEStage stage in stages)
        {
            if (!stage.active && !stage.localReplay)
                continue;
            stage.SkipStep(stepID);
        }
    }

    public void LeaveFTEStage(string stageID)
    {
        foreach (FTEStage stage in stages)
        {
            // Only the first stage with this id is left, and completion is reported even if that
            // stage was never entered.
            if (stage.stageVO.stageID == stageID)
            {
                stage.LeaveStage();
                SendCompleteStage(stageID);
                break;
            }
        }
     }

    // 调试高枚举按钮值的时候了FTE遮罩不消失。放在这里清除。
    public void BreakCurrentStage()
    {
        if (curStageID == string.Empty)
            return;
        foreach (FTEStage stage in stages)
        {
            if (stage.stageVO.stageID == curStageID)
            {
                stage.LeaveStage();
                // The stage is left active at step 0 with every step inactive, so the next
                // matching message can restart it from the beginning.
                stage.active = true;
                stage.currStep = 0;
                foreach (FTEStep step in stage.steps)
                {
                    step.active = false;
                }
                ApplicationFacade.Instance.SendNotification("fte_end_step");
                DServerConnection.enableFTEServer = false;
                DServerConnection.fteServerData = null;
                break;
            }
        }
        
    }

    public static bool IsInFTEStage()
    {
        if (curStageID == string.Empty)

            return false;
        return true;
    }

    public void SendCompleteStage(string stageID, List<string> times = null)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("action", "UserService.completeFTE");
        data.Add("FTEId", stageID);
		data.Add("ignoreFakeServer", "true");
        data.Add("clan", factionID.ToString());
        string retTime = string.Empty;
        if (times != null && times.Count > 0)
        {
            foreach (string t in times)
            {
                // Times are joined with commas and '/' becomes '-'. For example, ["a/b", "", "c"]
                // becomes "a-b,,c", so steps with no recorded time leave empty fields. With null
                // or empty times, timeArray is omitted.
                retTime = retTime + t + ",";
            }
            retTime = retTime.Substring(0, retTime.Length-1);
            retTime = retTime.Replace("/", "-");
            data.Add("timeArray", retTime);
        }

        DServerConnection.instance.Post<FTECompleteVO>("api/user/completefte.php", data, new CompleteCallBack<FTECompleteVO>(CompleteStageCallBack));
    }

    public void CompleteStageCallBack(FTECompleteVO vo)
    {
        DServerConnection.enableFTEServer = false;
        DServerConnection.fteServerData = null;
        // Only stage 0's completion sets didFirstStageFTE, notifies listeners and asks QuestProxy
        // for the maps. Every reply still turns the server data override off.
        if (vo.FTEId == 0)
        {
            FTEProxy.didFirstStageFTE = true;
            this.SendNotification("fte_complete_fte", true);
            QuestProxy questProxy = this.Facade.RetrieveProxy("QuestProxy") as QuestProxy;
            questProxy.GetMaps();
        }
    }

    public void SendBiStepLog(string stageID, string stepID)
    {
        PlayerPrefsProxy playerPrefsProxy = this.Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        if (playerPrefsProxy.FTEStatus != 0 || stepID == "0")
        {
            HDebug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx\n");
            return;
        }
        if (FTEProxy.stepIdSet.Contains(stepID))
        {
            return;
        }
        // The id is remembered only when a login token exists, so a step entered before login is
        // not marked and can still be reported later.
        if (!string.IsNullOrEmpty(ApplicationVO.loginToken))
        {
            FTEProxy.stepIdSet.Add(stepID);
            HDebug.Log("++++++++++++++++++++++++++++++++++++++SendBiStepLog......stageID:" + stageID + "    stepID:" + stepID);
            FTEProxy.currentStepId = stepID;
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("action", "BIService.fte");
            dictionary.Add("fte", stageID);
            dictionary.Add("step", stepID);
            dictionary.Add("ignoreRetry", "true");
            dictionary.Add("ignoreFakeServer", "true");
            DServerConnection.instance.Post<BaseVO>("gateway.php", dictionary, new CompleteCallBack<BaseVO>(this.CompleteBiStepLogCallBack));
        }
    }

    public void CompleteBiStepLogCallBack(BaseVO vo)
    {
        HDebug.Log("finish BiService");
    }
}
