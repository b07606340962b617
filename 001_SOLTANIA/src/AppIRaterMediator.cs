/*
 * After a good moment ("module_app_irater") asks the player to rate the game, until the player
 * has rated it or said never; rating opens the game's store page.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// Connects the rate, later and never buttons of AppIRaterView. Rate and never both set the
/// PlayerPrefs flag PREF_DONE, which stops the prompt from opening again. Later only closes it, so
/// the next module_app_irater asks again. The screen mask shows while the prompt is switched in.
/// </summary>
public class AppIRaterMediator : ModuleMediator
{
	public const string NAME = "AppIRaterMediator";
	private const string PREF_DONE = "appIRaterDone";

	public AppIRaterMediator(AppIRaterView view) : base(NAME, view)
	{
		view.rateHandler += OnRate;
		view.laterHandler += OnLater;
		view.neverHandler += OnNever;
	}

	public AppIRaterView appIRaterView
	{
		get { return ViewComponent as AppIRaterView; }
	}

	public override string GetModuleName()
	{
		return "module_app_irater";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_app_irater");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_app_irater":
				// The prompt opens only when it is not already showing and the flag is unset;
				// otherwise the notification is ignored.
				if (!isActive && PlayerPrefs.GetInt(PREF_DONE, 0) == 0)
				{
					Push(true, true);
					appIRaterView.SetContent(DataStr.getString("appirater.desc"));
				}
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.ShowScreenMask(true);
	}

	public override void OnModuleSwitchedOut()
	{
		MainContainer.ShowScreenMask(false);
	}

	void OnRate()
	{
		Done();
		Application.OpenURL(ApplicationVO.appUrl);
	}

	void OnLater()
	{
		Pop(false);
	}

	void OnNever()
	{
		Done();
	}

	void Done()
	{
		PlayerPrefs.SetInt(PREF_DONE, 1);
		// Saving at once keeps the flag even if the app is closed right after.
		PlayerPrefs.Save();
		Pop(false);
	}
}
