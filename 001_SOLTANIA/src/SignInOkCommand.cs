/*
 * Routes the player after a successful sign-in according to first-time-experience progress, then
 * initialises the inbox in every case.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class SignInOkCommand : SimpleCommand
{
    public SignInOkCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        UserVO data = notification.Body as UserVO;
        // Stage 0 incomplete: a nonzero stored FTE status sends module_faction. A zero status
        // sends the story board with body 0 and records the player name from the UserVO, which
        // must then be non-null.
        if (!FTEProxy.IsStageComplete(0))
        {
            PlayerPrefsProxy playerPrefsProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
            if (playerPrefsProxy.FTEStatus != 0)
            {
                SendNotification("module_faction");
            }
            else   // User is new, or switched device
            {
                SendNotification("module_story_board", 0);
                FTEProxy.playerName = data.playerInfo.name;
            }
        }
        else
        {
            SendNotification("fte_complete_fte", false);
        }

		InboxProxy inboxProxy = Facade.RetrieveProxy("InboxProxy") as InboxProxy;
		inboxProxy.Init();
    }
}
