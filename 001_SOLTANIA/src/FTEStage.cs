/*
 * Tracks one stage as a cursor, currStep, over its FTEStep list; messages, auto triggers and
 * finish calls move it forward one step at a time. Entering step 0 enters the stage, which claims
 * FTEProxy.curStageID and may switch DServerConnection to canned server data. Finishing the last
 * step leaves the stage. For saved stages outside local replay, it then reports completion with
 * the recorded step times.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FTEStage
{

    public FTEStageVO stageVO;
    public bool active;
    public bool entered;
    public int currStep;
    /// <summary>
    /// True while the stage is replayed through ReplayFTEMsg; its completion is then not reported
    /// to the server.
    /// </summary>
    public bool localReplay = false;

    public List<FTEStep> steps = new List<FTEStep>();
    /// <summary>
    /// Holds one entry per step plus a final slot. For example, three steps give four slots:
    /// indices 0 to 2 hold entry times, and index 3 holds the finish time written in FinishStep.
    /// </summary>
    public List<string> steptimes = new List<string>();
    public FTEStage(FTEStageVO st)
    {
        stageVO = st;
        currStep = 0;
        for (int i = 0; i < st.steps.Length; i++)
        {
            steps.Add(new FTEStep(st.steps[i]));
            steptimes.Add(string.Empty);            
        }
        steptimes.Add(string.Empty);
        active = false;
    }

    public void ProcessFTEMsg(string msg)
    {
        if (!active)
            return;

        if (currStep < steps.Count && !steps[currStep].active)
	    {
            if (steps[currStep].CanTrigger(msg))
            {
                if (currStep == 0)
                {
                    // The stage can start only when no stage holds curStageID. Otherwise the
                    // message is dropped and step 0 waits for another trigger.
                    if (FTEProxy.IsInFTEStage())
                    {
                        Debug.Log("isinftestage " + FTEProxy.curStageID);
                        return;
                    }
                    else
                        EnterStage();
                }
                EnterStepDealNullStep(currStep);
            }
	    }

    }

    public void ReplayFTEMsg(string msg)
    {
        if (currStep < steps.Count && steps[currStep].CanTrigger(msg))
        {
            // Both flags are set before the in-stage check, so they stay set even when that check
            // returns early.
            localReplay = true;
            active = true;
            if (currStep == 0)
            {
                if (FTEProxy.IsInFTEStage())
                {
                    Debug.Log("isinftestage " + FTEProxy.curStageID);
                    return;
                }
                else
                    EnterStage();
            }
            
            EnterStepDealNullStep(currStep);
        }
    }

    public void updateActive(int fteFlag)
    {
        // int.Parse requires a numeric stageID. For example, stage "3" counts as complete when bit
        // 3 (value 8) is set.
        bool complete = (fteFlag & (1 << int.Parse(stageVO.stageID))) != 0;
        if (!active && !complete)
        {
            if (currStep < steps.Count && !steps[currStep].active)
            {
                // Auto triggers are tried only on a stage that was inactive and incomplete, and
                // this path does not consult IsInFTEStage. The "_nf" variant enters the step one
                // frame later.
                if (steps[currStep].CanTrigger("fte_auto_trigger"))
                {
                    if (currStep == 0)
                        EnterStage();
	                EnterStepDealNullStep(currStep);
                }
                else if (steps[currStep].CanTrigger("fte_auto_trigger_nf"))
                {
                    if (currStep == 0)
                        EnterStage();
                    MainContainer._instance.StartCoroutine(EnterStepDealNullStepNF(currStep));
                }
            }
        }
        active = !complete;
    }

    public void FinishStep(string stepID)
    {
        if (!entered)
            return;
        // Stray or repeated finishes are ignored: only the entered stage's current active step
        // with this id moves the cursor.
        if (steps[currStep].active && steps[currStep].stepVO.stepID == stepID)
        {
            FTEProxy fte_proxy = ApplicationFacade.Instance.RetrieveProxy(FTEProxy.NAME) as FTEProxy;
            steps[currStep].LeaveStep();
          
            if (localReplay)
            {
                steps[currStep].stepVO.firstClickFinish = true;
            }

            if (!string.IsNullOrEmpty(steps[currStep].stepVO.stepStartNoticeEvent))
            {
                // This event is sent when the step finishes, before currStep advances.
                ApplicationFacade.Instance.SendNotification(steps[currStep].stepVO.stepStartNoticeEvent);
            }
            currStep++;
            if (currStep >= steps.Count)
            {
                System.DateTime st = System.DateTime.UtcNow;
                steptimes[currStep] = st.ToString();
                LeaveStage();
                if (stageVO.save)
                {
                    if (localReplay)
                    {
                        active = false;
                        localReplay = false;
                    }
                    else
                        fte_proxy.SendCompleteStage(stageVO.stageID, steptimes);
                }

            }
            else
            {
                // The next step starts at once only if it auto-triggers; otherwise it waits for
                // ProcessFTEMsg.
                if (steps[currStep].CanTrigger("fte_auto_trigger"))
                {
                	EnterStepDealNullStep(currStep);
                }
                else if (steps[currStep].CanTrigger("fte_auto_trigger_nf"))
                {
                    MainContainer._instance.StartCoroutine(EnterStepDealNullStepNF(currStep));
                }
            }
        }
    }

    public void SkipStep(string stepID)
    {
        if (!entered)
            return;
        if (steps[currStep].active && steps[currStep].stepVO.stepID == stepID)
        {
            steps[currStep].skipCurrentStep();
            FinishStep(stepID);
        }
    }

    public void EnterStage()
    {
        HDebug.Log("enter fte stage, stage id " + stageVO.stageID);
        entered = true;
        FTEProxy.curStageID = stageVO.stageID;

        // server data hack 
        Dictionary<string, Dictionary<string, object>> tmp = stageVO.stageServerData;
        // The override is switched back off by FTEProxy.CompleteStageCallBack or
        // BreakCurrentStage, not by LeaveStage.
        if (tmp != null && tmp.Count > 0)
        {
            DServerConnection.enableFTEServer = true;
            DServerConnection.fteServerData = tmp;
        }

    }

    public void LeaveStage()
    {
        HDebug.Log("leave fte stage, stage id " + stageVO.stageID);
        entered = false;
        FTEProxy.curStageID = string.Empty;
        currStep = 0;
    }


    public void EnterStepDealNullStep(int index)
    {
        steps[index].EnterStep(stageVO.stageID);
        System.DateTime st = System.DateTime.UtcNow;
        steptimes[currStep] = st.ToString();
        if (steps[index].IsNullStep())
        {
            // A step with no UI finishes at once, which can chain through FinishStep into the next
            // auto-triggered step.
            FinishStep(steps[index].stepVO.stepID);
        }
    }

    public IEnumerator EnterStepDealNullStepNF(int index)
    {
         yield return null;
         // Unlike EnterStepDealNullStep, this records no entry time, so the slot keeps its earlier
         // value.
         steps[index].EnterStep(stageVO.stageID);
         if (steps[index].IsNullStep())
         {
             FinishStep(steps[index].stepVO.stepID);
         }
    }
}
