/*
 * Runs the city backdrop through one scene instance reached by static calls. _SetBackground builds
 * the animated prefab once, records the tagged secretary and its depth, finds the tagged
 * background renderer, and sets particles by device memory. Show toggles the object and builds or
 * frees the background material.
 */
using UnityEngine;

/// <summary>
/// 背景的动画
/// </summary>
public class AniBackground : MonoBehaviour
{

    #region Public.
    /// <summary>
    /// the MainCamera.
    /// </summary>
    public Camera mCamera;
    public GameObject aniCamelotPrefab;
    public GameObject aniDruidPrefab;

    public GameObject goAniRoot;


    #endregion

    #region Private.

    /// <summary>
    /// the singleton AniBackground.
    /// </summary>
    protected static AniBackground _instance;

    /// <summary>
    /// 秘书.
    /// </summary>
    private GameObject go_secrectary;

    /// <summary>
    /// 秘书的位置.
    /// </summary>
    private Vector3 pos_secretary;

    /// <summary>
    /// 背景.
    /// </summary>
    private Renderer bgRender;


    /// <summary>
    /// 1 - camelot ,2 - druid.
    /// </summary>
    private int mClan;

    #endregion

    #region Unity Methods.
    void Awake()
    {
        // Every static wrapper goes through this reference, so a static call made before Awake
        // throws a NullReferenceException.
        _instance = this ;
    }
    void OnDestroy()
    {
        _instance = null;
    }
    void Start()
    {
    }

    #endregion


    #region Public Methods.

    /// <summary>
    /// 设置背景的动画.
    /// </summary>
    public static void SetBackground(int clan)
    {
        HDebug.Log("to set the animation of background, clan = " + clan + " \n");
        _instance._SetBackground(clan);
    }

    public static void Show(bool bTrue)
    {
        _instance.gameObject.SetActive(bTrue);
        _instance._showBg(bTrue);
    }

    public static void ShowSecrectary(bool bTrue)
    {
        _instance._showSecrectary(bTrue);
    }

    public static void ChangeSecretaryLayer(bool bTop)
    {
        _instance._ChangeSecretaryLayer(bTop);
    }

    #endregion

    #region Private Methods.

    /// <summary>
    /// 改变秘书的层次.
    /// </summary>
    private void _ChangeSecretaryLayer(bool bTop)
    {
        if (go_secrectary != null)
        {
            Vector3 pos = go_secrectary.transform.localPosition;
            // Only z changes: true uses -1, and false restores the z saved when the backdrop
            // loaded. With a saved z of 5, the secretary moves between -1 and 5.
            go_secrectary.transform.localPosition = new Vector3(pos.x, pos.y, bTop ? -1.0f : pos_secretary.z);
        }
    }

    private void _showSecrectary(bool bTrue)
    {
        if (go_secrectary != null)
        {
            go_secrectary.SetActive(bTrue);
        }
    }

    /// <summary>
    /// 显示背景.
    /// </summary>
    private void _showBg(bool bTrue)
    {
        // bgRender is set only by _SetBackground, so before that Show just toggles the object.
        if (bgRender == null)
        {
            return;
        }
        if (bTrue)
        {
            Shader mShader = Shader.Find("Unlit/Transparent Colored");
            // Each show builds a fresh material and fetches the texture again, because hiding
            // drops both.
            bgRender.sharedMaterial = new Material(mShader);
            bgRender.sharedMaterial.mainTexture = TextureManager.Instance.GetCityBgTexture();
        }
        if (!bTrue && bgRender.sharedMaterial != null)
        {
            if (bgRender.sharedMaterial.mainTexture != null)
            {
                // The texture is unloaded before the reference is cleared, which frees the
                // picture's memory while the screen is hidden.
                Resources.UnloadAsset(bgRender.sharedMaterial.mainTexture);
                bgRender.sharedMaterial.mainTexture = null;
            }
            Destroy(bgRender.sharedMaterial);
            bgRender.sharedMaterial = null;
        }


    }

    private void _SetBackground(int clan)
    {
        // Once the prefab is parented under goAniRoot, later calls return here, so the backdrop
        // loads at most once.
        if (goAniRoot.transform.childCount > 0)
        {
            return;
        }
        // Clan 1 stays 1, and any other value, such as 0 or 3, becomes 2.
        mClan = clan == 1 ? 1 : 2;
        string resPath = "Prefabs/Camelot";
        GameObject prefabAsset = Resources.Load(resPath, typeof(GameObject)) as GameObject;
        GameObject go = Instantiate(prefabAsset) as GameObject;
        go.transform.parent = goAniRoot.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        // 取得秘书的位置.
        go_secrectary = GameObject.FindGameObjectWithTag("secrectary_clan");
        // FindGameObjectWithTag searches the whole scene for an active object, so a hidden or
        // missing secretary leaves the field null and the secretary calls do nothing.
        if (go_secrectary != null)
        {
            pos_secretary = go_secrectary.transform.localPosition;
        }
        GameObject go_bg = GameObject.FindGameObjectWithTag("city_bg_clan");
        if (go_bg != null)
        {
            bgRender = go_bg.GetComponent<Renderer>();
        }
        DisableParticles();
    }

    /// <summary>
    /// 内存不足时关闭所有的ParticleSystem.
    /// </summary>
    private void DisableParticles()
    {
        // systemMemorySize is in megabytes: 512 keeps particles on, while 400 or less, such as
        // 256, turns them off.
        bool bEnableParticle = SystemInfo.systemMemorySize > 400;
        HDebug.Log("########## to support particleSystem " + SystemInfo.systemMemorySize + "\n");
        // Passing true includes inactive children, so every system under this object is set either
        // way.
        ParticleSystem[] pArray = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        HDebug.Log("pArray.length = " + pArray.Length + "\n");
        foreach (ParticleSystem ps in pArray)
        {
            ps.gameObject.SetActive(bEnableParticle);
        }
    }

    #endregion
}
