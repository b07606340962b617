/*
 * Runs a single-line text input as a module. The module_single_input notification carries a
 * SingleInputVO, pushes the module and fills the view. The view's OK and cancel events pop the
 * module and report back through the VO's callback. Switching in shows a dimming mask and hides
 * the side bar, and switching out removes the mask.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class SingleInputMediator : ModuleMediator
{
    public new const string NAME = "SingleInputMediator";

    SingleInputVO data;
    
    public SingleInputMediator(SingleInputView view)
        : base(SingleInputMediator.NAME, view)
    {
        view.okHandler += ClickOK;
        view.cancelHandler += ClickCancel;
    }

    public override void OnRegister()
    {
        base.OnRegister();


    }

    public override IList<string> ListNotificationInterests()
    {

        IList<string> notificationList = base.ListNotificationInterests();
        notificationList.Add("module_single_input");

        return notificationList;
    }

    public override string GetModuleName()
    {
        return "module_single_input";
    }

    public override void OnModuleSwitchedIn()
    {
        MainContainer.ShowScreenMask(true,false,false,null,null,0.6f);
        MainContainer.HideSideBar(true);
    }

    public override void OnModuleSwitchedOut()
    {
        MainContainer.ShowScreenMask(false,false,false,null,null,0.6f);
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "module_single_input":
                // The VO is kept because the button handlers run later and need its callback.
                data = notification.Body as SingleInputVO;
                Push(false, true);
                singleInputView.SetContent(data);
                break;
        }
    }

    public SingleInputView singleInputView
    {
        get
        {
            return ViewComponent as SingleInputView;
        }
    }

    public void ClickOK(object obj, System.EventArgs arg)
    {
        HDebug.Log(" input box ok .... ");
        // Pop runs before the callback. OK passes the typed text, while cancel passes false and an
        // empty string.
        Pop(true);
        if (data.inputResultCallBack != null)
        {
            data.inputResultCallBack(true, singleInputView.inputBox.text);
        }
    }

    public void ClickCancel(object obj, System.EventArgs arg)
    {
        HDebug.Log(" input box cancel .... ");
        Pop(true);
        if (data.inputResultCallBack != null)
        {
            data.inputResultCallBack(false, string.Empty);
        }
    }
}
