/*
 * Shows a card as a prefab loaded from a downloaded asset bundle, with a placeholder texture until
 * the prefab arrives. Setting cardImgID or enabling the object releases whatever was loaded before
 * and starts the StartDownloadImage coroutine. That coroutine fetches the bundle through the Unity
 * cache using a version from GDSProxy, instantiates its main asset under cardPanel and scales it
 * for the chosen size. The bundle, the instance and the WWW request stay in fields until
 * ReleaseRes frees them, which happens on disable and before each new download.
 */
using System.Collections;
using UnityEngine;

public class CardMultiLayer : MonoBehaviour
{
    private string cardImgID_;
    private GameObject cardObject_;
    private AssetBundle assetBundle_;

    // 下载每个文件的超时时间
    private const float TimeoutForOneFile = 60.0f;
    /// <summary>
    /// Seconds left before the current download is given up. It is reset to TimeoutForOneFile at
    /// each start and reduced by the frame time while waiting.
    /// </summary>
    private float currDownloadingTime = 0f;
    

    public EXT_UITexture defaultImg;    // Download之前的默认图片
    public UISprite clanSprite;
    public EXT_UITiledSprite border;
    public UIPanel cardPanel;

    private WWW www;

    private Card.CardSizeT cardSize_ = Card.CardSizeT.SIZE_360_540;

    private bool mFoil = false;

    private static bool useBigResForAll = true;

    // 图片ID赋值(通过查找GDS获取到卡牌ID,再获取对应资源)
    public string cardImgID
    {
        get { return this.cardImgID_; }
        set
        {
            // Only a changed ID restarts loading. While the object is inactive the ID is only
            // stored, and OnEnable starts the download later. StopAllCoroutines keeps a single
            // download running at a time.
            if (cardImgID_ != value)
            {
                this.cardImgID_ = value;
                if (!this.gameObject.activeInHierarchy)
                {
                    return;
                }
                ReleaseRes();
                StopAllCoroutines();
                StartCoroutine(StartDownloadImage());
            }
        }
    }

    public void SetContent(DeckItemVO data)
    {
        cardImgID = data.imgID.ToString();
        mFoil = data.IsFoil;
        // Any clan value other than 1, 2 or 3 leaves the previous sprite name in place.
        switch (data.clan)
        {
            case 1:
                clanSprite.spriteName = "card_border_clan_camelot";
                break;
            case 2:
                clanSprite.spriteName = "card_border_clan_druid";
                break;
            case 3:
                clanSprite.spriteName = "card_border_clan_boss";
                break;
        }

        clanSprite.MakePixelPerfect();

        if (this.border != null && data != null)
        {
            border.spriteName = BorderSpriteName.getSpriteByBorderType2(data.borderType);
        }

    }

    // 尺寸赋值
    public Card.CardSizeT cardSize
    {
        get { return this.cardSize_; }
        set { this.cardSize_ = value; }
    }

    public static string GetCardMultiLayerURL(string cardID, Card.CardSizeT size, bool bFoil = false)
    {
        // The URL comes from the foil flag and the card ID. For example, ID 1001 with foil gives
        // the bundle root plus card/cardPrefab_s4_foil_1001.unity3d.
        string strSize = bFoil ? "s4_foil_" : "s4_";
        return OTA_UITexture.OTA_AssetBundle_Root + "card/cardPrefab_" + strSize + cardID + ".unity3d";
    }

    public void Start()
    {
        if (this.defaultImg != null)
        {
            switch (cardSize)
            {
                case Card.CardSizeT.SIZE_360_540:
                    defaultImg.setTexture(OTA_UITexture.default_card_s3);
                    break;
                case Card.CardSizeT.SIZE_640_960:
                    defaultImg.setTexture(OTA_UITexture.default_card_s4);
                    break;
            }
        }
    }

    /// <summary>
    ///  Unity生命周期方法-Enable
    /// </summary>
    public void OnEnable()
    {
        ReleaseRes();
        StartCoroutine(StartDownloadImage());
    }
    /// <summary>
    ///  Unity生命周期方法-Disable
    /// </summary>
    public void OnDisable()
    {
        // Coroutines stop before ReleaseRes so that a running download does not go on to read the
        // request after it is disposed.
        StopAllCoroutines();
        ReleaseRes();
    }

    public void ReleaseRes()
    {
        if (cardObject_ != null)
        {
            DestroyObject(cardObject_);
            cardObject_ = null;
        }

        if (assetBundle_ != null)
        {
            // Passing true also destroys every object that was loaded from the bundle.
            assetBundle_.Unload(true);
            assetBundle_ = null;
        }

        if (www != null)
        {
            www.Dispose();
            www = null;
        }
    }

    IEnumerator StartDownloadImage()
    {
        // The placeholder shows and the clan sprite hides until the prefab is in place. Any early
        // exit below leaves them in that state.
        defaultImg.gameObject.SetActive(true);
        clanSprite.gameObject.SetActive(false);

        if (string.IsNullOrEmpty(cardImgID_))
        {
            yield break;
        }

        // 等待缓存系统初始化完毕
        while (!Caching.ready)
        {
            yield return null;
        }
        yield return null;

        string url = GetCardMultiLayerURL(cardImgID_, cardSize_, mFoil);
        int version = GDSProxy.Instance.GetOTAResVersion(cardImgID_, "0");
        currDownloadingTime = TimeoutForOneFile;
        www = WWW.LoadFromCacheOrDownload(url, version);
        // Waits at most 60 seconds of frame time. On timeout the loop stops and www stays
        // assigned, so the next ReleaseRes disposes it.
        while (!www.isDone)
        {
            currDownloadingTime -= Time.deltaTime;
            if (currDownloadingTime > 0f)
            {
                yield return null;
            }
            else
            { 
                break;
            }
        }

        // 判断是否下载完成							
        if (www.error != null || currDownloadingTime <= 0f)
        {
            yield break;
        }

        assetBundle_ = www.assetBundle;
        GameObject tex = assetBundle_.mainAsset as GameObject;
        cardObject_ = Instantiate(tex) as GameObject;
        cardObject_.SetActive(true);
        cardObject_.transform.parent = cardPanel.gameObject.transform;
        cardObject_.transform.localPosition = Vector3.zero;
        cardObject_.transform.localEulerAngles = Vector3.zero;
        // 0.5625 is 360/640 and also 540/960, the ratio between the two size names.
        if (useBigResForAll && cardSize_ == Card.CardSizeT.SIZE_360_540)
        {
            float fScale = 0.5625f;
            cardObject_.transform.localScale = new Vector3(fScale, fScale, 1f);
        }
        else
        {
            cardObject_.transform.localScale = Vector3.one;
        }
        cardObject_.AddComponent<PerspectiveLayer>();
        cardObject_.GetComponent<PerspectiveLayer>().margin = new Vector2(56.25f, 56.25f);

        defaultImg.gameObject.SetActive(false);
        clanSprite.gameObject.SetActive(true);
    }
}
