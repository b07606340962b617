/*
 * Runs the tutorial (FTE) overlay. Game events ("fte_command_msg") go to FTEProxy, whose stages
 * begin and end steps; for each step the overlay shows the guide text and highlights the objects
 * the screens hand back ("fte_pong_*"). Clicking a highlight, the guide or the OK button, or
 * finishing a drag, finishes the step.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class FTEMediator : Mediator
{
	public new const string NAME = "FTEMediator";

	/// <summary>
	/// This static flag is true between a step's begin and end notifications, and code outside the
	/// mediator can read it.
	/// </summary>
	public static bool bIsInFTEScreen = false;

	/// <summary>
	/// This holds the step in progress, or null between steps; while it is null, highlights and
	/// clicks are ignored.
	/// </summary>
	private FTEStepVO step;

	public FTEMediator(FTEContextView view) : base(NAME, view)
	{
		view.clickHandler = OnStepClick;
	}

	public FTEContextView fteView
	{
		get { return ViewComponent as FTEContextView; }
	}

	FTEProxy fteProxy
	{
		// The proxy is looked up on each use and not kept.
		get { return Facade.RetrieveProxy(FTEProxy.NAME) as FTEProxy; }
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("fte_command_msg");
		list.Add("fte_command_replay_msg");
		list.Add("fte_begin_step");
		list.Add("fte_end_step");
		list.Add("fte_add_hint_msg");
		list.Add("fte_pong_hint_object");
		list.Add("fte_pong_hint_object_drag");
		list.Add("fte_pong_hint_object_no_click");
		list.Add("fte_pong_hint_object_no_click_no_border");
		list.Add("fte_pong_hint_no_change_pos");
		list.Add("fte_finish_draging");
		list.Add("fte_highlight_MSG_OK_BUTTON");
		list.Add("fte_break_current_stage");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		object body = notification.Body;
		switch (notification.Name)
		{
			case "fte_command_msg":
				fteProxy.ProcessFTEMsg(body as string);
				break;

			case "fte_command_replay_msg":
				fteProxy.ReplayFTEMsg(body as string);
				break;

			case "fte_begin_step":
				step = body as FTEStepVO;
				bIsInFTEScreen = true;
				// For a step with independentUI the overlay stays hidden, and Highlight also
				// ignores objects sent for that step.
				if (!step.independentUI)
				{
					fteView.ShowComponent(true);
					fteView.Reset();
					fteView.SetLayout(step);
				}
				break;

			case "fte_end_step":
				step = null;
				bIsInFTEScreen = false;
				fteView.Reset();
				fteView.ShowComponent(false);
				break;

			case "fte_add_hint_msg":
				fteView.SetGuideText(body as string);
				// The acknowledgement is sent right after the guide text is set.
				SendNotification("fte_hint_msg_showed");
				break;

			// The pong variants differ only in Highlight's flags. The plain one is clickable,
			// bordered and moved. The drag one is not clickable and finishes through
			// fte_finish_draging. The no_click one keeps the border, and no_click_no_border drops
			// it. no_change_pos is clickable but leaves the object's position alone.
			case "fte_pong_hint_object":
				Highlight(body as GameObject, true, true, true, false);
				break;

			case "fte_pong_hint_object_drag":
				Highlight(body as GameObject, false, true, true, true);
				break;

			case "fte_pong_hint_object_no_click":
				Highlight(body as GameObject, false, true, true, false);
				break;

			case "fte_pong_hint_object_no_click_no_border":
				Highlight(body as GameObject, false, false, true, false);
				break;

			case "fte_pong_hint_no_change_pos":
				Highlight(body as GameObject, true, true, false, false);
				break;

			case "fte_highlight_MSG_OK_BUTTON":
				Highlight(fteView.OKButton.gameObject, true, true, true, false);
				break;

			case "fte_finish_draging":
				// Only a step marked IsDraging is finished by a drag end, so a drag notification
				// during another kind of step changes nothing.
				if (step != null && step.IsDraging)
				{
					fteProxy.FinishStep(step.stepID);
				}
				break;

			case "fte_break_current_stage":
				fteProxy.BreakCurrentStage();
				break;
		}
	}

	void Highlight(GameObject obj, bool click, bool border, bool changeZ, bool drag)
	{
		if (step != null && obj != null && !step.independentUI)
		{
			fteView.AddHighLightObject(obj, click, border, changeZ, drag);
		}
	}

	/// <summary>
	/// Every click the view reports finishes the current step through FTEProxy, whatever was
	/// clicked.
	/// </summary>
	void OnStepClick(GameObject go)
	{
		if (step != null)
		{
			fteProxy.FinishStep(step.stepID);
		}
	}
}
