/*
 * Connects the card-upgrade animation screen to the notification system. A
 * module_upgrade_card_anim notification hands the cards to the view and pushes the screen.
 * Entering the module hides the side bar, clears the background and starts the effect sound. A
 * click on the view pops the screen, stops that sound and sends fte_upgrade_anim_close on
 * fte_command_msg.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class UpgradeCardAnimMediator : ModuleMediator
{
	public const string NAME = "UpgradeCardAnimMediator";

	public UpgradeCardAnimMediator(UpgradeCardAnimView view) : base(NAME, view)
	{
		view.clickHandler = onClose;
	}
	public override void OnRegister()
	{
		base.OnRegister ();
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests ();
		list.Add ("module_upgrade_card_anim");
		return list;
	}

	public override string GetModuleName()
	{
		return "module_upgrade_card_anim";
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.HideSideBar (true);
		MainContainer.SetBackground (string.Empty);
		SoundHelper.PlaySFX ("SFX/EvolveAnim", 1);
	}

	public override void OnModuleSwitchedOut()
	{
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification (notification);
		switch(notification.Name)
		{
		case "module_upgrade_card_anim":
			DeckItemVO[] cardVO = notification.Body as DeckItemVO[];
			// The body has to be an array of at least three entries, because SetContent reads
			// indexes 0 to 2.
			upgradeCardAnimView.SetContent(cardVO);
			Push(false, true);
			break;
		}
	}

	public UpgradeCardAnimView upgradeCardAnimView { get { return ViewComponent as UpgradeCardAnimView; } }



	public void onClose(GameObject obj)
	{
		Pop (true);
		SoundHelper.StopSFX ("SFX/EvolveAnim");
		SendNotification ("fte_command_msg", "fte_upgrade_anim_close");
	}
}
