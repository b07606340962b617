/*
 * Mediates the gacha summary module: on the module's own notification it pushes the module, fills
 * the summary view with the pull result and, when any card dropped, forwards those cards as
 * new-card news. Switching the module in sets the deck background.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class GachaSummaryMediator : ModuleMediator
{
	public new const string NAME = "GachaSummaryMediator";

	public GachaSummaryMediator (GachaSummary view) : base (NAME, view)
	{
	}
	
	public override string GetModuleName ()
	{
		return NotiConst.MODULE_GACHA_SUMMARY;
	}
	
	public override void OnRegister ()
	{
		base.OnRegister ();
	}
	
	public override IList<string> ListNotificationInterests ()
	{
		
		IList<string> notifications = base.ListNotificationInterests ();
		notifications.Add (NotiConst.MODULE_GACHA_SUMMARY);
		return notifications;
	}
	
	public override void HandleNotification (INotification notification)
	{
		base.HandleNotification (notification);
		switch (notification.Name) {
		case NotiConst.MODULE_GACHA_SUMMARY:
			GachaResultVO vo = notification.Body as GachaResultVO;
			Push (false, true);
			gachaSummary.SetViewContent (vo);
			// An empty drop list sends no new-card notification.
			if (vo.drop.cardList.Length > 0)
				SendNotification (NotiConst.MODULE_GET_NEW_CARD, vo.drop.cardList);
			break;
		}
	}
	
	public override void OnModuleSwitchedIn ()
	{
		MainContainer.SetBackground ("Bg/bg_deck");
	}
	
	public GachaSummary gachaSummary {
		get {
			return ViewComponent as GachaSummary;
		}
	}
	
}
