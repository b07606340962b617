/*
 * Decides what follows a sign-in response: a successful one goes to game tracking or pre sign-up,
 * and a failed one either reports the error or asks for re-login.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class SigninErrorCommand : SimpleCommand
{
    public SigninErrorCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        HDebug.Log("to deal with the signin failure response....\n");

        BaseVO vo = notification.Body as BaseVO;
        if (vo.success)
        {
            // game_track is chosen only when track data exists and its upgrade value is above
            // zero.
            if (vo.track != null && vo.track.upgrade > 0)
            {
                SendNotification("game_track", vo);
            }
            else
            {
                SendNotification("pre_sign_up");
            }
        }
        else
        {
            // Only these four codes are reported with result_error; any other failure code, for
            // example 5000, sends module_kabamid_relogin.
            switch (vo.code)
            {
                case 2001:
                case 2002:
                case 3001:
                case 3002:
                    SendNotification("result_error",vo);
                    break;
                default:
                    SendNotification("module_kabamid_relogin");
                    break;
            }
        }
    }
}
