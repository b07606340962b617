/*
 * Shows a downloadable picture on the sibling UITexture. Each Set method usually paints a bundled
 * placeholder from Resources first. It then builds a content-server URL from the root, a category
 * folder and an ID, and records the URL, version, pool and completion callback in the backup
 * fields. Finally it asks AssetPool.Instance to fetch the picture. When the pool answers, an
 * OnLoad method builds a fresh material with the normal, grey or foil shader and assigns the
 * texture. Placeholders are lazy static caches shared by every instance, and Reload replays
 * whatever the backup fields last recorded.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UITexture))]
public class OTA_UITexture : MonoBehaviour
{
    /// <summary>
    /// Version segment placed in every bundle URL, so changing it points all downloads at a
    /// different server folder.
    /// </summary>
    public const string Unity_AssetBundle_Version = "430";

    /// <summary>
    /// Filled in Awake; Set methods fetch it again when it is null, for example when they are
    /// called on an object whose Awake has not run yet.
    /// </summary>
    private UITexture texture_;
    /// <summary>
    /// The four backup fields hold the last request for Reload; an empty urlBackup means nothing
    /// has been requested yet, and Reload then does nothing.
    /// </summary>
    private int versionBackup;
    private AssetPoolId poolIdBackup;
    private System.Action<Texture> loadCompletedActionBackup;
    private string urlBackup = string.Empty;

    #region Default Resource at Init

    /// <summary>
    /// Static, so all instances share one loaded copy; each getter below loads on first use and
    /// again after ReleaseDefaultRes has cleared the field.
    /// </summary>
    private static Texture2D m_card_s1;
    private static Texture2D m_card_s2;
    private static Texture2D m_card_s3;
    private static Texture2D m_card_s4;
    private static Texture2D m_card_s5;
    private static Texture2D m_res_gacha;
    private static Texture2D m_res_boss;
    private static Texture2D m_res_achievement_icon;
    private static Texture2D m_res_combo_icon;
    private static Texture2D m_res_event_center_icon;
    private static Texture2D m_res_quest_city_icon;
    private static Texture2D m_fio_uv;
    private static Texture2D m_fio_gradient;

    /// <summary>
    /// Only the card, gacha, boss and foil textures are unloaded and cleared here; the achievement,
    /// combo, event-center and quest-city icons keep their cached references.
    /// </summary>
    public static void ReleaseDefaultRes()
    {
        HDebug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx unload resources \n");
        Resources.UnloadAsset(m_card_s1);
        Resources.UnloadAsset(m_card_s2);
        Resources.UnloadAsset(m_card_s3);
        Resources.UnloadAsset(m_card_s4);
        Resources.UnloadAsset(m_card_s5);
        Resources.UnloadAsset(m_res_gacha);
        Resources.UnloadAsset(m_res_boss);
        Resources.UnloadAsset(m_fio_uv);
        Resources.UnloadAsset(m_fio_gradient);

        // Clearing the fields makes the getters load from Resources again instead of returning the
        // unloaded reference.
        m_card_s1 = null;
        m_card_s2 = null;
        m_card_s3 = null;
        m_card_s4 = null;
        m_card_s5 = null;
        m_res_gacha = null;
        m_res_boss = null;
        m_fio_uv = null;
        m_fio_gradient = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Resources.Load gives null when nothing is at the path, and the cast gives null for a
    /// non-Texture2D; the field then stays null and every access retries the load, which is why
    /// callers null-check before painting.
    /// </summary>
    public static Texture2D default_card_s1
    {
        get{
            if (m_card_s1 == null){
                m_card_s1 = Resources.Load("DefaultPack/Card/126_126/default") as Texture2D;
            }
            return m_card_s1;
        }
    }

    public static Texture2D default_card_s2
    {
        get{
            if (m_card_s2 == null){
                m_card_s2 = Resources.Load("DefaultPack/Card/195_293/default") as Texture2D;
            }
            return m_card_s2;
        }
    }

    public static Texture2D default_card_s3
    {
        get{
            if (m_card_s3 == null){
                m_card_s3 = Resources.Load("DefaultPack/Card/360_540/default") as Texture2D;
            }
            return m_card_s3;
        }
    }

    public static Texture2D default_card_s4
    {
        get{
            if (m_card_s4 == null){
                m_card_s4 = Resources.Load("DefaultPack/Card/360_540/default") as Texture2D;
            }
            return m_card_s4;
        }
    }

    public static Texture2D default_card_s5
    {
        get{
            if (m_card_s5 == null){
                m_card_s5 = Resources.Load("DefaultPack/Card/784_164/default") as Texture2D;
            }
            return m_card_s5;
        }
    }

    public static Texture2D default_gacha
    {
        get{
            if (m_res_gacha == null){
                m_res_gacha = Resources.Load("Gacha/gacha_2") as Texture2D;
            }
            return m_res_gacha;
        }
    }

    public static Texture2D default_boss
    {
        get{
            if (m_res_boss == null){
                m_res_boss = Resources.Load("DefaultPack/Boss/default") as Texture2D;
            }
            return m_res_boss;
        }
    }

    public static Texture2D default_achievement_icon
    {
        get
        {
            if (m_res_achievement_icon == null)
            {
                m_res_achievement_icon = Resources.Load("DefaultPack/Achievement/default") as Texture2D;
            }
            return m_res_achievement_icon;
        }
    }

    public static Texture2D default_combo_icon
    {
        get
        {
            if (m_res_combo_icon == null)
            {
                m_res_combo_icon = Resources.Load("DefaultPack/SkillCombo/default") as Texture2D;
            }
            return m_res_combo_icon;
        }
    }

    public static Texture2D default_event_center_icon
    {
        get
        {
            if (m_res_event_center_icon == null)
            {
                m_res_event_center_icon = Resources.Load("DefaultPack/Achievement/default") as Texture2D;
            }
            return m_res_event_center_icon;
        }
    }

    public static Texture2D default_quest_city_icon
    {
        get
        {
            if (m_res_quest_city_icon == null)
            {
                m_res_quest_city_icon = Resources.Load("DefaultPack/CityIcon/default") as Texture2D;
            }
            return m_res_quest_city_icon;
        }
    }

    public static Texture2D default_fio_uv
    {
        get
        {
            if (m_fio_uv == null)
            {
                m_fio_uv = Resources.Load("materials/mask") as Texture2D;
            }
            return m_fio_uv;
        }
    }

    public static Texture2D default_fio_gradient
    {
        get
        {
            if (m_fio_gradient == null)
            {
                m_fio_gradient = Resources.Load("materials/gradient") as Texture2D;
            }
            return m_fio_gradient;
        }
    }

    #endregion
    public static string OTA_AssetBundle_Root{
        get
        {
            // cdnUrl is concatenated directly, with no separator inserted, so it must end with one
            // for the version folder to form a proper path segment.
            return ApplicationVO.cdnUrl + Unity_AssetBundle_Version + "/android/";
        }
    }

    public UITexture texture
    {
        get
        {
            return texture_;
        }
    }

    private void Awake()
    {
        texture_ = GetComponent<UITexture>();
    }

    /// <summary>
    /// Material last built by an OnLoad method, destroyed when the next one replaces it.
    /// </summary>
    private Material loadedMaterial_;

    private void ReplaceLoadedMaterial(Material mat)
    {
        Material old = loadedMaterial_;
        texture_.material = mat;
        loadedMaterial_ = mat;
        if (old != null && old != mat)
        {
            if (Application.isPlaying) Destroy(old); else DestroyImmediate(old);
        }
    }

    /// <summary>
    /// Foil completion: adjusts the parent panel's clipping, builds a material from the foil
    /// shader, then binds the picture and the two helper textures. A null texture only logs, so the
    /// placeholder stays on screen.
    /// </summary>
    public void OnLoadResCompleteFio(Texture texture)
    {
        if (texture_ != null && texture != null)
        {
            ChangeParentPanelClip(texture_.gameObject);
            Shader shader = Shader.Find("Unlit/GuiTransforRotateUVsMaskGrey (AlphaClip)");
            ReplaceLoadedMaterial(new Material(shader));
            PrepareFioMaterial(texture_.material, texture);
        }
        else if (texture == null)
        {
            Debug.LogWarning("OnLoadResComplete,texture do not exist!");
        }
    }

	/// <summary>
	/// Walks up from the parent to the nearest UIPanel. Only a panel with no clipping is changed,
	/// switching it to AlphaClip to match the clip variant named by the foil shader; panels that
	/// already clip are left as they are.
	/// </summary>
	public void ChangeParentPanelClip(GameObject go)
	{
		 if(go != null)
	     {
			Transform parentTransform = go.transform.parent;
			UIPanel parentPanel = NGUITools.FindInParents<UIPanel>(parentTransform.gameObject);		// Be sure to adapt the panel to Non Clip(alpha clip)
            if(parentPanel != null){

				   Debug.Log("Parent panel name :" + parentPanel.name);
                   if (parentPanel.clipping == UIDrawCall.Clipping.None)
                   {
                       parentPanel.clipping = UIDrawCall.Clipping.AlphaClip;		
                       // Clip range is centred at half the screen width and minus half the height,
                       // 2000 by 2000 in size; on a 1280x720 screen the centre is (640, -360).
                       parentPanel.clipRange = new Vector4(UIRoot.screenWidth / 2, -UIRoot.screenHeight / 2, 2000, 2000 );
                   }
               }
        }
	}

    /// <summary>
    /// The explicit cast to Texture2D throws for any other Texture type, so tex must be a
    /// Texture2D. The gradient scale of (0.5, 1) samples half of the gradient horizontally.
    /// </summary>
    public void PrepareFioMaterial(Material mat, Texture tex)
    {
        if (mat != null && tex != null)
        {
            mat.SetTexture("_MainTex", (Texture2D)tex);
            mat.SetTexture("_UVBaseTex", default_fio_uv);
            mat.SetTexture("_ColorGradientTex", default_fio_gradient);
            mat.SetTextureScale("_ColorGradientTex", new Vector2(0.5f, 1.0f));           
        }
     
    }

    /// <summary>
    /// Plain completion, also called directly to paint placeholders. If texture_ is null while
    /// texture is not, nothing happens and nothing is logged; `as Texture2D` assigns null for other
    /// texture types.
    /// </summary>
    public void OnLoadResComplete(Texture texture)
    {
        if (texture_ != null && texture != null)
        {
            Shader shader = Shader.Find("Unlit/Transparent Colored");
            ReplaceLoadedMaterial(new Material(shader));
            texture_.material.mainTexture = texture as Texture2D;
        }
        else if (texture == null)
        {
            Debug.LogWarning("OnLoadResComplete,texture do not exist!");
        }
    }
    
    /// <summary>
    /// Same as OnLoadResComplete but uses the grey shader, for locked or disabled looks.
    /// </summary>
    public void OnLoadResComplete_gray(Texture texture)
    {
        if (texture_ != null && texture != null)
        {
            Shader shader = Shader.Find("Unlit/Transparent Colored (Gray)");
            ReplaceLoadedMaterial(new Material(shader));
            texture_.material.mainTexture = texture as Texture2D;
        }
        else if (texture == null)
        {
            Debug.LogWarning("OnLoadResComplete_gray,texture do not exist!");
        }
    }

    /// <summary>
    /// Maps the size to a file-name prefix. For example, cardID "123" with SIZE_195_293 gives root
    /// + "card/card_s2_123.unity3d". An unlisted size leaves fileName empty, so the URL ends at
    /// "card/".
    /// </summary>
    public static string GetCardResURL(string cardID, Card.CardSizeT size)
    {
        string fileName = string.Empty;
        switch (size)
        {
            case Card.CardSizeT.SIZE_126_126:
                fileName = "card_s1_" + cardID + ".unity3d";
                break;
            case Card.CardSizeT.SIZE_195_293:
                fileName = "card_s2_" + cardID + ".unity3d";
                break;
            case Card.CardSizeT.SIZE_360_540:
                fileName = "card_s3_" + cardID + ".unity3d";
                break;
            case Card.CardSizeT.SIZE_640_960:
                fileName = "card_big_" + cardID + ".unity3d";
                break;
            case Card.CardSizeT.SIZE_784_164:
                fileName = "card_s5_" + cardID + ".unity3d";
                break;
            default:
                break;
        }
        return OTA_AssetBundle_Root + "card/" + fileName;
    }

    /// <summary>
    /// Gives the same URL as GetCardResURL with SIZE_640_960.
    /// </summary>
    public static string GetCardBigResURL(string cardID){
        return OTA_AssetBundle_Root + "card/card_big_" + cardID + ".unity3d";
    }

    /// <summary>
    /// The placeholder is chosen by the same size switch as the URL; an unlisted size gets no
    /// placeholder and the current picture stays until the download lands.
    /// </summary>
    public void SetCardRes(string cardID, Card.CardSizeT size, int version, AssetPoolId poolId = AssetPoolId.DEFAULT, bool bGary = false, bool bFio = false)
    {
        if (texture_ == null)
        {
            texture_ = GetComponent<UITexture>();
        }
        Texture2D p_defaultRes = null;
        string url = GetCardResURL(cardID, size);

        switch (size)
        {
            case Card.CardSizeT.SIZE_126_126:
                p_defaultRes = default_card_s1;
                break;
            case Card.CardSizeT.SIZE_195_293:
                p_defaultRes = default_card_s2;
                break;
            case Card.CardSizeT.SIZE_360_540:
                p_defaultRes = default_card_s3;
                break;
            case Card.CardSizeT.SIZE_640_960:
                p_defaultRes = default_card_s4;
                break;
            case Card.CardSizeT.SIZE_784_164:
                p_defaultRes = default_card_s5;
                break;
            default:
                break;
        }

        if (p_defaultRes != null)
        {
            // Painting the placeholder before the request means something is visible while
            // downloading, and the pool's callback later replaces the material.
            OnLoadResComplete(p_defaultRes);
        }

        urlBackup = url;
        versionBackup = version;
        poolIdBackup = poolId;
        // Grey is tested first, so when both bGary and bFio are true the grey look wins and foil
        // is ignored.
        if (bGary)
		{
			loadCompletedActionBackup = OnLoadResComplete_gray;
            AssetPool.Instance.GetAsset(url, version, OnLoadResComplete_gray, poolId);
        }
        else if (bFio)
		{
			loadCompletedActionBackup = OnLoadResCompleteFio;
            AssetPool.Instance.GetAsset(url, version, OnLoadResCompleteFio, poolId);
        }
        else
        {
			loadCompletedActionBackup = OnLoadResComplete;
            AssetPool.Instance.GetAsset(url, version, OnLoadResComplete, poolId);
        }
    }

    /// <summary>
    /// Always uses the 784x164 banner size and its placeholder, and offers no foil look.
    /// </summary>
    public void SetAdCardRes(string cardID, int version, AssetPoolId poolId = AssetPoolId.DEFAULT, bool bGary = false)
    {
        if (texture_ == null)
        {
            texture_ = GetComponent<UITexture>();
        }
        string url = GetCardResURL(cardID, Card.CardSizeT.SIZE_784_164);

        if (default_card_s5 != null)
        {
            OnLoadResComplete(default_card_s5);
        }

        urlBackup = url;
        versionBackup = version;
        poolIdBackup = poolId;
        if (bGary)
        {
            loadCompletedActionBackup = OnLoadResComplete_gray;
            AssetPool.Instance.GetAsset(url, version, OnLoadResComplete_gray, poolId);
        }
        else
        {
            loadCompletedActionBackup = OnLoadResComplete;
            AssetPool.Instance.GetAsset(url, version, OnLoadResComplete, poolId);
        }

    }

    public void SetLatestCardRes(string cardID, Card.CardSizeT size, AssetPoolId poolId = AssetPoolId.DEFAULT, bool bFoil = false)
    {

        // The version comes from GDSProxy for this card ID. Grey is always off, so only the normal
        // or foil look can result.
        int version = GDSProxy.Instance.GetOTAResVersion(cardID, "0");
        SetCardRes(cardID, size, version, poolId, false, bFoil);

    }

    #region Boss

    public static string GetBossResURL(string bossID)
    {
        return OTA_AssetBundle_Root + "boss/boss_" + bossID + ".unity3d";
    }

    /// <summary>
    /// Boss pictures always go to the DEFAULT pool and use the normal shader.
    /// </summary>
    public void SetBossRes(string bossID, int version)
    {
        if (texture_ == null)
        {
            texture_ = GetComponent<UITexture>();
        }
        Texture2D p_defaultRes = default_boss;

        if (p_defaultRes != null)
        {
            OnLoadResComplete(p_defaultRes);
        }

        string url = GetBossResURL(bossID);
        urlBackup = url;
        versionBackup = version;
        poolIdBackup = AssetPoolId.DEFAULT;
        loadCompletedActionBackup = OnLoadResComplete;
        AssetPool.Instance.GetAsset(url, version, OnLoadResComplete, AssetPoolId.DEFAULT);
    }

    #endregion

    #region QuestCity

    public static string GetQuestCityIconURL(string iconID)
    {
        return OTA_AssetBundle_Root + "misc/cityIcon_" + iconID + ".unity3d";
    }

    public static string GetQuestCityStatusURL(string status)
    {
        return OTA_AssetBundle_Root + "misc/cityStatus_" + status + ".unity3d";
    }

    /// <summary>
    /// Caller's callback for city icons, held per instance, so a later SetCityIconOnMap replaces it
    /// even if an earlier download has not finished.
    /// </summary>
    private System.Action<Texture> CityEventResCallback;

    /// <summary>
    /// Takes a ready URL, such as one built by GetQuestCityIconURL or GetQuestCityStatusURL, rather
    /// than an ID.
    /// </summary>
    public void SetCityIconOnMap(string url, int version, bool bGray, System.Action<Texture> cb)
    {
        if (texture_ == null)
        {
            texture_ = GetComponent<UITexture>();
        }
        CityEventResCallback = cb;
        Texture2D p_defaultRes = default_quest_city_icon;

        if (p_defaultRes != null)
        {
            OnLoadResComplete(p_defaultRes);
        }

        urlBackup = url;
        versionBackup = version;
        poolIdBackup = AssetPoolId.DEFAULT;
        if (bGray)
        {
            loadCompletedActionBackup = OnLoadCityEventResComplete_gray;
            AssetPool.Instance.GetAsset(url, version, OnLoadCityEventResComplete_gray, AssetPoolId.DEFAULT);
        }
        else
        {
            loadCompletedActionBackup = OnLoadCityEventResComplete;
            AssetPool.Instance.GetAsset(url, version, OnLoadCityEventResComplete, AssetPoolId.DEFAULT);
        }
    }

    /// <summary>
    /// Applies the texture first, then notifies the caller only when both the component and the
    /// texture exist, so a failed download never reaches the callback.
    /// </summary>
    public void OnLoadCityEventResComplete(Texture texture)
    {
        OnLoadResComplete(texture);
        if(texture_ != null && texture != null && CityEventResCallback != null)
        {
            CityEventResCallback(texture);
        }
    }

    public void OnLoadCityEventResComplete_gray(Texture texture)
    {
        OnLoadResComplete_gray(texture);
        if(texture_ != null && texture != null && CityEventResCallback != null)
        {
            CityEventResCallback(texture);
        }
    }
    #endregion

    #region Quest background

    public static string GetQuestResURL(string mapID)
    {
        return OTA_AssetBundle_Root + "quest/quest_" + mapID + ".unity3d";
    }

    /// <summary>
    /// Caching.IsVersionCached decides the path. A cached map is fetched directly, and an uncached
    /// one shows a default map while the real one downloads.
    /// </summary>
    public void SetQuestRes(string mapID, int version)
    {
        if (texture_ == null)
        {
            texture_ = GetComponent<UITexture>();
        }

        string url = GetQuestResURL(mapID);
        bool isCache = Caching.IsVersionCached(url, version);

        if(isCache){
            urlBackup = url;
            versionBackup = version;
            poolIdBackup = AssetPoolId.BG_QUEST;
            loadCompletedActionBackup = OnLoadResComplete;
            AssetPool.Instance.GetAsset(url, version, OnLoadResComplete, AssetPoolId.BG_QUEST);
        } else {
            Debug.Log("xxxxxxxxxxxx not  exists @@@@@@@@@@@ \n");
            // use first quest to avoid blank
            string defaultMapId = "Plains_1";
            // The default map's URL and version are built the same way as a requested one, with
            // the version taken from GDSProxy.
            string defaultUrl = GetQuestResURL(defaultMapId);
            int p_defaultVersion = GDSProxy.Instance.GetOTAResVersion(defaultMapId, "2");

            // The backups record the default map, so Reload shows the default map rather than the
            // requested one.
            urlBackup = defaultUrl;
            versionBackup = p_defaultVersion;
            poolIdBackup = AssetPoolId.BG_QUEST;
            loadCompletedActionBackup = OnLoadResComplete;
            AssetPool.Instance.GetAsset(defaultUrl, p_defaultVersion, OnLoadResComplete, AssetPoolId.BG_QUEST);
            // The null callback means this download only fills the cache; the requested map
            // appears only when SetQuestRes is called again and finds it cached.
            AssetPool.Instance.GetAsset(url, version, null, AssetPoolId.BG_QUEST);
        }
    }

    #endregion
    
    #region ads serves

    /// <summary>
    /// No placeholder is painted and the object is not hidden here, so the previous picture stays
    /// until the download lands.
    /// </summary>
    public void SetInterstitialAdsRes(string adPic, System.Action<Texture> onLoadAdsComplete, AssetPoolId poolID = AssetPoolId.DEFAULT)
    {
        int version = GDSProxy.Instance.GetOTAResVersion(adPic, "4");

        if (texture_ == null)
        {
            texture_ = GetComponent<UITexture>();
        }

        string url = GetMiscResURL(adPic);
        urlBackup = url;
        versionBackup = version;
        poolIdBackup = poolID;
        // `+=` combines the caller's delegate with OnLoadResComplete_misc_enable, which run in
        // that order: the caller first, then the material is set and the object activated. The
        // combined delegate is stored, so Reload runs both again.
        loadCompletedActionBackup = onLoadAdsComplete += OnLoadResComplete_misc_enable;
        AssetPool.Instance.GetAsset(url, version, loadCompletedActionBackup, poolID);
    }

    #endregion

    #region NPC

    public static string GetNpcResURL(string npcID)
    {
        return OTA_AssetBundle_Root + "npc/npc_" + npcID + ".unity3d";
    }

    public void SetNpcRes(string npcID, int version)
    {
        if (texture_ == null)
        {
            texture_ = GetComponent<UITexture>();
        }
        Texture2D p_defaultRes = default_card_s1;

        if (p_defaultRes != null)
        {
            OnLoadResComplete(p_defaultRes);
        }

        string url = GetNpcResURL(npcID);
        urlBackup = url;
        versionBackup = version;
        poolIdBackup = AssetPoolId.DEFAULT;
        loadCompletedActionBackup = OnLoadResComplete;
        AssetPool.Instance.GetAsset(url, version, OnLoadResComplete, AssetPoolId.DEFAULT);
    }

    #endregion

    #region MSC(繧､繝｣繝ｩ縺ｮ荳ｭ)
    /// <summary>
    /// Shared folder for misc, gacha, background, ad, achievement, daily-quest, event and combo
    /// pictures; "foo" gives root + "misc/foo.unity3d".
    /// </summary>
    public static string GetMiscResURL(string miscName)
    {
        return OTA_AssetBundle_Root + "misc/" + miscName + ".unity3d";
    }

    /// <summary>
    /// The version is looked up by the misc name itself, so names must match GDSProxy's keys.
    /// </summary>
    public void SetMiscRes(string miscName, bool needActive = false, AssetPoolId poolID = AssetPoolId.DEFAULT)
    {
        int version = GDSProxy.Instance.GetOTAResVersion(miscName, "4");

        if (texture_ == null)
        {
            texture_ = GetComponent<UITexture>();
        }

        string url = GetMiscResURL(miscName);
        urlBackup = url;
        versionBackup = version;
        poolIdBackup = poolID;

        // Traced cases: active with needActive false means it is hidden now and shown by
        // misc_enable after loading; inactive or needActive true uses OnLoadResComplete_misc,
        // which keeps the current active state, so an inactive object stays hidden.
        if (texture_.gameObject.activeSelf && !needActive)
        {
            // Do not active GameObject
            texture_.gameObject.SetActive(false);
            loadCompletedActionBackup = OnLoadResComplete_misc_enable;
            AssetPool.Instance.GetAsset(url, version, OnLoadResComplete_misc_enable, poolID);
        }
        else{
            loadCompletedActionBackup = OnLoadResComplete_misc;
            AssetPool.Instance.GetAsset(url, version, OnLoadResComplete_misc, poolID);
        }
    }

    #endregion


    #region Gacha

    /// <summary>
    /// Works like SetMiscRes but paints the gacha placeholder first. When the object is then
    /// hidden, that placeholder is not seen; a null placeholder only logs a warning.
    /// </summary>
    public void SetGachaRes(string miscName, bool needActive = false, AssetPoolId poolID = AssetPoolId.DEFAULT)
    {
        int version = GDSProxy.Instance.GetOTAResVersion(miscName, "4");

        if (texture_ == null)
        {
            texture_ = GetComponent<UITexture>();
        }

       

       OnLoadResComplete(default_gacha);

		string url = GetMiscResURL(miscName);
        urlBackup = url;
        versionBackup = version;
        poolIdBackup = poolID;

        if (texture_.gameObject.activeSelf && !needActive)
        {
            // Do not active GameObject
            texture_.gameObject.SetActive(false);
            loadCompletedActionBackup = OnLoadResComplete_misc_enable;
            AssetPool.Instance.GetAsset(url, version, OnLoadResComplete_misc_enable, poolID);
        }
        else{
            loadCompletedActionBackup = OnLoadResComplete_misc;
            AssetPool.Instance.GetAsset(url, version, OnLoadResComplete_misc, poolID);
        }
    }



    #endregion

    #region Background

    /// <summary>
    /// No placeholder is painted, so the old background stays until a matching download arrives.
    /// </summary>
    public void SetMainBackgroundRes(string miscName, bool needActive = false, AssetPoolId poolID = AssetPoolId.DEFAULT)
    {
        int version = GDSProxy.Instance.GetOTAResVersion(miscName, "4");
        
        if (texture_ == null)
        {
            texture_ = GetComponent<UITexture>();
        }

        string url = GetMiscResURL(miscName);
        urlBackup = url;
        versionBackup = version;
        poolIdBackup = poolID;

        loadCompletedActionBackup = OnLoadBackgroundResComplete;
        AssetPool.Instance.GetAsset(url, version, OnLoadBackgroundResComplete, poolID);
    }


    public void OnLoadBackgroundResComplete(Texture texture)
	{
        if (texture_ != null && texture != null)
        {
            // Compares the loaded texture's name with MainContainer.lastBGPath, so a slow download
            // for a background that has since been replaced is dropped. lastBGPath must hold the
            // same string as the texture's name.
            if (texture.name == MainContainer.lastBGPath)
            {
                Shader shader = Shader.Find("Unlit/Transparent Colored");
                ReplaceLoadedMaterial(new Material(shader));
                texture_.material.mainTexture = texture as Texture2D;
            }
            else
            {
                Debug.LogWarning("OnLoadResComplete_misc,texture has changed!");
            }
        }
        else if (texture == null)
        {
            Debug.LogWarning("OnLoadResComplete,texture do not exist!");
        }
    }

    #endregion

    #region Complete Callback
    /// <summary>
    /// Sets the material but leaves the active state alone.
    /// </summary>
    public void OnLoadResComplete_misc(Texture texture)
    {
        if(texture_ != null && texture != null)
        {
            Shader shader = Shader.Find("Unlit/Transparent Colored");
            ReplaceLoadedMaterial(new Material(shader));
            texture_.material.mainTexture = texture as Texture2D;
        }
        else if(texture == null)
        {
            Debug.LogWarning("OnLoadResComplete_misc,texture do not exist!");
        }
    }

    /// <summary>
    /// Activates the object only on success; with a null texture it stays hidden from the Set call
    /// that deactivated it.
    /// </summary>
    public void OnLoadResComplete_misc_enable(Texture texture)
    {
        if (texture_ != null && texture != null)
        {
            Shader shader = Shader.Find("Unlit/Transparent Colored");
            ReplaceLoadedMaterial(new Material(shader));
            texture_.material.mainTexture = texture as Texture2D;

            texture_.gameObject.SetActive(true);
        }
        else if (texture == null)
        {
            Debug.LogWarning("OnLoadResComplete_misc_enable,texture do not exist!");
        }
    }
    #endregion

    
    public static string GetSceneResURL(string sceneName)
    {
        return OTA_AssetBundle_Root + "scene/Scene_" + sceneName + ".unity3d";
    }

    /// <summary>
    /// For example, 7 gives "achie_icon_7", which SetMiscRes turns into root +
    /// "misc/achie_icon_7.unity3d".
    /// </summary>
    public static string GetAchievementIconResName(int iconID)
    {
        return "achie_icon_" + iconID;
    }

    public static string GetDailyQuestIconResName(int id)
    {
        return "dailyquest_icon_" + id;
    }

    #region achievement icon

    /// <summary>
    /// Fetches texture_ again when Awake has not run. The object is activated first
    /// and needActive is true, so SetMiscRes keeps it visible with the placeholder during the
    /// download.
    /// </summary>
    public void SetAchievementIcon(string name)
    {
        if (texture_ == null)
        {
            texture_ = GetComponent<UITexture>();
        }
        texture_.gameObject.SetActive(true);

        if (default_achievement_icon != null)
        {
            OnLoadResComplete_misc(default_achievement_icon);
        }
        SetMiscRes(name, true, AssetPoolId.ACHIEVEMENT_ICON);
    }

    #endregion

    #region DailyQuest icon

    public void SetDailyQuestIcon(int id)
    {
        // Negative ids are ignored and leave the picture unchanged; zero is accepted.
        if (id < 0) return;
        string name = GetDailyQuestIconResName(id);
        this.SetDailyQuestIcon(name);
    }

    /// <summary>
    /// Uses the achievement placeholder and the DAILY_QUEST pool; otherwise it follows the same
    /// steps as SetAchievementIcon.
    /// </summary>
    public void SetDailyQuestIcon(string name)
    {
        if (texture_ == null)
        {
            texture_ = GetComponent<UITexture>();
        }
        texture_.gameObject.SetActive(true);

        if (default_achievement_icon != null)
        {
            OnLoadResComplete_misc(default_achievement_icon);
        }
        SetMiscRes(name, true, AssetPoolId.DAILY_QUEST);
    }

    #endregion

    public void SetAchievementIcon(int iconID)
    {
        // Negative ids return early, so the current picture and backups stay unchanged.
        if (iconID < 0) return;
        string name = GetAchievementIconResName(iconID);
        SetAchievementIcon(name);
    }

    /// <summary>
    /// Event Center  Icon
    /// </summary>

    #region Event Center

    public static string GetEventCenterIconResName(string eventID)
    {
        return eventID;
    }

    /// <summary>
    /// A null or empty ID returns before touching the object or the backups; the ID itself is used
    /// as the misc resource name.
    /// </summary>
    public void SetEventCenterIcon(string eventID)
    {
        if (string.IsNullOrEmpty(eventID))
        {
            return;
        }

        string name = GetEventCenterIconResName(eventID);

        if (texture_ == null)
        {
            texture_ = GetComponent<UITexture>();
        }
        texture_.gameObject.SetActive(true);
        if (default_event_center_icon != null)
        {
            OnLoadResComplete_misc(default_event_center_icon);
        }
        SetMiscRes(name, true, AssetPoolId.EVENT_CENTER);
    }

    #endregion


    #region Team skill combo icon

    public static string GetTeamSkillComboIconResName(string skillType)
    {
        // For example, "fire" gives "skill_combo_fire", loaded from the misc folder.
        return "skill_combo_" + skillType;
    }

    public void SetComboIcon(string skillType)
    {
        // A null or empty skill type returns early, leaving the picture and backups unchanged.
        if (string.IsNullOrEmpty(skillType))
        {
            return;
        }

        string url = GetTeamSkillComboIconResName(skillType);
        if (!string.IsNullOrEmpty(url))
        {
            if (texture_ == null)
            {
                texture_ = GetComponent<UITexture>();
            }
            texture_.gameObject.SetActive(true);
            if (default_combo_icon != null)
            {
                OnLoadResComplete_misc(default_combo_icon);
            }
            SetMiscRes(url, true, AssetPoolId.SKILL_COMBO);
        }
    }
    #endregion

    /// <summary>
    /// Drops the material and hides the object but keeps the backups. A later Reload fetches again,
    /// and the object becomes visible only if the stored callback is OnLoadResComplete_misc_enable.
    /// </summary>
    public void Release()
    {
        if(texture_ != null)
        {
            HDebug.Log("Release texture " + texture_.name);
            texture_.material = null;
            texture_.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Passes needActive false, so an active target is hidden until its picture arrives.
    /// </summary>
    public static void SetItemOTATexture(string iconName, ref OTA_UITexture OTATex)
	{
		OTATex.SetMiscRes(iconName, false, AssetPoolId.DEFAULT);
	}

    /// <summary>
    /// Replays the stored callback, so grey, foil, city, ad or background handling stays the same;
    /// no placeholder is repainted.
    /// </summary>
    public void Reload()
    {
        if (string.IsNullOrEmpty(urlBackup))
        {
            return;
        }
        AssetPool.Instance.GetAsset(urlBackup, versionBackup, loadCompletedActionBackup, poolIdBackup);
    }
}
