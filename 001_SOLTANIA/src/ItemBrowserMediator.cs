using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using System.Collections.Generic;


/// <summary>
/// PureMVC mediator that shows the item browser as a module. On its notification it pushes the
/// module and passes the notification body to the view. On the back notification it hides the side
/// bar and pops the module. When switched out, it releases the view's texture and unloads unused
/// assets.
/// </summary>
public class ItemBrowserMediator : ModuleMediator
{
    public new const string NAME = "ItemBrowserMediator";

    public ItemBrowser innerView;

    private static Dictionary<string, int> tv;

    public ItemBrowserMediator(ItemBrowser view)
        : base(ItemBrowserMediator.NAME, view)
    {
        this.innerView = view;
    }

    public override string GetModuleName()
    {
        return "notification_item_browser";
    }

    public override IList<string> ListNotificationInterests()
    {
        var al = base.ListNotificationInterests();
        al.Add("notification_item_browser");
        al.Add("item_browser_back");
        return al;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        object obj = notification.Body;

        switch (notification.Name)
        {
            // If the browser is already on top of the module stack it is popped first, so a
            // repeated notification replaces it instead of stacking a second copy.
            case "notification_item_browser":
                ModuleStackProxy msProxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
                string moduleName = msProxy.PeekModule();
                if (moduleName == "notification_item_browser")
                {
                    Pop(true);
                }

                Push(false, true);
                innerView.SetContent(obj);
                break;


            case "item_browser_back":
                MainContainer.HideSideBar(true);
                Pop(true);
                break;
        }
    }


    public override void OnModuleSwitchedIn()
    {
    }

    public override void OnModuleSwitchedOut()
    {
        if(this.innerView != null){
			this.innerView.Clean();
			// This runs after Clean, so the released texture can be unloaded as well.
			UnityEngine.Resources.UnloadUnusedAssets();
		}
    }


}
