/*
 * A mediator for the VIP screen that builds its view on demand. The first read of VIPView
 * instantiates the VIPMainPage prefab under ViewParent, shows the screen mask and sets IsShowing.
 * The reply notifications for packs, gifts and intros each fill the matching tab and switch to it,
 * creating the page if needed. OnClose destroys the page, drops the prefab reference, unloads
 * unused assets and hides the mask, so the next read builds a fresh page.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using System.Collections.Generic;
using PureMVC.Patterns;

public class VIPMediator : GameModuleMediator
{
	public new const string NAME = "VIP_mediator";

	private Object ViewPrefab;
	private bool bIsShowing;
	private Transform ViewParentNode;

	public VIPMediator(object view) : base(VIPMediator.NAME, view)
	{

	}

	/// <summary>
	/// Should be set before the first VIPView read, because the page is parented to it then. A null
	/// parent leaves the page at the scene root.
	/// </summary>
	public Transform ViewParent
	{
		set
		{
			ViewParentNode = value;
		}
	}

	public bool IsShowing
	{
		get
		{
			return bIsShowing;
		}
	}

	public VIPMainPage VIPView
	{
		get
		{
			if(ViewComponent == null)
			{
				if(ViewPrefab == null)
				{
					ViewPrefab = Resources.Load("Prefabs/VIP/VIPMainPage");
				}
				var vip = Object.Instantiate(ViewPrefab) as GameObject;
				// Changing the parent keeps world position. So afterwards the local position is
				// centred with the prefab's own z kept, and the scale is reset to one.
				var localZ = vip.transform.localPosition.z;
				vip.transform.parent = ViewParentNode;
				vip.transform.localPosition = new Vector3(0, 0, localZ);
				vip.transform.localScale = new Vector3(1, 1, 1);
				
				VIPMainPage view = vip.GetComponent<VIPMainPage>();
				ViewComponent = view;
				
				MainContainer.ShowScreenMask(true);
				bIsShowing = true;
			}
			return ViewComponent as VIPMainPage;
		}
	}
	
	public override string GetModuleName()
	{
		return "module_vip";
	}
	
	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		
		list.Add("module_vip");
		
		list.Add("notification_get_vip_packs_reply");
		list.Add("notification_get_vip_gifts_reply");
		list.Add("notification_get_vip_intros_reply");
		return list;
	}
	
	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);

		switch(notification.Name)
		{
			
		case "notification_get_vip_packs_reply":
			VIPView.TabsContainer.SetContent(SwitchTabsContainer.EVIPTab.Buy, notification.Body);
			VIPView.ShowTab(SwitchTabsContainer.EVIPTab.Buy);
			break;
		case "notification_get_vip_gifts_reply":
			VIPView.TabsContainer.SetContent(SwitchTabsContainer.EVIPTab.Gift, notification.Body);
			VIPView.ShowTab(SwitchTabsContainer.EVIPTab.Gift);
			break;
		case "notification_get_vip_intros_reply":
			VIPView.TabsContainer.SetContent(SwitchTabsContainer.EVIPTab.Intro, notification.Body);
			VIPView.ShowTab(SwitchTabsContainer.EVIPTab.Intro);
			break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		
	}
	
	public override void OnModuleSwitchedOut()
	{
		
	}

	#region Events
	// 点击返回键的处理
	public void OnClose()
	{
		// Reads through VIPView, so a page is built first if none exists.
		VIPMainPage vipPage = VIPView;
		Object.DestroyImmediate(vipPage.gameObject);
		// Clearing ViewComponent makes the next VIPView read instantiate a new page.
		ViewComponent = null;
		ViewPrefab = null;

		// Runs after the prefab reference is dropped, so Unity can free assets that nothing
		// references any more.
		Resources.UnloadUnusedAssets();

		MainContainer.ShowScreenMask(false);
		bIsShowing = false;
	}
	#endregion
}
