/*
 * Runs the client's startup conversation with the game server. initServer sets the server roots
 * and loads any cached string table. The handler for getURL always goes on to getServerTime, which
 * stores the server clock and seeds KBEncrypt. signIn records the returned identity in
 * ApplicationVO and PlayerPrefsProxy. getGDSAndString loads game data and strings, writing new
 * content to JSON cache files, falling back to those files when the server sends none, and asking
 * again until both parts load. The proxy also keeps a game clock that onSecondTick advances and
 * updateSeed resyncs, lists missing over-the-air bundles, and posts analytics and realm requests.
 */
using System;
using System.Collections.Generic;
using ValnoVia.KPush;
using UnityEngine;
using PureMVC.Patterns;
using System.Text;
using ValnoVia.Core;
using ValnoVia.Util;
using ValnoVia.OL;
using ValnoVia.ADS;
using System.Security.Cryptography;
using ValnoVia.Encrypt;
using ADX = ValnoVia.Adx.ADX;
using JsonFx.Json;
using System.IO;
using PrideRo;

public class ApplicationProxy : Proxy
{
    public const string NAME = "ApplicationProxy";

    public const string DEF_STR_VER = "0.0.0";

    public const string DEF_GDS_VER = "0.0.0";

    public const bool GAME_SERVICE_POST = true;

    
    
    #region Version
    /// <summary>
    /// Every write to strVer or gdsVer is also copied into ApplicationVO, so code that reads the
    /// static fields sees the same version.
    /// </summary>
    private string _strVer;
    /// <summary>
    /// string version
    /// </summary>
    public string strVer
    {
        get
        {
            return _strVer;
        }
        set
        {
            _strVer = value;
            ApplicationVO.stringVersion = _strVer;
        }
    }

    private string _gdsVer;
    /// <summary>
    /// gds version
    /// </summary>
    public string gdsVer
    {
        get
        {
            return _gdsVer;
        }
        set
        {
            _gdsVer = value;
            ApplicationVO.gdsVersion = _gdsVer;
        }
    }
    #endregion
    /// <summary>
    /// String table read from disk by initServer. The upgrade handler reuses it when the server
    /// sends no strings. A sign-in that lands in a different world clears it.
    /// </summary>
    private Dictionary<string, object> preLocalDic;
    /// <summary>
    /// When true, the next signIn appends "__test" to the access token and then resets the flag, so
    /// only one request is affected.
    /// </summary>
    protected bool hack = false;
    /// <summary>
    /// Set only by a successful sign-in, and forwarded later by preLoadEnd.
    /// </summary>
    protected UserVO signUserVO;
    /// <summary>
    /// Becomes true once a login status with rewards arrives. After that, getLoginStatus sends
    /// nothing.
    /// </summary>
    private bool flag_loginstatus=false;
    /// <summary>
    /// Server time, replaced by the getTime and updateSeed responses and advanced by one on each
    /// onSecondTick.
    /// </summary>
    protected long _gameTime = 0;
    /// <summary>
    /// Moved forward only when updateSeed asks for an achievement refresh, so it marks the last
    /// such request.
    /// </summary>
    private DateTime oldTime = DateTime.Now;
    private DateTime nowTime = DateTime.Now;

    /// <summary>
    /// constructor
    /// </summary>
    public ApplicationProxy()
        : base(NAME)
    {
        PushMgr.init();
    }

    /// <summary>
    /// initial httpRequest's serverurl
    /// </summary>
    /// <param name="server"></param>
    public void initServer(string server)
    {
        // The API server is the same as the root until a getURL response redirects it.
        ApplicationVO.rootServer = server;
        ApplicationVO.apiServer = ApplicationVO.rootServer;
        DServerBinaryConnection.instance.apiServer = server;
        // Holds the world saved by the last successful sign-in, or an empty string when none has
        // been saved.
        ApplicationVO.world = PlayerPrefs.GetString("worldID", string.Empty);

        // Loads the cached strings early so DataStr can supply text before the server answers.
        preInitLocalStr();
    }

    /// <summary>
    /// get bundle or realm's url 设置 apiServer
    /// </summary>
    public void getURL()
    {
        Dictionary<string, string> __post = new Dictionary<string, string>();
        __post.Add("action", "GameService.getUrl");	//getUrl
        __post.Add("gameVersion", ApplicationVO.gameVersion);
        __post.Add("mobileId", ApplicationVO.mobileId);
        DServerConnection.instance.Post<URLVO>("gateway.php", __post, url_completedHandler);
    }

    protected string getURL(string _url)
    {
        if (_url != null)
        {
            // Undoes JSON-escaped slashes, so "a\/b" becomes "a/b". A null input is returned as
            // null.
            return _url.Replace("\\/", "/");
        }
        return null;
    }

    /// <summary>
    /// get url return
    /// </summary>
    /// <param name="uvo"></param>
    protected void url_completedHandler(URLVO uvo)
    {
        if (uvo.success)
        {
            // The root URL changes only when the response carries a non-empty serverUrl and
            // redirection is not forbidden.
            if (uvo.serverUrl != null && uvo.serverUrl.Length > 0 && !ApplicationVO.ForbidServerURLRedirection)
            {
                ApplicationVO.rootServer = getURL(uvo.serverUrl);
                ApplicationVO.apiServer = ApplicationVO.rootServer;
            }           
            // appUrl and cdnUrl are overwritten even when the response leaves them null.
            ApplicationVO.appUrl = getURL(uvo.appUrl);
            ApplicationVO.cdnUrl = getURL(uvo.cdnUrl);
            DServerBinaryConnection.instance.apiServer = ApplicationVO.apiServer;
            SendNotification("load_percent", GameConstant.LOAD_PERCENT_GETURL);
        }
        // Runs whether or not the URL lookup succeeded. Passing false sends ignoreRetry as
        // "False".
        getServerTime(false);
    }

    /// <summary>
    /// get server time
    /// </summary>
    /// <param name="ignoreRetry"></param>
    public void getServerTime(bool ignoreRetry = true)
    {
        Dictionary<string, string> __post = new Dictionary<string, string>();
        __post.Add("action", "GameService.getTime");
        __post.Add("gameVersion", ApplicationVO.gameVersion);
        __post.Add("mobileId", ApplicationVO.mobileId);
        // bool.ToString gives "True" or "False" with a capital letter.
        __post.Add("ignoreRetry", ignoreRetry.ToString());
        DServerConnection.instance.Post<TimeVO>("gateway.php", __post, stime_complteHandler);
    }

    /// <summary>
    /// get server time return
    /// </summary>
    /// <param name="vo"></param>
    protected void stime_complteHandler(TimeVO vo)
    {
        if (vo.success)
        {
            _gameTime = vo.time;
            string tmpCdnUrl = getURL(vo.cdnUrl);
            // The existing cdnUrl is kept when the time response has none.
            if (!string.IsNullOrEmpty(tmpCdnUrl))
            {
                ApplicationVO.cdnUrl = tmpCdnUrl;
            }
            KBEncrypt.setSeed(0, vo.seed);
        }
        // Sent on failure too, with the success flag as its body, so listeners can tell the two
        // cases apart.
        SendNotification("server_time_loaded", vo.success);
    }

    private bool NeedShowTOS()
    {
        // Always false, so the upgrade handler always sends PRE_GDS_STRING_OK once both parts have
        // loaded.
        return false;
    }

    /// <summary>
    /// sign in
    /// </summary>
    public void signIn()
    {
        Dictionary<string, string> _variables = new Dictionary<string, string>();
        PlayerPrefsProxy _playerPrefsProxy = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        HDebug.Log("NAID:" + _playerPrefsProxy.Naid + " Bind PrivetorID:" + _playerPrefsProxy.isBindPrivetorId);
        _variables.Add("mobileId", ApplicationVO.mobileId);
        // The naid and access token are sent only when PlayerPrefsProxy chooses naid login.
        if (_playerPrefsProxy.useNaidLogin())
        {
            _variables.Add("naid", _playerPrefsProxy.Naid);
            string acToken = _playerPrefsProxy.AccessToken;
            if (this.hack == true)
            {
                acToken += "__test";
            }
            _variables.Add("access_token", acToken);
            this.hack = false;
        }

        _variables.Add("gameVersion", ApplicationVO.gameVersion);
        _variables.Add("action", "UserService.signin");
        _variables.Add("lang", PlayerPrefsProxy.GetSystemLanuage());
        Debug.Log("System Lanuage :" + PlayerPrefsProxy.GetSystemLanuage());
        // The same advertising ID is sent with the request and also stored in PlayerPrefsProxy.
        _variables.Add("googleplayAdvertisingId", ValnoVia.Sys.KSysMgr.getInstance().GetGAID());
        _playerPrefsProxy.GAId = ValnoVia.Sys.KSysMgr.getInstance().GetGAID();
        HDebug.Log("sign in, gaid:" + _playerPrefsProxy.GAId);

        // The device info gets the current gameVersion and is serialized to JSON for the
        // mobileInfo field.
        var deviceInfo = KPlatform.getDeviceInfo();
        deviceInfo.gameVersion = ApplicationVO.gameVersion;
        string devInfo = JsonWriter.Serialize(deviceInfo);

        _variables.Add("mobileInfo", devInfo);
        HDebug.Log("signUp Device info: " + devInfo);
        DServerConnection.instance.Post<UserVO>("api/user/signin.php", _variables, signIn_complteHandler);
    }

    private void signIn_complteHandler(UserVO vo)
    {
        var _playerPrefsProxy = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        if (vo.success)
        {
            // When the world changes, the strings loaded at startup are dropped, so the upgrade
            // handler reads the string file again.
            if (ApplicationVO.world != vo.world.ToString())
            {
                preLocalDic = null;
            }
            // Saves the world so the next initServer can restore it.
            PlayerPrefs.SetString("worldID", vo.world.ToString());
            ApplicationVO.uid = vo.uid.ToString();
            ApplicationVO.world = vo.world.ToString();
            ApplicationVO.loginToken = vo.loginToken;
            ApplicationVO.naid = vo.naid;
            ApplicationVO.chatInfo = vo.chat;
            // The OL adapter's puid is built as naid + "-" + game ID and must be set before Init
            // runs.
            ValnoVia.OL.OLAdapter.puid = vo.naid + "-" + ApplicationVO.GetGameID();
            ValnoVia.OL.OLAdapter.Init();
            HDebug.Log("OL PUID: " + ValnoVia.OL.OLAdapter.puid);
            _playerPrefsProxy.Naid = vo.naid;
            _playerPrefsProxy.AccessToken = vo.access_token;
            KDebug.Log("sign OK with NAID:{0}", vo.naid);
            signUserVO = vo;
            FTEProxy _fteProxy = Facade.RetrieveProxy("FTEProxy") as FTEProxy;
            _fteProxy.FTE_350 = vo.fte_350;
            Debug.Log("SODA: Logging in with UID: " + vo.uid);
            //userSatus: 0:new install  1:dau
            if (vo.userStatus == 0)
            {
                HDebug.Log("new install..............\n");
                ADX.SendAdXEvent("signup", vo.uid.ToString(), string.Empty);
                ValnoVia.ADS.KADS.TrackNanigansEvent(ApplicationVO.naid, "install", "main");
            }
            else if (vo.userStatus == 1)
            {
                HDebug.Log("DAU..............\n");
                ValnoVia.ADS.KADS.TrackNanigansEvent(ApplicationVO.naid, "visit", "dau");
            }

            DataStr.bUpdateKeyList = true;

        }
        // Sent for failed sign-ins too, with the response object as the body.
        SendNotification("SIGNIN_RESPONSE", vo);
    }

    /// <summary>
    /// 获取GDS和语言包
    /// </summary>
    public void getGDSAndString()
    {
        // Saved versions default to "0.0.0" when nothing has been stored.
        gdsVer = PlayerPrefs.GetString("GDS", "0.0.0");
        strVer = PlayerPrefs.GetString("STR", "0.0.0");
        // If a cache file is missing, its version is reset so the request does not report a
        // version whose file is gone.
        if (!CacheFileExists(gdsPathName))
        {
            gdsVer = ApplicationProxy.DEF_GDS_VER;
        }

        if (!CacheFileExists(strPathName))
        {
            strVer = ApplicationProxy.DEF_STR_VER;
        }

        Dictionary<string, string> _variables = new Dictionary<string, string>();
        _variables.Add("action", "GameService.upgrade");
        _variables.Add("gameVersion", ApplicationVO.gameVersion);
        _variables.Add("stringVersion", strVer);
        _variables.Add("gdsVersion", gdsVer);

        PlayerPrefsProxy preProxy = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        // When switchAppLang is set, forceString is added. The upgrade handler clears the flag
        // after it writes new strings.
        if (preProxy.switchAppLang)
        {
            _variables.Add("forceString", "1");
        }
        KDebug.Log("get GDS  strVer:{0}, gdsVer:{1}, forceString{2}",strVer,gdsVer,preProxy.switchAppLang?1:0);

        DServerConnection.instance.Post<UpgradeVO>("api/game/upgrade.php", _variables, upgrade_completedHandler);
    }

    /// <summary>
    /// 获取GDS和语言包返回
    /// </summary>
    /// <param name="vo"></param>
    protected void upgrade_completedHandler(UpgradeVO vo)
    {

        // A maintenance response ends here with no notification.
        if (vo.isMaintainance)
            return;

        if (!vo.success)
        {
            SendNotification("restart_game", "LOAD GDS ERROR");
            return;
        }

        gdsVer = vo.gds.version;
        strVer = vo.str.version;
        // A null context means the server sent no new data, so the file cached on disk is used
        // instead.
        if (vo.gds.context == null)
        {
            vo.gds.context = readLocalGDS();
        }
        else
        {
            // New data is cached. WriteToCacheFile first empties the "gds" directory, so only the
            // latest file stays there.
            WriteToCacheFile("gds", gdsPathName, JsonWriter.Serialize(vo.gds.context));
        }
        GDSProxy.Instance.gdsVO = vo.gds.context;

        if (vo.str.context == null)
        {
            // With no new strings, the disk file is read unless the copy loaded at startup is
            // still held.
            if (preLocalDic == null)
            {
                vo.str.context = readLocalSTR();
            }
            else
            {
                vo.str.context = preLocalDic;
            }
        }
        else
        {
            WriteToCacheFile("str", strPathName, JsonWriter.Serialize(vo.str.context));
            PlayerPrefsProxy preProxy = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
            preProxy.switchAppLang = false;
        }

        // Either part can still be null here if the server sent nothing and the cached file was
        // missing or could not be read.
        bool gdsLoadOk = vo.gds.context != null;
        bool xmlLoadOk = vo.str.context != null;


        if (gdsLoadOk == false)
        {
            gdsVer = ApplicationProxy.DEF_GDS_VER;
        }

        if (xmlLoadOk == false)
        {
            strVer = ApplicationProxy.DEF_STR_VER;
        }

        // A failed part has its version reset to the default before the request is sent again.
        // Nothing is handed out until both parts load.
        if (gdsLoadOk == false || xmlLoadOk == false)
        {
            HDebug.Log("Pre Load GDS Failed");
            // pre load failed
            getGDSAndString();
            return;
        }

        // Hands the loaded strings and data to the other proxies that use them.
        DataStr.initData(vo.str.context);
        DeckProxy.skillGds = vo.gds.context.skill;
        DeckProxy.GenerateCardComboList();
        SecretaryProxy secProxy = Facade.RetrieveProxy("Secretary") as SecretaryProxy;
        secProxy.gds = vo.gds.context.SecretarySpeech;

        GuildProxy.CrestStyle = vo.gds.context.CrestStyle;
        GuildProxy.CrestEmblem = vo.gds.context.CrestEmblem;
        GuildProxy.CrestColor = vo.gds.context.CrestColor;

        // Versions are saved only after both parts have loaded and been handed out.
        PlayerPrefs.SetString("GDS", gdsVer);
        PlayerPrefs.SetString("STR", strVer);
        KDebug.Log("save GDS  strVer:{0}, gdsVer:{1}", strVer, gdsVer);
        HDebug.Log("============SendNotification ApplicationFacade.PRE_GDS_STRING_OK,true");
        if (!NeedShowTOS())
        {
            SendNotification("PRE_GDS_STRING_OK");
        }
    }

    public void reportLoadingComplete(bool otaStart)
    {
        Dictionary<string, string> _variables = new Dictionary<string, string>();
        _variables.Add("action", "BIService.loadingComplete");
        _variables.Add("ignoreRetry", "true");
        // otaStart is sent as "1" or "0".
        _variables.Add("otaStart", otaStart?"1":"0");
        HDebug.Log("report loading complete");
        DServerConnection.instance.Post<BaseVO>("gateway.php", _variables, doNothing_completedHandler);
    }

    public void reportOTAComplete()
    {
        Dictionary<string, string> _variables = new Dictionary<string, string>();
        _variables.Add("action", "BIService.otaComplete");
        _variables.Add("ignoreRetry", "true");
        HDebug.Log("report ota complete");
        DServerConnection.instance.Post<BaseVO>("gateway.php", _variables, doNothing_completedHandler);
    }

    protected void doNothing_completedHandler(BaseVO vo)
    {

    }

    private void preInitLocalStr()
    {
        this.preLocalDic = readLocalSTR();
        // DataStr is initialized only when the cached file was read and parsed.
        if (this.preLocalDic != null)
        {
            DataStr.initData(this.preLocalDic);
        }
        string gestr = DataStr.getString("game.restart.Upgrade");
    }

    /// <summary>
    /// get local gds
    /// </summary>
    protected GDSVO readLocalGDS()
    {
        GDSVO _DataVO = null;
        try
        {
            // There is no existence check here. A missing file throws, the catch handles it, and
            // the method returns null.
            string gdsJson = System.IO.File.ReadAllText(gdsPathName);
            _DataVO = JsonReader.Deserialize<GDSVO>(gdsJson);
        }
        catch (Exception e)
        {
            HDebug.Log(e.StackTrace);
            _DataVO = null;
            // A file that cannot be read or parsed is deleted so it is not tried again.
            deleteFile(gdsPathName);
        }
        return _DataVO;
    }

    protected Dictionary<string, object> readLocalSTR()
    {
        Dictionary<string, object> _DataVO = null;
        try
        {
            // Returns null without touching the disk when no string file exists.
            if (!CacheFileExists(strPathName))
            {
                return null;
            }
            string strJson = System.IO.File.ReadAllText(strPathName);
            _DataVO = JsonReader.Deserialize<Dictionary<string, object>>(strJson);
        }
        catch (Exception e)
        {
            HDebug.Log(e.StackTrace);
            _DataVO = null;
            deleteFile(strPathName);
        }
        return _DataVO;
    }

    public void preLoadEnd()
    {
        // Forwards the stored sign-in response, which is null if no sign-in has succeeded.
        Facade.SendNotification("signInOk", signUserVO);
    }

    public void getLoginStatus()
    {
        if (flag_loginstatus)
        {
            return;
        }
        Dictionary<string, string> _variables = new Dictionary<string, string>();
        _variables.Add("action", "LoginService.getLoginStatus");
        DServerConnection.instance.Post<LoginStatusVO>("api/login/getloginstatus.php", _variables, getLoginStatus_completedHandler);
    }

    private void getLoginStatus_completedHandler(LoginStatusVO vo)
    {
        // Success alone is not enough: the rewards array must also be non-empty. Otherwise
        // listeners get a null body.
        if (vo.success && vo.rewards != null && vo.rewards.Length > 0)
        {
            flag_loginstatus = true;
            vo.mergeSelfData();
            SendNotification("login_status_loaded", vo);
        }
        else
        {
            SendNotification("login_status_loaded", null);
        }
    }

    // 会主动刷成就，在此处填入主动触发的数据
    public void updateSeed( bool forceQuest = false, Dictionary<string, string> DataParams = null)
    {
        nowTime = DateTime.Now;
        Dictionary<string, string> post = new Dictionary<string, string>();
        post.Add("action", "GameService.updateSeed");
        post.Add("ignoreRetry", "true");
        // When CompareToTime with 300 returns zero or more, UpdateAchi is "true" and oldTime moves
        // to now. Later calls then send "false" until the comparison passes again.
        post.Add("UpdateAchi", (Utils.CompareToTime(oldTime, nowTime, 300) >=  0) ? "true" : "false");
        if (Utils.CompareToTime(oldTime, nowTime, 300) >= 0)
            oldTime = nowTime;

        // The daily refresh flag always copies the achievement flag.
        post.Add("UpdateDaily", post["UpdateAchi"]);

        // Caller parameters are used only when forceQuest is true. They replace any key with the
        // same name, including "action".
        if (forceQuest && DataParams != null)
        {
            foreach (var key in DataParams.Keys)
            {
                if (post.ContainsKey(key))
                    post.Remove(key);
                post.Add(key, DataParams[key]);
            }
        }
        InboxProxy _InboxProxy = Facade.RetrieveProxy("InboxProxy") as InboxProxy;
        // Sends the highest mail ID InboxProxy knows about.
        post.Add("maxId", _InboxProxy.maxMailId.ToString());

        DServerConnection.instance.Post<UP_SEEDVO>("gateway.php", post, updateSeed_completedHandler);
    }

    protected void updateSeed_completedHandler(UP_SEEDVO upvo)
    {
        if (upvo.success)
        {
            // Resyncs the clock that onSecondTick advances between updates.
            _gameTime = upvo.time;
            if (upvo.chatInfo != null)
            {
                // chatInfo is replaced only when the response includes it.
                ApplicationVO.chatInfo = upvo.chatInfo;
            }
            SendNotification("update_seed", upvo);
        }
    }

    public void onSecondTick()
    {
        // Assumes one call per second to keep _gameTime in step with the server between syncs.
        _gameTime++;
    }

    public long gameTime
    {
        get
        {
            return _gameTime; ;
        }
    }

    /* ======= Localdata  Storage Start=============*/
    /// <summary>
    /// end like "str_en_w1"
    /// </summary>
    protected string strFileName
    {
        get
        {
            // The string and game data file names are fixed, so every language and world shares
            // one cache file for each type.
            return  "str_en_w1";
        }
    }

    protected string strPathName
    {
        get
        {
            return CacheFilePath("str", strFileName);
        }
    }

    protected string gdsFileName
    {
        get
        {
            return "gds_en_w1";
        }
    }

    protected string gdsPathName
    {
        get
        {
            return CacheFilePath("gds", gdsFileName);
        }
    }

    //////// Cache File /////

    /**
     * cacheType : gds/str/hud/hall/notes/msg/battlescene/bundle/crest
     */
    public string CacheFileDir(string cacheType = "")
    {
        // The directory is created on demand. An empty cacheType gives ".../cache//".
        string dirPath = Utils.GetMobileDeviceDocumentsPath() + "/cache/" + cacheType + "/";
        if (!Directory.Exists(dirPath))
        {
            Directory.CreateDirectory(dirPath);
        }
        return dirPath;
    }
    
    /**
     * cacheType : gds/str/hud/hall/notes/msg/battlescene/bundle
     */
    public string CacheFilePath(string cacheType = "", string fileCacheBreaker = "")
    {
        // For example, ("gds", "gds_en_w1") gives the gds cache directory followed by
        // "gds_en_w1.json".
        string fullFilePath = CacheFileDir(cacheType) + fileCacheBreaker+".json";
        return fullFilePath;
    }

    public bool CacheFileExists(string filePath)
    {
        return System.IO.File.Exists(filePath);
    }

    public bool WriteToCacheFile(string cacheType, string filePath, string fileContent)
    {
        try
        {
            // Deletes every file in the type's directory before writing. CleanCacheDir catches its
            // own errors, so the write still goes ahead if cleaning fails.
            CleanCacheDir(CacheFileDir(cacheType));
            // Overwrites the file instead of appending, using the platform's default encoding. Any
            // exception makes the method return false.
            using (StreamWriter sw = new StreamWriter(filePath,false,System.Text.Encoding.Default))
            {
                sw.Write(fileContent);
            }
            return true;
        }
        catch (Exception e)
        {
            HDebug.Log(e.StackTrace);
            return false;
        }
    }

    public void deleteFile(string filePath)
    {
        if (System.IO.File.Exists(filePath))
        {
            System.IO.File.Delete(filePath);
        }
    }

    public bool CleanCacheDir(string cacheDir)
    {
        try
        {
            // Deletes only the files at the top level. Subdirectories are left as they are.
            string [] cacheFiles = Directory.GetFiles(cacheDir);
            foreach (string cacheFilePath in cacheFiles)
            {
                File.Delete(cacheFilePath);
            }
            return true;
        }
        catch (Exception e)
        {
            HDebug.Log(e.StackTrace);
            return false;
        }
        
    }

    /* ======= Localdata  Storage End=============*/

    public void CheckOTAResource()
    {
        List<OTABundleVO> gdsCheck = new List<OTABundleVO>();
        var tempCards = GDSProxy.Instance.gdsVO.card;
        // Several cards can share one image, so each imgID is checked only once.
        HashSet<int> cardImgIDSet = new HashSet<int>();
        foreach (var id in tempCards.Keys)
        {
            if (cardImgIDSet.Contains(tempCards[id].imgID))
            {
                continue;
            }
            cardImgIDSet.Add(tempCards[id].imgID);
            // Only resources marked as initial are queued here. Others are skipped.
            bool _isInital = GDSProxy.Instance.IsInitialOTARes("" + tempCards[id].imgID, "0");
            if (!_isInital)
            {
                continue;//非InitialOTARes不会在这里下载
            }
            // Each card image is checked at two sizes, both against the same version number.
            string url = OTA_UITexture.GetCardResURL("" + tempCards[id].imgID, Card.CardSizeT.SIZE_126_126);
            int _version = GDSProxy.Instance.GetOTAResVersion("" + tempCards[id].imgID, "0");
            // Unity's Caching.IsVersionCached checks whether a bundle for this URL and version is
            // already stored on the device.
            if (!Caching.IsVersionCached(url, _version))
            {
                var ota = new OTABundleVO();
                ota.url = url;
                ota.version = _version;
                gdsCheck.Add(ota);
            }

            url = OTA_UITexture.GetCardResURL("" + tempCards[id].imgID, Card.CardSizeT.SIZE_195_293);
            _version = GDSProxy.Instance.GetOTAResVersion("" + tempCards[id].imgID, "0");
            if (!Caching.IsVersionCached(url, _version))
            {
                var ota = new OTABundleVO();
                ota.url = url;
                ota.version = _version;
                gdsCheck.Add(ota);
            }                        
                        
        }

        string[] imgBossArr = GDSProxy.Instance.gdsVO.imgBoss;
        HashSet<string> imgBossSet = new HashSet<string>();
        foreach (string imgBossStr in imgBossArr)
        {
            if (imgBossSet.Contains(imgBossStr))
            {
                continue;
            }
            imgBossSet.Add(imgBossStr);
            bool _isInital = GDSProxy.Instance.IsInitialOTARes(imgBossStr, "1");
            if (!_isInital)
            {
                continue;//非InitialOTARes不会在这里下载
            }
            string url = OTA_UITexture.GetBossResURL(imgBossStr);
            int _version = GDSProxy.Instance.GetOTAResVersion(imgBossStr, "1");
            if (!Caching.IsVersionCached(url, _version))
            {
                var ota = new OTABundleVO();
                ota.url = url;
                ota.version = _version;
                gdsCheck.Add(ota);
            }
        }

        string[] imgQuestArr = GDSProxy.Instance.gdsVO.imgQuest;
        HashSet<string> imgQuestSet = new HashSet<string>();
        foreach (string imgQuestStr in imgQuestArr)
        {
            if (imgQuestSet.Contains(imgQuestStr))
            {
                continue;
            }
            imgQuestSet.Add(imgQuestStr);
            bool _isInital = GDSProxy.Instance.IsInitialOTARes(imgQuestStr, "2");
            if (!_isInital)
            {
                continue;//非InitialOTARes不会在这里下载
            }
            string url = OTA_UITexture.GetQuestResURL(imgQuestStr);
            int _version = GDSProxy.Instance.GetOTAResVersion(imgQuestStr, "2");
            if (!Caching.IsVersionCached(url, _version))
            {
                var ota = new OTABundleVO();
                ota.url = url;
                ota.version = _version;
                gdsCheck.Add(ota);
            }
        }

        // Misc resources come already chosen by GetInitialMiscOTARes, and are not deduplicated or
        // filtered again here.
        List<string> miscRes = GDSProxy.Instance.GetInitialMiscOTARes();
        
        for (int i = 0; i < miscRes.Count; i++)
        {
            string url = OTA_UITexture.GetMiscResURL(miscRes[i]);
            int _version = GDSProxy.Instance.GetOTAResVersion(miscRes[i], "4");
            if (!Caching.IsVersionCached(url, _version))
            {
                var ota = new OTABundleVO();
                ota.url = url;
                ota.version = _version;
                gdsCheck.Add(ota);
            }
        }

        // The count is sent first. Then either the download list or the ready notification
        // follows.
        SendNotification("pre_check_ota_resource_start", gdsCheck.Count);
        
        if (gdsCheck.Count > 0)
        {
            SendNotification("game_download_launch_ota_resource", gdsCheck);
        }
        else
        {
            SendNotification("pre_check_ota_resource_ok");
        }
    }

    public void SendCommonBILog(string type, Dictionary<string, string> param = null)
    {
        // Nothing is sent before a login token exists.
        if (!string.IsNullOrEmpty(ApplicationVO.loginToken))
        {
            Dictionary<string, string> _variables = new Dictionary<string, string>();
            _variables.Add("action", "BIService.custom");
            _variables.Add("type", type);
            _variables.Add("ignoreRetry", "true");
            _variables.Add("ignoreFakeServer", "true");
            if (param != null && param.Count > 0)
            {
                foreach (var kv in param)
                {
                    // param must not repeat a key that is already set, such as "action", because
                    // Dictionary.Add throws on a duplicate key.
                    _variables.Add(kv.Key, kv.Value);
                }
            }

            DServerConnection.instance.Post<BaseVO>("gateway.php", _variables, CompleteBILogCallBack);
        }
    }

    public void CompleteBILogCallBack(BaseVO vo)
    {
        HDebug.Log("---------------------------finish common BI Log");
    }

    public void getLoginRewards()
    {
        Dictionary<string, string> post = new Dictionary<string, string>();
        post.Add("action", "GameService.getLoginRewards");

        // Sends the same request as manualShowLoginRewards. Only the notification sent by the
        // handler differs.
        DServerConnection.instance.Post<NewLoginRewardVO>("gateway.php", post, getLoginReward_completedHandler);
    }

    private void getLoginReward_completedHandler(NewLoginRewardVO vo)
    {
        SendNotification("login_reward_loaded", vo);
    }

    public void manualShowLoginRewards()
    {
        Dictionary<string, string> post = new Dictionary<string, string>();
        post.Add("action", "GameService.getLoginRewards");

        DServerConnection.instance.Post<NewLoginRewardVO>("gateway.php", post, manualShowLoginRewards_completedHandler);
    }

    private void manualShowLoginRewards_completedHandler(NewLoginRewardVO vo)
    {
        SendNotification("manul_show_login_reward", vo);
    }

    public void getOnlineServers()
    {
        Dictionary<string, string> post = new Dictionary<string, string>();
        post.Add("action", "GameService.getOnlineServer");

        DServerConnection.instance.Post<RealmsInfosVO>("api/game/getonlineserver.php", post, onlineServers_completeHandler);
    }

    /// <summary>
    /// call back of get online servers 
    /// </summary>
    /// <param name="vo"></param>
    protected void onlineServers_completeHandler(RealmsInfosVO vo)
    {
        SendNotification("module_online_realms_list", vo);
    }

    public void changeOnlineServer(string desiredServerId)
    {
        Dictionary<string, string> post = new Dictionary<string, string>();
        post.Add("action", "UserService.changeLoginServer");
        post.Add("desiredWorld", desiredServerId);

        DServerConnection.instance.Post<RealmSwitchVO>("api/user/changeloginserver.php", post, changeOnlineServer_completeHandler);
    }

    /// <summary>
    /// call back of change online server
    /// </summary>
    /// <param name="vo"></param>
    protected void changeOnlineServer_completeHandler(RealmSwitchVO vo)
    {
        SendNotification("module_change_realms", vo);
    }

    public void SendGotStringkeys(HashSet<string> keys)
    {
        if (keys != null && keys.Count > 0)
        {
            StringBuilder strBld = new StringBuilder();
            foreach (var key in keys)
            {
                // Each key is followed by ";", so {"a", "b"} becomes "a;b;" in the HashSet's
                // enumeration order.
                strBld.Append(key + ";");
            }
            Dictionary<string, string> variables = new Dictionary<string, string>();
            variables.Add("action", "GameService.updateKeyList");
            variables.Add("keys", strBld.ToString());
            variables.Add("ignoreRetry", "true");

            // Sent with no completion callback.
            DServerConnection.instance.Post<BaseVO>("api/game/updatekeylist.php", variables, null);
        }
    }
}
