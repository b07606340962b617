/*
 * Resets shared state before a restart. It hides the side bar, ApBp and chat, calls
 * GDSProxy.onDestroy and reapplies the music and effect switches. It then clears static flags and
 * chat data and closes the chat connection. It sends clearModuleStack last.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class RestartCommand : SimpleCommand
{
    public RestartCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        MainContainer.HideSideBar(true, null);

        MainContainer.ActiveApBp(false);
        SendNotification("show_chat", false);

        GDSProxy.onDestroy();

        PersistentSingleton<AudioManager>.Instance.MusicOn = SoundHelper.isMusicOn;//reset music media
        PersistentSingleton<AudioManager>.Instance.SfxOn = SoundHelper.isSFXOn;//reset sfx media

        GameTrackCommand.optionalUpgraded = false;
        ApplicationVO.chatInfo = null;
        // The chat proxy may not be registered; the null check skips closing its connection and
        // cache in that case.
        KBChatProxy KBChatMediatorProxy = Facade.RetrieveProxy("kbChatProxy") as KBChatProxy;
        if (KBChatMediatorProxy != null)
        {
            KBChatMediatorProxy.closeConnect();
            KBChatMediatorProxy.ClearCache();
        }
        EventCenterProxy.showEventList = true;
        DataStr.bUpdateKeyList = false;
        SendNotification("clearModuleStack");
        HDebug.Log("RestartCommand is executed\n");
    }
}
