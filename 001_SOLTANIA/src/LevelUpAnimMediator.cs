/*
 * Runs the level-up animation module. A "module_level_up_anim" notification carrying a PlayerInfo
 * stores that info and pushes the module. On switch-in the wing textures are loaded and the view
 * is filled from the stored info, and on switch-out both wing textures are unloaded. Clicking the
 * view pops the module, passes the same PlayerInfo on as "module_points_dispatch_popup" when the
 * level-up gained points, and blocks touches for half a second.
 */
using PrideRo;
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using ValnoVia.Core;

public class LevelUpAnimMediator : ModuleMediator {
	
	public LevelUpAnimMediator( LevelUpAnimView view) : base(NAME, view) {
		// The view's OnClickClose calls this handler, so a tap on the view ends in onClose.
		view.onClickHandler = onClose;
	}
	
	public new const string NAME = "LevelUpAnimMediator";
	PlayerInfo info;
	
	public override void OnRegister()
	{
		base.OnRegister();
	}
	
	public override IList<string>  ListNotificationInterests()
	{
		IList<string> set = base.ListNotificationInterests();
		set.Add("module_level_up_anim");
		return set;
	}
	
	public override string GetModuleName()
	{
		return "module_level_up_anim";
	}
	
	public override void OnModuleSwitchedIn()
	{
		TextureHelper.SetTexture(levelUpAnimView.LeftWing, TextureManager.Instance.GetLevelUpWing());
		TextureHelper.SetTexture(levelUpAnimView.RightWing, TextureManager.Instance.GetLevelUpWing());
		levelUpAnimView.SetContent(info);
	}
	
	public override void OnModuleSwitchedOut()
	{
		TextureHelper.UnloadTexture(levelUpAnimView.LeftWing);
		TextureHelper.UnloadTexture(levelUpAnimView.RightWing);
	}
	
	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch(notification.Name)
		{
		case "module_level_up_anim":
		{
			info = notification.Body as PlayerInfo;
			// The body is cast with "as", so a body that isn't a PlayerInfo leaves info null and
			// nothing is pushed.
			if(info!=null)
			{
				Push();
			}
		}
			break;
		}
	}

	public LevelUpAnimView levelUpAnimView
	{
		get
		{
			return ViewComponent as LevelUpAnimView;
		}
	}
	public void onClose(GameObject obj)
	{
		Pop();
		if (info.levelup!=null && info.levelup.pointsChange > 0)
		{
			SendNotification("module_points_dispatch_popup", info);
		}
		MainContainer.DisableTouchForAWhile(0.5f);
	}
}
