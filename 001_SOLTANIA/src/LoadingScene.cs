/*
 * Runs the startup screen: it sets up services, picks a server and device id, loads MainScene
 * additively and shows progress until another caller says loading is finished. Awake hides the
 * panels and stores the static instance; Start goes through startLogic, which in development
 * builds shows a server list and id field, and otherwise reads the device info, selects "Prod" and
 * calls onEnter at once. onEnter starts the async load. Update then drives the bar in two phases:
 * while the scene loads, from load.progress; after that, by easing toward targetPercent, which is
 * set through setPercent. When finishLoading has been called and the value reaches the target,
 * finishDone notifies MainContainer and destroys this object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ValnoVia.Core;
using ValnoVia.Sys;
using ValnoVia.OL;
using ValnoVia.ADS;
using ValnoVia.Adx;
using ValnoVia.Util;

public class LoadingScene : MonoBehaviour
{
    /// <summary>
    /// Stays null until onEnter runs; until then updateScenePercent leaves the bar alone.
    /// </summary>
    protected AsyncOperation load;

    public static LoadingScene _instance = null;

    public UISlider slider_progress;

    public UILabel progress;
    public UITexture bg;
    public UIInput input;
    public ServerSelectItem serverSelectPrefab;
    public GameObject ServerListObj;
    public GameObject go_center;
    public GameObject go_loading;

    public EXT_UITexture ut_privetor_bg;
    public EXT_UITexture ut_privetor_logo;
    
    public GoogleQuestToast toastPrefab;
    public  UIPanel RootPanel;

    /// <summary>
    /// Set through setPercent; curPercent eases toward it once the scene has loaded.
    /// </summary>
    protected int targetPercent = 0;
    protected float curPercent = 0;
    protected bool sceneLoaded = false;
    protected bool finished = false;

    public static bool IsInLoadingScreen = false;
    #region LEGAL
    public GameObject legalPrefab;
    public GameObject legalView;
    #endregion

    /// <summary>
    /// Static, so the services in InitGame start only once per run, even if a later LoadingScene
    /// instance is created.
    /// </summary>
    private static bool bInitHoC = false;

    private void Awake()
    {
        HDebug.Log("loading scene is awake\n");
        // Both panels stay hidden until startLogic chooses the development or the automatic path.
        go_loading.SetActive(false);
        go_center.SetActive(false);
        ValnoVia.Util.KDebug.init();        

        //set OL sdk
        ValnoVia.OL.OLAdapter.isDev = Versions.isDevelop;

        DServerConnection.connectionEnabled = true;
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        AssetPool.Instance.Release();
        startLogic();
        ScreenStart();
    }

    public void startLogic()
    {
        // Development builds show the selection panel instead of entering at once.
        if (Versions.isDevelop)
        {
            showDebugInfo();
        }
        else
        {
            StartCoroutine(BeginBounceNum());
        }

        PersistentSingleton<AudioManager>.Instance.Init();
        StartCoroutine(InitGame());

        KSysMgr.getInstance().CallNativeGAID();
    }

    public IEnumerator InitGame()
    {
        if (!bInitHoC)
        {
            bInitHoC = true;
            KADS.StartNewRelic();

            // App-open reports are sent only on Android and iPhone; Facebook is set up on every
            // platform.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                ADX.reportAppOpen();
                ADX.SendAdXEvent("Launch", string.Empty, string.Empty);
            }
            KADS.InitFacebook();
        }
        yield return 0;
    }

    public IEnumerator BeginBounceNum()
    {
        yield return new WaitForSeconds(0.01f);

        DeviceInfo info = ValnoVia.Core.KPlatform.getDeviceInfo();
        go_center.SetActive(false);
        ApplicationVO.UDID = info.mobileId;
        ApplicationVO.mobileId = info.mobileId;
        // Outside development builds the server is always "Prod", whatever is saved in
        // PlayerPrefs.
        ApplicationVO.serverSelected = "Prod";

        onEnter();
    }

    private void OnEnable()
    {
        // These three textures are loaded here and released in OnDisable.
        TextureHelper.SetTexture(ut_privetor_bg, TextureManager.Instance.GetTexture("UI/loading_privetor_bg"));
        TextureHelper.SetTexture(ut_privetor_logo, TextureManager.Instance.GetTextureCurrLanguage("UI/logo/logo"));
        TextureHelper.SetTexture(bg, TextureManager.Instance.GetTexture("Bg/bg_loading"));

        IsInLoadingScreen = true;
    }

    void ScreenStart()
    {
    }

    void OnDisable()
    {
        TextureHelper.UnloadTexture(ut_privetor_bg);
        TextureHelper.UnloadTexture(ut_privetor_logo);
        TextureHelper.UnloadTexture(bg);

        IsInLoadingScreen = false;
        #region for chat scene
        // When disabled while the module stack's top entry is "module_home", a "show_chat"
        // notification is sent.
        var stackProxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
        if(stackProxy!= null && stackProxy.PeekModule() == "module_home")
            {
                ApplicationFacade.Instance.SendNotification("show_chat", true);
            }
        #endregion
    }

    void Update()
    {
        updatePercent ();
    }

    private void showDebugInfo()
    {
        var info = KPlatform.getDeviceInfo();
        go_center.SetActive(true);

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iPhone the field is filled with the device id; elsewhere it holds the id saved by
            // onEnter, or stays empty on the first run.
            input.text = info.mobileId;
        }
        else
        {
            input.text = PlayerPrefs.GetString("LAST_MOBILEID",string.Empty);
        }

        string serverSelected = PlayerPrefs.GetString("serverSelected", "Stage");

        // Adds one radio item per server key, all sharing ServerListObj as radio root so only one
        // can be checked. The key that matches the saved choice (default "Stage") starts checked.
        foreach (KeyValuePair<string, string> p in ApplicationVO.serverDict)
        {
            ServerSelectItem item = Instantiate(serverSelectPrefab) as ServerSelectItem;
            item.gameObject.AddComponent<UIDragPanelContents>();
            item.transform.parent = ServerListObj.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.SetContent(p.Key, p.Key);
            item.gameObject.GetComponent<UICheckbox>().radioButtonRoot = ServerListObj.transform;
            item.selectedHandler += OnServerSelected;

            if (p.Key.Equals(serverSelected))
            {
                item.MarkAsSelected();
            }

        }
        Application.runInBackground = true;
    }

    void OnServerSelected(string serverId)
    {
        PlayerPrefs.SetString("serverSelected", serverId);
        // The choice is always saved; the log line appears only when it differs from the current
        // server.
        if (serverId != ApplicationVO.serverSelected)
            HDebug.Log("server changed...\n");

        ApplicationVO.serverSelected = serverId;
    }

    void OnForbidServerRedirectionSelected(bool bSelected)
    {
        ApplicationVO.ForbidServerURLRedirection = bSelected;
    }

    private void onEnter()
    {
        HDebug.Log("onEnter...........\n");
        if (Versions.isDevelop)
        {

            // In development builds a blank id stops here without loading and also turns off the
            // FPS display.
            if (input.text.Trim().Length > 0)
            {
                ApplicationVO.mobileId = input.text.Trim();
                PlayerPrefs.SetString("LAST_MOBILEID", ApplicationVO.mobileId);
            }
            else
            {
                FPSDisplay.showFPSInDebug = false;
                return;
            }
        }

        bg.gameObject.SetActive(true);
        go_center.gameObject.SetActive(false);
        go_loading.gameObject.SetActive (true);
        HDebug.Log("Begin LoadLevelAdditiveAsync MainScene.");
        // The load is additive, so this screen stays alive to show progress and is removed later
        // in finishDone.
        load = Application.LoadLevelAdditiveAsync("MainScene");
    }

    void onClear()
    {
        HDebug.Log("Do clear playerprefs\n");
        string lang = PlayerPrefs.GetString("app_language", string.Empty);
        // All PlayerPrefs are wiped, except the three OL keys (backed up and restored) and the
        // server choice (read before the wipe, default "Dev", and written back).
        string preServer = PlayerPrefs.GetString("serverSelected", "Dev");

        //deal reset and backup settings
        ValnoVia.Util.KPlayerPrefs.backUp(new string[]{ "OL_App_Key" , "OL_UDID" , "OL_Tracking_ID"});
        PlayerPrefs.DeleteAll();
        ValnoVia.Util.KPlayerPrefs.reStore();
        PlayerPrefs.SetString("serverSelected",preServer);
    }

    void OnBattleSimulatorActive(bool on)
    {
        ApplicationFacade.isBattleSimulator = on;
    }

    void OnShowFPS(bool on)
    {
        FPSDisplay.showFPSInDebug = on;
    }

    public void setPercent(int percent)
    {
        this.targetPercent = percent;
    }

    public void finishLoading()
    {
        finished = true;
    }

    protected void finishDone()
    {
        MainContainer.loadingCleared();
        Destroy(gameObject);
    }

    protected void updatePercent()
    {
        if (sceneLoaded == false)
        {
            updateScenePercent();
        }
        else
        {
            // Each frame adds 10% of the remaining gap plus 0.1, capped at the target. Example:
            // target 100 and current 50 gives 50 + 5 + 0.1 = 55.1.
            curPercent = Math.Min(targetPercent, curPercent + (targetPercent - curPercent) * 0.1f + 0.1f);
        }
        updateViewWithPercent(curPercent);
        // Completes only after finishLoading has been called and the value is within 0.1 of the
        // target.
        if (finished && Math.Abs(targetPercent - curPercent) < 0.1)
        {
            finishDone();
        }
    }

    protected void updateScenePercent()
    {
        if(load != null)
        {
            // load.progress runs from 0 to 1, so this stays between 0 and 50. The target becomes
            // 50 when the load is done.
            curPercent = load.progress * 50;
            if(load.isDone)
            {
                sceneLoaded = true;
                // Registers with MainContainer only after the additive load has completed.
                MainContainer.loadingScene = this;
                setPercent(GameConstant.LOAD_PERCENT_MAINSCENE);
            }
        }
    }

    protected void updateViewWithPercent(float percent)
    {
        // The display never shows below 3; the label drops the fraction, and the slider takes 0 to
        // 1.
        percent = Math.Max(3,percent);
        progress.text = ((int)percent)+" %";
        slider_progress.sliderValue = percent/100;
    }

public static bool hasm
    {
        get
        {
            return Versions.isDevelop;
        }
    }

    /// <summary>
    /// Each call adds a new toast under RootPanel at its centre with scale one.
    /// </summary>
    public void ShowGoogleQuestToast(string msg)
    {
        GoogleQuestToast item = Instantiate(toastPrefab) as GoogleQuestToast;
        item.transform.parent = RootPanel.transform;
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = Vector3.one;
        item.SetContent(msg);
    }
}
