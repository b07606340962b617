/*
 * Displays one card at the full 640x960 size under imageRoot. SetContent chooses by the card's
 * resource type. Plain images get a new GameObject with an OTA_UITexture. Animation meshes are
 * fetched as an AssetBundle by the DownloadAndCache coroutine, and defaultImage stands in as a
 * placeholder until the bundle's main prefab is instantiated. The WWW request, the loaded bundle
 * and the spawned instance are kept in fields, so OnDisable can stop the download and release all
 * three. A tap raises closeHandler for the mediator.
 */
using System.Collections;
using Loading;
using UnityEngine;


public class CardDetailView : MonoBehaviour 
{
	#region member variable
    /// <summary>
    /// Seconds one bundle download may run before DownloadAndCache gives up, counted down by frame
    /// time.
    /// </summary>
    private const float TimeoutForOneFile=60f;
    
    public event System.Action closeHandler;

	public GameObject		 imageRoot;
	private GameObject		 imageIns;

	public UISlicedSprite	border;

	private WWW				 www;
	private AssetBundle		 bundle;
    private float currDownloadingTime = 0f;

	public EXT_UITexture	 defaultImage;

	private int 			resType = (int)CardResType.IMAGE;

	private Vector2			margin 	 = Vector2.zero;
	private string			BundleURL = string.Empty;
	private int 			version  = 1;
	#endregion

	#region UNITY_EIDTER MB METHOD
	private void Awake () 
	{
	}

	void OnEnable() 
	{
        this.defaultImage.setTexture(OTA_UITexture.default_card_s4, false);
        this.defaultImage.gameObject.SetActive(false);
    }

	void OnDisable() 
	{
		StopAllCoroutines();
		if (www != null)
		{
			www.Dispose();
			www = null;
		}
		if (bundle != null)
		{
			// Unload(true) also destroys the objects that were loaded from the bundle.
			bundle.Unload(true);
			bundle = null;
		}

		if (imageIns != null)
		{
			DestroyImmediate(imageIns);
			imageIns = null;
		}
	}

	void Start () 
	{
	}
	#endregion
	
	#region  内部函数
	public void SetContent(DeckItemVO card)
	{
		resType = card.resType;

		if(card!=null)
		   border.spriteName = BorderSpriteName.getSpriteByBorderType3(card.borderType);

		version = GDSProxy.Instance.GetOTAResVersion(card.imgID.ToString(),"0");

		if (resType == (int)CardResType.IMAGE)
		{
			imageIns = new GameObject();
			imageIns.transform.parent = imageRoot.transform;
			imageIns.transform.localPosition = Vector3.zero;
			imageIns.transform.localScale = new Vector3(640,960);
			imageIns.transform.localEulerAngles = Vector3.zero;

			imageIns.AddComponent<OTA_UITexture>();
			imageIns.GetComponent<OTA_UITexture>().SetCardRes(card.imgID.ToString(), Card.CardSizeT.SIZE_640_960, version, AssetPoolId.CARD_640, false,card.IsFoil);

		}
		else if (resType == (int)CardResType.ANIMATIONMESH)
		{
			BundleURL = CardMultiLayer.GetCardMultiLayerURL(card.imgID.ToString(), Card.CardSizeT.SIZE_640_960,card.IsFoil);
			StartCoroutine(DownloadAndCache());
		}
	}

    IEnumerator DownloadAndCache()
    {
		defaultImage.gameObject.SetActive(true);
		if (this.bundle != null)
		{
			this.bundle.Unload(true);
			this.bundle = null;
		}

        // Wait for the Caching system to be ready
        while (!Caching.ready)
        {
            yield return null;
        }

        // Example: at 60 fps each frame subtracts about 0.0167, so the loop yields roughly 3600
        // times before it breaks out on timeout.
        currDownloadingTime = TimeoutForOneFile;
        this.www = WWW.LoadFromCacheOrDownload(this.BundleURL, this.version);
        while (!this.www.isDone)
        {
            this.currDownloadingTime -= Time.deltaTime;
            if (this.currDownloadingTime > 0f)
                yield return null;
            else
                break;
        }

        // Reached both on a reported error and on timeout. Either way the request is dropped and
        // the placeholder stays visible.
        if ((this.www.error != null) || (this.currDownloadingTime<=0f))
        {
            Debug.LogError(this.www.error);
			this.www.Dispose();
			this.www = null;
			yield break;
        }


        this.bundle = this.www.assetBundle;

		if (resType == (int)CardResType.ANIMATIONMESH)
		{
			Object tex  = this.bundle.mainAsset as GameObject;
			imageIns 	= Instantiate(tex) as GameObject;

			imageIns.SetActive(true);
			imageIns.transform.parent = imageRoot.transform;
			imageIns.transform.localPosition 	= Vector3.zero;
			imageIns.transform.localScale 		= Vector3.one;
			imageIns.transform.localEulerAngles = Vector3.zero;

			imageIns.AddComponent<PerspectiveLayer>();
			imageIns.GetComponent<PerspectiveLayer>().InvertAcc 	= true;
			// The placeholder is hidden only once the animated card is in place.
			defaultImage.gameObject.SetActive(false);

		}

		if (www != null)
		{
			www.Dispose();
			www = null;
		}
    }

	public void OnClick()
	{
		closeHandler();
	}
	#endregion
}
