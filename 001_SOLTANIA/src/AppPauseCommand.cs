/*
 * Handles a pause notification whose body is a bool. On pause it wipes pending local pushes, then
 * schedules four kinds of reminder: full AP/BP, ten minutes before the first boss's dieTime, one
 * day later, and three daily 08:30 logins. The energy and boss reminders are dropped when they
 * fall under MIN_DELAY seconds or land at night, while the one-day reminder is shifted instead.
 * Resume does nothing.
 */
using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using ValnoVia.KPush;

public class AppPauseCommand : SimpleCommand
{
    public const int MIN_DELAY = 30;
    public const int ND_EARLY = 8;
    /// <summary>
    /// Hours 8 through 22 count as daytime, so willBeDisturbed treats 23:00–07:59 as night.
    /// </summary>
    public const int ND_LATE = 22;

    public AppPauseCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        bool app_paused = (bool) notification.Body;
        if (app_paused) appBecameDeActive();
        else appBecameActive();
    }

    private void appBecameActive()
    {
    }

    private void appBecameDeActive()
    {
        // Cleared first so that repeated pauses don't stack duplicate reminders.
        PushMgr.clearAllLocalPush();
        DateTime dt;
        int delay;

        ApplicationProxy app = Facade.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
        PlayerInfoProxy player = Facade.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
        if (player != null && player.data != null)
        {
            PlayerInfo pi = player.data;
            float relTime = Time.realtimeSinceStartup - pi.fixData.updateTime;
            // Seconds until the bar is full: remaining points beyond one times the per-point rate,
            // plus recoverAP, less the time elapsed since fixData.updateTime.
            float fixedAP = (pi.maxAP - pi.curAP - 1)*pi.recoverAPSpeed + pi.recoverAP - relTime;
            float fixedBP = (pi.maxBP - pi.curBP - 1)*pi.recoverBPSpeed + pi.recoverBP - relTime;
            // Takes the later of the two bars, plus one second, so the push fires only once both
            // are full.
            delay = (int) Math.Max(fixedAP, fixedBP) + 1;
            if (delay > MIN_DELAY && !willBeDisturbed(delay))
            {
                HDebug.Log("======== AP BP full after " + delay + " seconds");
                dt = calcNoDisturbDateTime(delay);
                PushMgr.localPush(DataStr.getString("push.ABPFull"), dt, null, 1);
            }
        }
        BossProxy boss = Facade.RetrieveProxy("BossProxy") as BossProxy;
        if (boss != null && boss.bossListVO != null && boss.bossListVO.bossList != null && boss.bossListVO.bossList.Length > 0)
        {
            BossItemVO bv = boss.bossListVO.bossList[0];
            delay = (int)(bv.dieTime - app.gameTime - 600);
            if (delay > MIN_DELAY && !willBeDisturbed(delay))
            {
                dt = calcNoDisturbDateTime(delay);
                PushMgr.localPush(DataStr.getString("push.BossEnd"), dt, null, 2);
            }
        }
        delay = 86400;
        dt = calcNoDisturbDateTime(delay);
        PushMgr.localPush(DataStr.getString("push.Notice24Hour"), dt, null, 3);
        dt = DateTime.Now;
        int nowmm = dt.Hour*60 + dt.Minute;
        int ssec = dt.Second;
        dt = dt.AddSeconds(-ssec);
        // Minutes until 08:30 (510). At 14:00, 840 gives 1950 - 840 = 1110, which is 08:30
        // tomorrow; before 08:30 it targets today.
        if (nowmm > 510)
            nowmm = 1950 - nowmm;
        else
            nowmm = 510 - nowmm;
        for (int i = 0; i < 3; i++)
        {
            dt = dt.AddMinutes(nowmm);
            PushMgr.localPush(DataStr.getString("push.NoticeLogin"), dt, null, 4);
            // After the first reminder, each one lands exactly a day later.
            nowmm = 1440;
        }
    }

    protected bool willBeDisturbed(int ds)
    {
        bool ret = false;
        DateTime dt = DateTime.Now.AddSeconds(ds);

        if (dt.Hour < ND_EARLY || dt.Hour > ND_LATE)
        {
            ret = true;
        }
        return ret;
    }

    protected DateTime calcNoDisturbDateTime(int d)
    {
        DateTime dt = DateTime.Now.AddSeconds(d);
        int minus = 0;
        // Before 08:00 the time moves forward to 08:00 with its seconds kept: 05:20 gives 480 -
        // 300 - 20 = 160 minutes.
        if (dt.Hour < ND_EARLY)
            minus = ND_EARLY*60 - 60*dt.Hour - dt.Minute; // minus min between ND_EARLY and dt
        else if (dt.Hour > ND_LATE) minus = (24 + ND_EARLY)*60 - 60*dt.Hour - dt.Minute;
        dt = dt.AddMinutes(minus);
        return dt;
    }
}
