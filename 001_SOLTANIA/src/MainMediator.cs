/*
 * The top-level mediator that drives startup and the per-second game heartbeat. The constructor
 * picks the server and has MainContainer call onSecondTick every second. OnRegister sets the
 * PRE_INIT state and requests the URL. Startup notifications then move curStaus forward: server
 * time triggers sign-in, "pre_sign_up" loads GDS and strings, "pre_loading_finished" checks OTA
 * resources, and "pre_check_ota_resource_ok" reaches PRE_END. Once PRE_END is reached and
 * "fte_complete_fte" has arrived, the tick action refreshes the seed periodically. A maintenance
 * error counts down to a forced restart. Restarts can show a confirmation first and then reload
 * LoadingScene.
 */
using System;
using PureMVC.Interfaces;
using System.Collections.Generic;
using ValnoVia.Util;
using ValnoVia.Core;
using ValnoVia.ADS;
using UnityEngine;

public class MainMediator : GameModuleMediator, IActionHandler
{
    /// <summary>
    /// _sdTick has to exceed this value, so updateSeed runs every 31 qualifying ticks.
    /// </summary>
    public const int ALARM_TIME = 30;

    public const string NAME = "main_mediator";

    /// <summary>
    /// The state moves PRE_INIT → PRE_SIGN_OK → PRE_GDS_STRING_OK → PRE_END, and the seed refresh
    /// and time sync wait for PRE_END.
    /// </summary>
    protected PRE_STATUS curStaus;

    protected bool fte_completed;

    protected int upgradeTime;

    protected bool isMaintainance = false;
    protected int maintainanceRemain = 0;
    protected long maintainanceEnd = 0;

    /// <summary>
    /// This holds the resource count reported by "pre_check_ota_resource_start". Later it decides
    /// whether OTA completion is reported.
    /// </summary>
    private int nOtaResource;

    protected int checkIndex;

    /// <summary>
    /// This guard keeps signIn to a single call per mediator.
    /// </summary>
    protected bool _isSignIn = false;

    private int _sdTick = 0;

    /// <summary>
    /// This counts ticks after the tutorial completes and stops at 3. The chat proxy is registered
    /// on the second tick.
    /// </summary>
    private int _chatTick = 0;

    private KBChatProxy _chatProxy;

    /// <summary>
    /// The login time is taken when the mediator is constructed and is compared in needStart.
    /// </summary>
    protected DateTime loginDTime = DateTime.Now;

    public MainMediator(MainContainer con) : base(NAME, con)
    {
        con.actionHandler = this;

        // The first call comes after 1 s, then the call repeats every 1 s.
        con.InvokeRepeating("onSecondTick", 1.0f, 1.0f);

        // The server is initialised in the constructor, before OnRegister requests the URL.
        initServer();
    
    }

    public MainContainer mainContainer
    {
        get { return ViewComponent as MainContainer; }
    }

    public override void OnRegister()
    {
        base.OnRegister();

        MainContainer.ShowConnecting(false);

        MainContainer.ignoreConnecting = true;

        curStaus = PRE_STATUS.PRE_INIT;

        appProxy.getURL();

        var playerPrefsProxy = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        KADS.InitMAT(playerPrefsProxy.Naid == string.Empty);
        KADS.InitFacebook();
    }

    public override IList<String> ListNotificationInterests()
    {
        var list = base.ListNotificationInterests();

        list.Add("server_time_loaded");

        list.Add("pre_sign_up");
        list.Add("PRE_GDS_STRING_OK");

        list.Add("game_track");
        list.Add("restart_game");

        list.Add("fte_complete_fte");
        list.Add("result_error");

        list.Add("loadInfoOk");

        list.Add("kid_close");

        list.Add("start_laod_info");

        list.Add("pre_check_ota_resource_ok");

        list.Add("server_msg_to_client");

        list.Add("load_percent");

        list.Add("pre_check_ota_resource_start");

        list.Add("beging_check");

        list.Add("end_check");

        list.Add("pre_loading_finished");

        return list;
    }


    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        var body = notification.Body;

		// The audio state manager sees every notification before the switch runs.
		AudioManager.AudioGameStateMgr.HandleMainMediatorNotification(notification);

        switch (notification.Name)
        {
            case "fte_complete_fte":
                fte_completed = true;
                var playerPrefs = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;

                // The tutorial status is stored once and saved, so it persists across launches.
                if (playerPrefs.FTEStatus == 0)
                {
                    playerPrefs.FTEStatus = 1;
                    PlayerPrefs.Save();
                }

                // The body has to be a bool. false resumes the home screen and loads info; true
                // only unlocks GameMessageProxy.
                var show = (bool)body;
                if (!show)
                {
                    HomePanelMediator.ShowBackgroundAni();
                    SendNotification("show_chat", false);
                    var homeProxy = Facade.RetrieveProxy("HomeProxy") as HomeProxy;
                    homeProxy.loadInfo();
                }
                else
                {
                    var gtp = Facade.RetrieveProxy("GameMessageProxy") as GameMessageProxy;
                    gtp.unLock();

                }

                break;
            case "server_time_loaded":
                // Only the first server time that arrives while in PRE_INIT starts sign-in. Later
                // time loads, such as those from ac_sync_time, skip this.
                if (curStaus == PRE_STATUS.PRE_INIT)
                {
                    curStaus = PRE_STATUS.PRE_SIGN_OK;
                    SendNotification("load_percent", GameConstant.LOAD_PERCENT_GETTIME);
                    signIn();
                }
                break;
            case "pre_sign_up":
                curStaus = PRE_STATUS.PRE_SIGN_OK;
                SendNotification("load_percent", GameConstant.LOAD_PERCENT_PRE_SIGN_UP_OK);
                appProxy.getGDSAndString();
                break;

            case "PRE_GDS_STRING_OK":
                SendNotification("load_percent", GameConstant.LOAD_PERCENT_PRE_GDS_STRING_OK);
                break;
            
            case "pre_loading_finished":
                UIRoot.Broadcast("OnLocalize", true);
                appProxy.CheckOTAResource();
                break;

            case "pre_check_ota_resource_start":
                nOtaResource = (int)body;
                appProxy.reportLoadingComplete(nOtaResource > 0);
                break;


            case "pre_check_ota_resource_ok":
                // The state passes through PRE_GDS_STRING_OK and ends at PRE_END within this one
                // notification.
                curStaus = PRE_STATUS.PRE_GDS_STRING_OK;

                appProxy.preLoadEnd();

                if (nOtaResource > 0)
                {
                    appProxy.reportOTAComplete();
                }
               
                curStaus = PRE_STATUS.PRE_END;

                break;

            case "restart_game":
                restartGameWithTip(body as string);
                break;

            case "result_error":
                var errorVO = body as BaseVO;
                handlerError(errorVO);
                break;

            case "server_msg_to_client":
                var vo = body as ServerTipMsg[];
                foreach (var t in vo)
                {
                    mainContainer.ShowHintMsg(t);
                }
                break;
            case "load_percent":
                mainContainer.setLoadPercent((int)body);
                break;
            default:
                // Notifications without a case here, including those added by the base list, are
                // only logged.
                handleNTF(notification.Name, body);
                break;
        }
    }

    protected void handleNTF(string name, object body)
    {
        KDebug.Log("MainMediator handleNTF  name:{0}  body:{1}",name, body);
    }

    protected void handlerError(BaseVO vo)
    {
        if(vo.code == 2002)
        {
            isMaintainance = true;
            // This is an absolute game time. For example, with gameTime 1000 and a
            // maintainanceRemain of 600, maintenance ends at 1600.
            maintainanceEnd = appProxy.gameTime + vo.extra.maintainanceRemain;
        }
    }

    protected void restartGameWithTip(string tipstr, bool trans = false)
    {
        // With trans set, tipstr is treated as a string key and translated.
        if (trans && tipstr != null)
            tipstr = DataStr.getString(tipstr);
        RestartGame(tipstr);
    }

    protected void RestartGame(string tip)
    {
        KDebug.Log("==============restartGameWithTip: {0}==================", tip);
        // The server connection is switched off before the prompt or the reload.
        DServerConnection.connectionEnabled = false;
            MainContainer.ShowConnecting(false);
        if (tip!=null)
        {
            // confirmRestartGame ignores its argument, so either answer to the prompt restarts the
            // game.
            var vo = new ConfirmationVO(tip, string.Empty, 1, confirmRestartGame);
            SendNotification("showConfirmation", vo);
        }
        else
        {
            confirmRestartGame(true);
        }
    }

    protected void confirmRestartGame(bool yes)
    {
        SendNotification("game_will_restart");
        Application.LoadLevel("LoadingScene");
    }

    

    protected void initServer()
    {
        // The SOLTANIA_SERVER environment variable, when set, overrides the server selected in
        // ApplicationVO.serverDict.
        var server = System.Environment.GetEnvironmentVariable("SOLTANIA_SERVER") ?? ApplicationVO.serverDict[ApplicationVO.serverSelected];
        appProxy.initServer(server);
    }

    protected void signIn()
    {
        if (_isSignIn)
            return;
        _isSignIn = true;
        appProxy.signIn();
    }


    public void handleAction(string action, object data, object sender)
    {
        switch (action)
        {
            case "ac_touch_enabled":
                SendNotification("touch_disabled", data);
                break;
            case "ac_second_tick":
                appProxy.onSecondTick();
                SendNotification("game_tick", appProxy.gameTime);

                if (fte_completed)
                {
                    // _chatTick goes 1, 2, 3 and then stops. The proxy is created on tick 2 only
                    // if none exists yet.
                    if (_chatTick <= 2)
                    {
                        _chatTick++;
                        if (_chatTick == 2)
                        {
                            if (_chatProxy == null)
                            {
                                _chatProxy = new KBChatProxy();
                                Facade.RegisterProxy(_chatProxy);
                            }
                        }
                    }
                }

                if (curStaus == PRE_STATUS.PRE_END && fte_completed)
                {
                    _sdTick++;
                    if (_sdTick > ALARM_TIME)
                    {
                        _sdTick = 0;
                        // During maintenance, seed updates are skipped while time remains.
                        if (!isMaintainance || maintainanceRemain <= 0)
                        {
                            appProxy.updateSeed(false);
                        }
                    }
                }

               
                // Collected string keys are sent only when updating is on, the key tick has passed
                // its time and the list is not empty. The list is reset after sending.
                if (DataStr.bUpdateKeyList == true && DataStr.GetStrKeyTick() > DataStr.GetStrKeyTime() && DataStr.GetStrKeyCurrentList().Count > 0)
                {
                    appProxy.SendGotStringkeys(DataStr.GetStrKeyCurrentList());
                    DataStr.ResetCurrentStrKeyList();

                }
               

                if (isMaintainance)
                {
                    // The countdown is recomputed every tick. For example, with the end at 1600
                    // and gameTime at 1590, the prompt shows 10 s. Once the value is negative, the
                    // game restarts without a prompt.
                    maintainanceRemain = (int)(maintainanceEnd - appProxy.gameTime);
                    if (maintainanceRemain < 0)
                    {
                        confirmRestartGame(true);
                        break;
                    }
                    // While maintenance is active, the confirmation is sent again on every tick
                    // with the updated time.
                    var vo = new ConfirmationVO(DataStr.getString("game.maintainance", PrideRo.Utils.ts2HMS(maintainanceRemain)));
                    SendNotification("showConfirmation", vo);
                }

                break;
            case "ac_sync_time":
                // A time sync is only requested after startup has ended and the tutorial is done.
                if (curStaus == PRE_STATUS.PRE_END && fte_completed)
                {
                    appProxy.getServerTime(true);
                }
                break;
            case "ac_pause":
                SendNotification("app_pause", data);
                // data is the pause flag: false means the app resumed, true means it went to the
                // background.
                if (!(bool)data)
                {
                    appBecameActive();
                }
                else
                {
                    appEnterBackGround();
                }
                break;
            case "ac_fatal_error":
                restartGameWithTip("game.restart.fatal_error", true);
                break;
            case "ac_quit_op":
                // The chat connection exists only after the chat proxy has been created on the
                // second post-tutorial tick.
                if (_chatProxy != null)
                {
                    _chatProxy.closeConnect();
                }
                break;
        }
    }




    protected void appBecameActive()
    {
        // If the login belongs to an earlier game day, the game restarts with the day-loop tip.
        if (needStart())
        {
            restartGameWithTip("game.restart.dayloop", true);
            return;
        }

    }

    protected void appEnterBackGround()
    {
    }



    protected bool needStart()
    {
        bool need = false;

        var now = DateTime.Now;
        // A restart is needed after a full day, or when it is now 4:00 or later and either the day
        // of the month differs or the login was before 4:00. Login 23:00 on day 10 with now 05:00
        // on day 11 gives true. Login 05:00 with now 23:00 on the same day gives false. Both times
        // are local.
        need = (now - loginDTime).Days >= 1 || (now.Hour >= 4 && (now.Day != loginDTime.Day || loginDTime.Hour < 4));

        return need;
    }



}
