/*
 * Controls a timed offer popup. A seed notification carries an offer id. The offer is fetched only
 * when auto-show and single-show are both on and nothing is showing; otherwise the id is kept
 * until auto-show is turned on again, which re-sends the seed. The fetched offer arrives as
 * module_offertool and is pushed only while its end time is still ahead. Game ticks then update
 * the countdown and close the popup once it expires, and any button either closes it or opens the
 * offer's target and then closes it.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class OfferToolMediator : GameModuleMediator
{
	public const string NAME = "offer_tool_mediator";

	protected OfferToolView otView;

	protected OfferToolVO otVO;

	/// <summary>
	/// True between switch-in and switch-out; while true, no other offer is fetched.
	/// </summary>
	private bool isShowing;

	private bool autoshow;

	/// <summary>
	/// Starts true, unlike autoshow, so offers wait only for the auto-show notification.
	/// </summary>
	private bool singleshow = true;

	/// <summary>
	/// Pending offer id, where 0 means none; cleared after a fetch and when the popup closes.
	/// </summary>
	private int offerId;

	private OfferToolProxy _offertoolProxy;

	public OfferToolMediator(OfferToolView view) : base("offer_tool_mediator", view)
	{
		otView = view;
		otView.actionHandler = this;
	}

	public override string GetModuleName()
	{
		return "module_offertool";
	}

	public OfferToolProxy offertoolProxy
	{
		get
		{
			if (_offertoolProxy == null)
			{
				_offertoolProxy = Facade.RetrieveProxy("offertool_proxy") as OfferToolProxy;
			}
			return _offertoolProxy;
		}
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("notification_update_seed_useroffer");
		list.Add("notification_apply_offertool");
		list.Add("game_tick");
		list.Add("module_offertool");
		list.Add("notification_apply_offertool_from_single_view");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
		case "notification_update_seed_useroffer":
			if (FTEMediator.bIsInFTEScreen)
			{
				return;
			}
			// Kept even when not fetched, so notification_apply_offertool can replay it later.
			offerId = (int)notification.Body;
			if (offerId != 0 && autoshow && singleshow && !isShowing)
			{
				offertoolProxy.GetOfferToolInfo(offerId);
				offerId = 0;
			}
			break;
		case "notification_apply_offertool":
			autoshow = (bool)notification.Body;
			if (autoshow && singleshow && offerId != 0)
			{
				// Replays the pending id through the seed case, which also checks isShowing.
				SendNotification("notification_update_seed_useroffer", offerId);
			}
			break;
		case "notification_apply_offertool_from_single_view":
			singleshow = (bool)notification.Body;
			break;
		case "game_tick":
			handleTick(appProxy.gameTime);
			break;
		case "module_offertool":
			if (!FTEMediator.bIsInFTEScreen && autoshow && singleshow)
			{
				otVO = (notification.Body as OfferToolVO);
				// If the popup is already on screen, only its content is refreshed instead of
				// pushing again.
				if (otView.gameObject.activeSelf)
				{
					otView.setContent(otVO);
				}
				else if (handleTick(appProxy.gameTime))
				{
					Push();
				}
			}
			break;
		}
	}

	/// <summary>
	/// Returns true and updates the countdown while the offer runs, e.g. endTime 1000 and gameTime
	/// 940 pass 60; once expired it closes the view and returns false.
	/// </summary>
	protected bool handleTick(long curTime)
	{
		if (otVO == null)
		{
			return false;
		}
		if (otVO.endTime > appProxy.gameTime)
		{
			updateBeginerTime(otVO.endTime - appProxy.gameTime);
			return true;
		}
		closeView();
		return false;
	}

	public override void OnModuleSwitchedIn()
	{
		if (otVO != null)
		{
			isShowing = true;
			otView.DoEnable(otVO.bgName);
			base.OnModuleSwitchedIn();
			MainContainer.ShowScreenMask(true, false);
			otView.setContent(otVO);
			handleTick(appProxy.gameTime);
		}
	}

	public override void OnModuleSwitchedOut()
	{
		isShowing = false;
		MainContainer.ShowScreenMask(false, false);
		SendNotification("notification_get_interstitial_ads");
	}

	protected void updateBeginerTime(long remainTime)
	{
		if (otView.gameObject.activeSelf)
		{
			otView.cdTimeLabel.setTime(PrideRo.Utils.ts2HSMWithUnit(remainTime));
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		if (action == "ot_close")
		{
			closeView();
			return;
		}
		// Buy-gems offers with a package open the gem shop with "BuyGems_" plus the first package
		// entry; every other target goes through sideBarClick.
		if (otVO.ONCLICK == "module_buy_gems" && otVO.package != null && otVO.package.Length > 0)
		{
			ApplicationFacade.Instance.SendNotification("open_moduld_with_parameter", new OpenModuleWithParameterVO(otVO.ONCLICK, "BuyGems_" + otVO.package[0]));
		}
		else
		{
			SendNotification("sideBarClick", otVO.ONCLICK);
		}
		closeView();
	}

	protected void closeView()
	{
		// Only an active module is popped and reset; an inactive one keeps otVO and offerId.
		if (base.isActive)
		{
			Pop(true);
			otVO = null;
			offerId = 0;
		}
	}
}
