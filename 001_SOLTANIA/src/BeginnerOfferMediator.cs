/*
 * Runs the beginner offer module as a PureMVC-style mediator that reacts to notifications and to
 * actions from its view and home widgets. When login info has loaded, or a check is requested
 * outside the FTE screen, doCheck may open the offer once per mediator instance. Each game tick
 * pushes the remaining time to the widget and view labels; when the offer expires, or a payment
 * notification arrives, homeProxy.beginnerVO is set to null and the module is popped. That shared
 * beginnerVO is what every method reads, so clearing it stops all later countdown updates.
 */
using System;
using System.Collections.Generic;
using ValnoVia.Util;
using PrideRo;

public class BeginnerOfferMediator : GameModuleMediator
{
    public const string NAME = "beginner_offer_mediator";
    protected BeginnerOfferView boView;
    protected BeginnerHomeWidget _boWidget;
    protected BeginnerHomeWidget _boWidget_Payment;
    /// <summary>
    /// Set once doCheck auto-opens the offer; nothing in this class resets it, so the automatic
    /// opening happens at most once per instance.
    /// </summary>
    protected bool autoShowed = false;
    /// <summary>
    /// Set by the payment notification and checked on switch-in, so a module entered after paying
    /// closes itself.
    /// </summary>
    private bool HasDoneAnyPayment;
    private HomeProxy _homeProxy = null;
    protected string checkStatus = "check_unkow";

    public BeginnerOfferMediator(BeginnerOfferView view)
        : base(BeginnerOfferMediator.NAME, view)
    {
        this.boView = view;
        // Registering as handler routes the view's actions into handleAction below.
        this.boView.actionHandler = this;
    }


    public BeginnerHomeWidget boWidget
    {
        get { return _boWidget; }
        set
        {
            this._boWidget = value;
            // Assigning a widget also wires its actions to this mediator, so setting null here
            // would fail.
            this._boWidget.actionHandler = this;
        }
    }

    public BeginnerHomeWidget boWidgetPayment
    {
        get { return _boWidget_Payment; }
        set
        {
            this._boWidget_Payment = value;
            this._boWidget_Payment.actionHandler = this;
        }
    }

    public override string GetModuleName()
    {
        return "module_begginer_offer";
    }

    public HomeProxy homeProxy
    {
        get
        {
            // Looked up once and cached for later calls.
            if (this._homeProxy == null)
            {
                this._homeProxy = base.Facade.RetrieveProxy("HomeProxy") as HomeProxy;
            }
            return _homeProxy;
        }
    }

    public override IList<string> ListNotificationInterests()
    {
        // Adds to the base interests rather than replacing them.
        IList<string> ints = base.ListNotificationInterests();
        ints.Add("game_tick");
        ints.Add("loadInfoOk");
        ints.Add("home_panel_show");
        ints.Add("check_begginer_offer");
        ints.Add("payment_update_gems");
        return ints;
    }
    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        base.HandleNotification(notification);
        object body = notification.Body;
        switch (notification.Name)
        {
            case "game_tick":
                {
                    this.hanldeTick(base.appProxy.gameTime);
                    break;
                }
            case "home_panel_show":
                {
                    BeginnerOfferVO bvo = this.homeProxy.beginnerVO;

                    if (this.boWidget != null)
                    {
                        this.boWidget.gameObject.SetActive(false);
                    }
                    break;
                }

            case "loadInfoOk":
                {
                    // Offer checks are skipped while the FTE screen is showing.
                    if (FTEMediator.bIsInFTEScreen == false)
                    {
                        this.doCheck(this.homeProxy.beginnerVO);
                    }
                    break;
                }

            case "check_begginer_offer":
                {
                    if (FTEMediator.bIsInFTEScreen == false)
                    {
                        BeginnerOfferVO bvo = this.homeProxy.beginnerVO;
                        this.doCheck(bvo);

                    }
                    break;
                }
            case "payment_update_gems":
                {
                    HasDoneAnyPayment = true;

                    // With the offer cleared, hanldeTick and setContent do nothing further.
                    this.homeProxy.beginnerVO = null;

                    // isActive is checked here as well as inside closeView.
                    if (isActive)
                    {
                        this.closeView();
                    }

                    break;
                }

        }
    }

    protected void doCheck(BeginnerOfferVO bvo)
    {
        // No offer decision is made until login info exists.
        if (this.homeProxy.loadInfoVO == null) return;

        if (bvo!=null && autoShowed == false)
        {
            KDebug.Log("Beginner Remain Time:{0}", bvo.endTime - this.appProxy.gameTime);

            PlayerPrefsProxy ppp = base.Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
            int remainCount = ppp.beginnerOfferTodayCount;
            // Example: endTime 1000, gameTime 400, count 2 opens the offer and stores 3; the next
            // check with count 3 is refused.
            if (bvo.endTime > this.appProxy.gameTime && remainCount < 3)
            {
                ppp.beginnerOfferTodayCount = remainCount + 1;
                // show this offer
                autoShowed = true;
                this.HasDoneAnyPayment = false;
                // Reuses the item_click path so an automatic opening behaves like a tap.
                this.handleAction("item_click", null, null);
            }
        }
    }

    public override void OnModuleSwitchedIn()
    {
        var BeginnerOfferVO = this.homeProxy.beginnerVO;
        if (BeginnerOfferVO != null)
        {
            this.boView.DoEnable(BeginnerOfferVO.otaFlag);
        }

        base.OnModuleSwitchedIn();
        MainContainer.SetBackground("Bg/bg_deck");

        this.setContent();
        // closeView pops only when the module is active.
        if (HasDoneAnyPayment)
        {
            closeView();
        }
    }
    public override void OnModuleSwitchedOut()
    {
        this.boView.DoDisable();
        // Leaving the module disables the view and asks for an interstitial ad.
        SendNotification("notification_get_interstitial_ads");
    }

    public override void handleAction(string action, System.Object data, System.Object sender)
    {
        HDebug.Log(action);
        switch (action)
        {

            case "item_click":
                {
                    this.Push(false, true);

                    this.setContent();

                    MainContainer.HideSideBar(true, null);

                    break;
                }

            case "ac_buy":
                {
                    PaymentProxy pyp = base.Facade.RetrieveProxy("PaymentProxy") as PaymentProxy;
                    pyp.Payouts();
                    

                    break;
                }

            case "ac_close":
                {
                    this.closeView();
                    break;
                }
        }

    }


    /// <summary>
    /// Reads the time from appProxy itself rather than from curTime.
    /// </summary>
    protected void hanldeTick(long curTime)
    {
        BeginnerOfferVO bvo = this.homeProxy.beginnerVO;
        if (bvo == null) return;

        // Remaining time is endTime minus the current game time, e.g. 1000 - 400 = 600.
        if (bvo.endTime > this.appProxy.gameTime)
        {
            this.updateBeginerTime(bvo.endTime - this.appProxy.gameTime);
        }
        else
        {
            // expired
            this.homeProxy.beginnerVO = null;
            this.boWidget.gameObject.SetActive(false);

            closeView();

        }



    }

    protected void setContent()
    {
        BeginnerOfferVO bvo = this.homeProxy.beginnerVO;
        if (bvo != null)
        {
            this.boView.setContent(this.homeProxy.beginnerVO);

        }
        // Refreshes the labels at once instead of waiting for the next tick, and closes right away
        // if the offer has already expired.
        hanldeTick(this.appProxy.gameTime);
    }

    protected void updateBeginerTime(long remainTime)
    {

        // Only labels whose objects are active get new text.
        if (this.boWidget.gameObject.activeSelf)
        {
            this.boWidget.l_time.text = Utils.ts2HM(remainTime);
        }
        if (this.boView.gameObject.activeSelf)
        {
            // The "," separator matches the split done in CountDownLabel.setTime.
            this.boView.cdTimeLabel.setTime(Utils.ts2HSMWithUnit(remainTime, ",", false));
        }
    }


    protected void closeView()
    {
        if (this.isActive)
        {
            this.Pop(true);
        }

    }
}
