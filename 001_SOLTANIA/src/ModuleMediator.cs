/*
 * Base class for PureMVC mediators that act as screens on a module stack. Stack show and hide
 * notifications carry a module name, and only the mediator whose GetModuleName matches shows or
 * hides its view component and updates isActive. A go-back into this module can set needRefresh,
 * which makes the next show call DoRefreshData and makes Push skip its stack notification. Jump
 * event names registered while shown are sent as "biEvent" on matching side-bar clicks.
 */
using UnityEngine;
using ValnoVia.Core;
using PureMVC.Patterns;
using System.Collections.Generic;

public abstract class ModuleMediator : Mediator
{
    public const string MODULE_NAME = "";
    /// <summary>
    /// Holds this placeholder until some module is first shown.
    /// </summary>
    public static string activeModuleName="XXXXXXXXXXXXXX";
    protected bool isActive = false;
    protected bool needRefresh = false;
    /// <summary>
    /// This set is cleared on every hide, so names must be registered again after each show.
    /// </summary>
    protected HashSet<string> biJumpEvent = new HashSet<string>();

    public void RegisterJumpBIEvent(string evtName)
    {
        if (!biJumpEvent.Contains(evtName))
        {
            biJumpEvent.Add(evtName);
        }
    }

    public ModuleMediator(string name, object view)
        : base(name, view)
    { 
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public abstract string GetModuleName();

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add("moduleStackShow");
        list.Add("moduleStackHide");

        // The go-back notification is subscribed to only when the call with no argument returns
        // true.
        if (NeedRefreshWhenGoBack() == true)
        {
            list.Add("moduleStackGoBack");
        }
        list.Add("sideBarClick");

        return list;
    }

	protected void ShowComponent(bool flag)
	{
		MonoBehaviour tmp = (ViewComponent as MonoBehaviour);
        HDebug.Log("comp: " + tmp + ", flag: " + flag);
		if( tmp != null && tmp.gameObject != null)
		{
			tmp.gameObject.SetActive(flag);
		}
        else
        {
            HDebug.Log("aaaaaaaaaaaaaaaaaaa    : "+tmp);
        }
	}

    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        base.HandleNotification(notification);
        string tmpModule = string.Empty;

        switch (notification.Name)
        {
            case "moduleStackShow":
                tmpModule = notification.Body as string;
                 // Showing the home module clears needRefresh in every mediator that receives
                 // this, not only in the home module's mediator.
                 if(tmpModule == "module_home")
                    {
                       needRefresh = false;
                    }
                if (tmpModule == GetModuleName())
                {
                    _showMySelf();
                    
                    if (needRefresh == true)
                    {
                        DoRefreshData();
                    }
                }
                break;
            case "moduleStackHide":
                tmpModule = notification.Body as string;
                if (tmpModule == GetModuleName())
                {
                    HideModule();
                }
                break;

            case "moduleStackGoBack":
                // The pair is the module being left and the module being returned to. The override
                // decides per source module whether to refresh.
                KeyValuePair<string, string> pair = (KeyValuePair<string, string>)notification.Body;
                if (pair.Value == GetModuleName())
                {
                    if (NeedRefreshWhenGoBack(pair.Key) == true)
                    {
                        needRefresh = true;
                    }
                }
                break;

            case "sideBarClick":
                if (isActive == true)
                {
                    if (biJumpEvent.Count > 0 && biJumpEvent.Contains(notification.Body as string))
                    {
                        SendNotification("biEvent", new BIEventVO( this.GetModuleName(), notification.Body as string));
                    }
                }
                break;
        }
    }

    public void HideModule()
    {
        this.OnModuleSwitchedOut();

        ShowComponent(false);

        isActive = false;
		
        biJumpEvent.Clear();
    }

    public void ClearStack()
    {
        SendNotification("clearModuleStack");
    }

    private void _showMySelf()
    {
        ShowComponent(true);
        isActive = true;
        SendNotification("moduleSwitched", GetModuleName());
        this.OnModuleSwitchedIn();
        // OnModuleSwitchedIn runs before activeModuleName changes, so inside it the field still
        // names the previous module.
        activeModuleName = GetModuleName();
    }
    /// <summary>
    /// Push this module to module stack
    /// </summary>
    public void Push(bool bWithBottom = false, bool bNeedBottom = true)
    {
        // When a go-back has marked this module for refresh, the push is skipped. The flag is
        // cleared either way.
        if (!needRefresh)
        {
            SendNotification("pushModuleStack",
                new string[3] { GetModuleName(), bWithBottom.ToString(), bNeedBottom.ToString() });
        }
        needRefresh = false;
    }
    public void Pop(bool bShowNext = true)
    {
        SendNotification("popModuleStack", bShowNext);
    }

    public void Pop(HashSet<string> ignore, bool bShowNext = true)
    {
        ModulePopVO vo = new ModulePopVO();
        vo.ignores = ignore;
        vo.showNext = bShowNext;
        SendNotification("popModuleStackIgnore", vo);
    }

    public virtual void OnModuleSwitchedIn()
    { 
    }

    public virtual void OnModuleSwitchedOut()
    { 
    }

    public virtual bool NeedRefreshWhenGoBack(string fromModule = null)
    {
        return false;
    }

    public virtual void DoRefreshData()
    {
    }
}
