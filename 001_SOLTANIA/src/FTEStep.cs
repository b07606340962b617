/*
 * Runs one step of a stage. Entering logs analytics and marks the step active. It announces the
 * step and asks views, through facade notifications, to highlight, mask or drag-hint the
 * configured objects. It also installs any per-step canned server data. Leaving announces the end
 * and fires an optional follow-up notification. stepSerial rises on every enter and leave, so a
 * delayed highlight from an earlier visit is dropped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FTEStep
{
    public FTEStepVO stepVO;
    public bool active;
    /// <summary>
    /// Set by skipCurrentStep and cleared in LeaveStep. While it is set, EnterStep stops right
    /// after the begin notification.
    /// </summary>
    bool shouldSkip;
    int stepSerial;
    public FTEStep(FTEStepVO s)
    {
        stepVO = s;
        active = false;
    }

    public void skipCurrentStep()
    {
        shouldSkip = true;
    }
    public void EnterStep(string stageID)
    {
        FTEProxy fte_proxy = ApplicationFacade.Instance.RetrieveProxy(FTEProxy.NAME) as FTEProxy;
		fte_proxy.SendBiStepLog(stageID, stepVO.stepID);

        active = true;
        stepSerial++;
        ApplicationFacade.Instance.SendNotification("fte_begin_step", stepVO);
   
        // A skipped entry also skips the per-step server data below, so
        // DServerConnection.fteServerData_step keeps whatever was set before.
        if (shouldSkip)
            return;

        if (!stepVO.independentUI)
        {
            if (stepVO.delay > 0.001d)
                MainContainer._instance.StartCoroutine(DelayHightEffect());
            else
                HightLightHintObject();
        }
        // server data hack for step 
        Dictionary<string, Dictionary<string, object>> tmp = stepVO.stepServerData;
        // The data is cleared when the step has none, so data from an earlier step does not carry
        // over.
        if (tmp != null && tmp.Count>0)
            DServerConnection.fteServerData_step = tmp;
        else
            DServerConnection.fteServerData_step = null;


        if (stepVO.independentUI)
        {
            ApplicationFacade.Instance.SendNotification("fte_begin_step_UI", stepVO);
        }
        HDebug.Log("fte enter step " + stepVO.stepID);
    }

    public void HightLightHintObject()
    {
        if (stepVO.clickfinish != null && stepVO.clickfinish != string.Empty )
        {
            ApplicationFacade.Instance.SendNotification("fte_ping_hint_object_click_finish", stepVO.clickfinish);
        }

        if (stepVO.holemask != null && stepVO.holemask != string.Empty)
        {
            ApplicationFacade.Instance.SendNotification("fte_ping_hole_mask_object", stepVO.holemask);
        }

        if (stepVO.hintObject != null && stepVO.hintObject != string.Empty)
        {
            if (stepVO.IsDraging)
                ApplicationFacade.Instance.SendNotification("fte_ping_drag_object", stepVO.hintObject);
            else
                ApplicationFacade.Instance.SendNotification("fte_ping_hint_object", stepVO.hintObject);
        }

        if (stepVO.hintObjectTag != null && stepVO.hintObjectTag != string.Empty)
        {
            GameObject[] objs = GameObject.FindGameObjectsWithTag(stepVO.hintObjectTag);
            if (objs != null)
            {
                string notificationstring = "fte_pong_hint_object";
                if (stepVO.IsDraging)
                    notificationstring = "fte_pong_hint_object_drag";
                // With no tagIndex, every tagged object is sent; otherwise only the object at that
                // index is sent. An index at or beyond the count sends nothing, and tagIndex must
                // be numeric for int.Parse.
                if (string.IsNullOrEmpty(stepVO.tagIndex))
                {
                    foreach (GameObject obj in objs)
                    {
                        ApplicationFacade.Instance.SendNotification(notificationstring, obj);
                    }
                }
                else
                {
                    int index = int.Parse(stepVO.tagIndex);
                    if (index < objs.Length)
                    {
                        ApplicationFacade.Instance.SendNotification(notificationstring, objs[index]);
                    }
                }
            }
        }

        if (stepVO.lightenObjectTag != null && stepVO.lightenObjectTag != string.Empty)
        {
            GameObject[] objs = GameObject.FindGameObjectsWithTag(stepVO.lightenObjectTag);
            if (objs != null)
            {
                if (string.IsNullOrEmpty(stepVO.lightenTagIndex))
                {
                    foreach (GameObject obj in objs)
                    {
                        ApplicationFacade.Instance.SendNotification("fte_pong_hint_object_no_click_no_border", obj);
                    }
                }
                else
                {
                    int index = int.Parse(stepVO.lightenTagIndex);
                    if (index < objs.Length)
                    {
                        ApplicationFacade.Instance.SendNotification("fte_pong_hint_object_no_click_no_border", objs[index]);
                    }
                }
            }
        }



        if (stepVO.hintObjectLight != null && stepVO.hintObjectLight.Length > 0)
        {
            foreach (string tag in stepVO.hintObjectLight)
            {
                // Entries containing '*' are forwarded as strings for the receiver to resolve, not
                // looked up by tag.
                if (tag.IndexOf('*')>=0)
                {
                    ApplicationFacade.Instance.SendNotification("fte_ping_hint_object_no_click", tag);
                    continue;
                }
                GameObject[] objs = GameObject.FindGameObjectsWithTag(tag);
                if (objs != null)
                {
                   foreach (GameObject obj in objs)
                   {
                       ApplicationFacade.Instance.SendNotification("fte_pong_hint_object_no_click", obj);
                   }
                }

            }
        }
    }

    IEnumerator DelayHightEffect()
    {
        // Captures the serial at the start. For example, a step entered with serial 1 and left
        // during the wait has serial 2, so the check fails and nothing is highlighted.
        int serial = stepSerial;
        yield return new WaitForSeconds(stepVO.delay);
        if (serial == stepSerial)
            HightLightHintObject();
    }

    public void LeaveStep()
    {
        ApplicationFacade.Instance.SendNotification("fte_end_step");
        stepSerial++;
        shouldSkip = false;
        HDebug.Log("fte leave step " + stepVO.stepID);
        
        // gotoModule takes precedence, and exit commands are sent only when it is empty. The first
        // command entry is the notification name and the second its body; any further entries are
        // ignored.
        if (!string.IsNullOrEmpty(stepVO.gotoModule))
        {
            ApplicationFacade.Instance.SendNotification("sideBarClick", stepVO.gotoModule);
        }
        else if (stepVO.sendCommandsWhileExit != null && stepVO.sendCommandsWhileExit.Length > 0)
        {
            if (stepVO.sendCommandsWhileExit.Length > 1)
                ApplicationFacade.Instance.SendNotification(stepVO.sendCommandsWhileExit[0], stepVO.sendCommandsWhileExit[1]);
            else
                ApplicationFacade.Instance.SendNotification(stepVO.sendCommandsWhileExit[0]);
        }

    }

    public bool CanTrigger(string msg)
    {
        // This is an exact, case-sensitive match against triggerEvents, which must not be null.
        for (int i = 0; i < stepVO.triggerEvents.Length; i++)
        {
            if (stepVO.triggerEvents[i] == msg)
                return true;
        }
        return false;
    }

    public bool IsNullStep()
    {
        // lightenObjectTag and hintObjectLight are not checked, so a step with only those set
        // still counts as null and FTEStage finishes it at once.
        return !stepVO.independentUI && string.IsNullOrEmpty(stepVO.hintMsg) && string.IsNullOrEmpty(stepVO.hintObject) && string.IsNullOrEmpty(stepVO.hintObjectTag) && string.IsNullOrEmpty(stepVO.clickfinish) && string.IsNullOrEmpty(stepVO.holemask) && (stepVO.hintcurrency == null || stepVO.hintcurrency.Length == 0);
    }
}
