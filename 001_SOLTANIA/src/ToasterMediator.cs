/*
 * A PureMVC mediator for the reward toaster popup. A "module_toaster" notification activates the
 * view and fills it from the ToasterVO body. The view's actionHandler event brings control back
 * here to close it. Closing runs the view's finish callback, destroys the reward items, hides the
 * view, sends "notification_toaster_close" and removes the screen mask.
 */
using PureMVC.Interfaces;
using Debug = UnityEngine.Debug;
using System;
using PureMVC.Patterns;
using System.Collections.Generic;

public class ToasterMediator: GameModuleMediator
{
	public new const string NAME = "ToasterMediator";
	public ToasterView innerView;

	public ToasterMediator(ToasterView view)
		: base(ToasterMediator.NAME, view)
	{
		innerView = view;
		// The subscription is made once at construction, so every click the view forwards through
		// actionHandler ends in onClose.
		innerView.actionHandler += new EventHandler<EventArgs>(onClose);
	}

	public override string GetModuleName()
	{
		return "module_toaster";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<String> list = base.ListNotificationInterests();
		list.Add("module_toaster");
		
		list.Add("fte_ping_hint_object");
		return list;
	}
	
	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);

		object obj = notification.Body;
		// The module_toaster case reads tvo's fields, so a notification of that name must carry a
		// ToasterVO body.
		ToasterVO tvo = obj as ToasterVO;

		switch (notification.Name)
		{

		case "module_toaster":
			innerView.gameObject.SetActive(true);
			innerView.SetContent(tvo.obj, tvo.isMask, tvo.actionHandler);
			break;
		}

	}

	private void Start()
	{

	}

	private void Update()
	{

	}

	private void onClose(object sender, EventArgs e)
	{
		OnModuleSwitchedOut();
	}

	public override void OnModuleSwitchedIn()
	{
	}

	public override void OnModuleSwitchedOut()
	{
		innerView.OnFinishedHandler();
		if (innerView != null)
		{
			innerView.ReleaseItems();
			innerView.gameObject.SetActive(false);
		}
		ApplicationFacade.Instance.SendNotification("notification_toaster_close");
		MainContainer.ShowScreenMask(false);
	}
}
