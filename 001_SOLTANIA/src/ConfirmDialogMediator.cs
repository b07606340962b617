/*
 * Shows each ConfirmationVO sent with "showConfirmation" in the confirmation dialog, on top of
 * the current module; one at a time, later ones wait while the shown one has a callback, else take
 * its place. The answer goes to the VO's callback.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class ConfirmDialogMediator : ModuleMediator
{
	public const string NAME = "ConfirmDialogMediator";

	private ConfirmationVO current;
	private Queue<ConfirmationVO> waiting = new Queue<ConfirmationVO>();

	public ConfirmDialogMediator(ConfirmationDialogBase view) : base(NAME, view)
	{
		view.choiceHandler = OnChoice;
	}

	public ConfirmationDialogBase dialogView
	{
		get { return ViewComponent as ConfirmationDialogBase; }
	}

	public override string GetModuleName()
	{
		return "module_confirm_dialog";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("showConfirmation");
		list.Add("hideConfirmation");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "showConfirmation":
				ConfirmationVO vo = notification.Body as ConfirmationVO;
				if (vo == null)
				{
					break;
				}
				if (current == null)
				{
					Show(vo);
				}
				else if (current.confirmCallBack == null)
				{
					// Nothing waits for the shown one's answer: the newer text takes its place, as the
					// maintenance notice counting down each second.
					current = vo;
					dialogView.SetContent(vo);
				}
				else
				{
					waiting.Enqueue(vo);
				}
				break;

			case "hideConfirmation":
				if (current != null)
				{
					Pop(current.bShowNext);
				}
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		if (current != null && !current.IngoreMask)
		{
			MainContainer.ShowScreenMask(true);
		}
	}

	// Also reached when another module is pushed over the dialog: it is then dismissed unanswered.
	public override void OnModuleSwitchedOut()
	{
		if (current != null && !current.IngoreMask)
		{
			MainContainer.ShowScreenMask(false);
		}
		current = null;
	}

	void Show(ConfirmationVO vo)
	{
		current = vo;
		Push(true, true);
		dialogView.SetContent(vo);
	}

	void OnChoice(bool yes)
	{
		ConfirmationVO vo = current;
		if (vo == null)
		{
			return;
		}
		Pop(vo.bShowNext);
		if (vo.confirmCallBack != null)
		{
			vo.confirmCallBack(yes);
		}
		if (current == null && waiting.Count > 0)
		{
			Show(waiting.Dequeue());
		}
	}
}
