/*
 * Mediator for the gacha card animation module. The "module_gacha_ani" notification carries a card
 * id string: the module is pushed and the view is given that id. A click on the view pops the
 * module.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

using PrideRo;
public class GachaAniMediator : ModuleMediator
{
	public new const string NAME = "GachaAniMediator";
	public GachaAniMediator(GachaAniView view)
		: base(NAME, view)
	{
		// The view's click event closes the module through Pop.
		view.clickHandler += onClose;
	}

	public override void OnRegister()
	{
		base.OnRegister();
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> interests = base.ListNotificationInterests();
		interests.Add("module_gacha_ani");
		return interests;
	}
	
	public override string GetModuleName()
	{
		return "module_gacha_ani";
	}

	public override void OnModuleSwitchedIn()
	{
		// The side bar is hidden whenever this module becomes active.
		MainContainer.HideSideBar(true);
	}

	public override void OnModuleSwitchedOut()
	{
	}
	
	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		
		switch (notification.Name)
		{
			case "module_gacha_ani":
			{
				string strCard = notification.Body as string;
				Push(false,true);
				gachaAniView.SetContent(strCard);
			}
			break;
		}
	}
	
	public GachaAniView gachaAniView
	{
		get
		{
			return ViewComponent as GachaAniView;
		}
	}
	
	public void onClose(object target, EventArgs args)
	{
		Pop();
	}

}
