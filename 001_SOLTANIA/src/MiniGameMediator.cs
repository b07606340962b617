/*
 * Connects the minigame view to notifications and to MiniGameProxy. Incoming notifications open
 * the module, restart the view, show a played result, reveal a seed or confirm a kept harvest, and
 * each one sets status. Player actions sent by the view (close, select, keep, discard) become
 * proxy calls. status is 0 while an option may be picked and 1 after minigame_play arrives, so
 * "select" starts a play only when status is 0.
 */
using ValnoVia.Core;
using PureMVC.Interfaces;
using UnityEngine;
using System.Collections;

public class MiniGameMediator : GameModuleMediator
{
	/// <summary>
	/// new hides the base NAME, so this mediator is registered under its own key.
	/// </summary>
	public new const string NAME = "MiniGameMediator";

	public MiniGameMediator( MiniGameView view) : base(NAME, view)
	{
        // The view sends its button actions back to handleAction through this reference.
        view.actionHandler = this;
	}

    public override string GetModuleName()
    {
        return "module_minigame";
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    /// <summary>
    /// Adds the minigame names to those the base class listens for. A name not added here never
    /// reaches HandleNotification.
    /// </summary>
    public override System.Collections.Generic.IList<string> ListNotificationInterests()
    {
        System.Collections.Generic.IList<string> noteList = base.ListNotificationInterests();

        noteList.Add("open_minigame");
        noteList.Add("module_minigame");
        noteList.Add("minigame_play");
        noteList.Add("minigame_receive_seed");
        noteList.Add("minigame_receive_reward");

        return noteList;
    }

    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();

        // Entering the module switches the background and hides the side bar.
        MainContainer.SetBackground("Bg/bg_deck");
        MainContainer.HideSideBar(true);
    }

    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
        case "open_minigame":
            // Asks the proxy for the game only when a minigame id above zero is set.
            if (MiniGameProxy.miniGameID > 0)
            {
                MiniGameProxy mp = ApplicationFacade.Instance.RetrieveProxy("MiniGameProxy") as MiniGameProxy;
                mp.GetMiniGame();
            }
            break;
        case "module_minigame":
            // Pushes the module only if it is not already showing, then restarts the view from the
            // received data.
            if (!this.isActive)
                Push(false, true);

            MiniGameVO minigame = notification.Body as MiniGameVO;
            miniGameView.Begin(minigame);
            miniGameView.ResetPumpkinSeedAnim();

            status = 0;

            break;
        case "minigame_play":
            MiniGameVO content = notification.Body as MiniGameVO;
            miniGameView.SetContent(content);

            // Blocks further "select" actions until a later notification resets status to 0.
            status = 1;

            SoundHelper.PlaySFX("SFX/Minigame/Receive");
            break;
        case "minigame_receive_seed":
            MiniGameVO minigame2 = notification.Body as MiniGameVO;
            miniGameView.Begin(minigame2, false);
            miniGameView.OpenSeed();

            status = 0;

            break;
        case "minigame_receive_reward":
            MiniGameVO minigame3 = notification.Body as MiniGameVO;
            miniGameView.Begin(minigame3, true);

            status = 0;

            // After the reward is received, a confirmation dialog shows the harvest text.
            ConfirmationVO confi = new ConfirmationVO(DataStr.getString("mg.harvestKeep.desc3"), string.Empty, 1, null, false);
            SendNotification("showConfirmation", confi);

            break;
        default:
            break;
        }
    }

    private int status = 0;

    public MiniGameView miniGameView
    {
        get { return ViewComponent as MiniGameView; }
    }

    public override void handleAction( string action, object data, object sender)
    {
        switch (action)
        {
        case "close":
            // The module is popped before the view releases its bundle.
            this.Pop();
            miniGameView.ReleaseBundle();

            SoundHelper.PlaySFX("UI/Button/Tap");

            break;
        case "select":
            // data is unboxed as an int, so the view must send the option index as an int.
            int index = (int) data;
            if (status == 0)
            {
                MiniGameProxy mp = ApplicationFacade.Instance.RetrieveProxy("MiniGameProxy") as MiniGameProxy;
                mp.PlayMiniGame(index);
            }

            SoundHelper.PlaySFX("UI/Button/Tap");

            break;
        case "keep":
            MiniGameProxy mp2 = ApplicationFacade.Instance.RetrieveProxy("MiniGameProxy") as MiniGameProxy;
            mp2.KeepReward();

            SoundHelper.PlaySFX("UI/Button/Tap");

            break;
        case "discard":
            MiniGameProxy mp3 = ApplicationFacade.Instance.RetrieveProxy("MiniGameProxy") as MiniGameProxy;
            mp3.DiscardReward();

            SoundHelper.PlaySFX("UI/Button/Tap");

            break;
        default:
            break;
        }
    }
}
