/*
 * Renders a guild crest on this object's material from a CrestSetting: a fixed base texture, a
 * style mask texture and an emblem texture, tinted by the base and primary colors. SetContent
 * keeps the setting by reference, loads the base texture synchronously and requests the style and
 * emblem textures from AssetPool. The material's _Alpha stays 0 until the load callbacks have
 * counted two textures, so a half-loaded crest stays invisible. The id properties write into the
 * shared setting and update the material at once; style and emblem changes also re-request their
 * texture.
 */
using UnityEngine;

public class OTA_Crest : MonoBehaviour {
	
	/// <summary>
	/// Sizes of the most recently loaded base and emblem textures, filled by SetContent and
	/// OnLoadMainTexComplete.
	/// </summary>
	public float baseTexWidth = 0;
	public float baseTexHeight = 0;
	public float emblemTexWidth = 0;
	public float emblemTexHeight = 0;

	private Color BaseColor;
	private Color PrimaryColor;

	/// <summary>
	/// Counts successful texture loads since the last SetContent or disable; 2 or more means the
	/// crest is shown.
	/// </summary>
	private int downLoadCount = 0;
	private int baseColorID;
	private CrestSetting setting = new CrestSetting();

	private Texture _baseTex;
	public EXT_UITexture Fg;
	
	
	// Use this for initialization
	void Start () {
		Shader shader = Shader.Find("Custom/Unlit_Crest3Tex3Color");
		if (shader == null) {
			Debug.LogError("shader is null!");
		}
		baseColorID = Shader.PropertyToID("_BaseColor");
	}
	
	// Update is called once per frame
	void Update () {	
	}
		
	void OnDisable()
	{
		// Unloads the base texture and hides the crest; it stays hidden until two more texture
		// loads arrive, as after a new SetContent.
		if(_baseTex != null)
			Resources.UnloadAsset(_baseTex);
		
		downLoadCount = 0;
		
		gameObject.renderer.material.SetFloat("_Alpha", 0);
	}

	public void Release()
	{
		if (_baseTex != null)
			Resources.UnloadAsset(_baseTex);
	}

	public void SetContent(CrestSetting _setting)
	{
		if (_setting == null) {
			return;
		}

		// Stores the caller's object, not a copy, so later changes made through the id properties
		// are visible to whoever passed it in.
		setting = _setting;

		downLoadCount = 0;
		gameObject.renderer.material.SetFloat("_Alpha", 0);

		_baseTex = Resources.Load("Texture/Guild/CrestBase", typeof(Texture)) as Texture;
		if (_baseTex != null) {
			baseTexWidth = _baseTex.width;
			baseTexHeight = _baseTex.height;
			gameObject.renderer.material.SetTexture("_BaseTex", _baseTex);
		} else {
			Debug.LogError("base texutre is null!");
		}

		// Type 1 requests the style texture and type 2 the emblem texture, each under its own pool
		// id so a mediator can release them by id.
		AssetPool.Instance.GetAsset(CrestItemCommonBase.GetResURL(setting.crestStyleId, 1),
		                                CrestItemCommonBase.GetImageVersionByID(setting.crestStyleId, 1),
		                                OnLoadStyleTexComplete,
		                                AssetPoolId.CREST_STYLE);

		AssetPool.Instance.GetAsset(CrestItemCommonBase.GetResURL(setting.crestEmblem, 2),
		                                CrestItemCommonBase.GetImageVersionByID(setting.crestEmblem, 2),
		                                OnLoadMainTexComplete,
		                                AssetPoolId.CREST_EMBLEM);

		// Colors are applied through the properties, which also write the same ids back into
		// setting.
		BaseColorID = _setting.crestBaseColor;
		PrimaryColorID = _setting.crestPrimaryColor;
	}

	/// <summary>
	/// True when any one of the four ids is premium; for example, a premium emblem alone makes the
	/// whole crest premium.
	/// </summary>
	public bool IsPremium() {
		return CrestStyleItem.IsPremium(setting.crestStyleId)
			|| CrestColorTintItem.IsPremium(setting.crestBaseColor)
			|| CrestColorTintItem.IsPremium(setting.crestPrimaryColor)
			|| CrestEmblemItem.IsPremium(setting.crestEmblem);
	}

	public int BaseColorID {
		get{ return setting.crestBaseColor; }
		set {
			setting.crestBaseColor = value;
			BaseColor = CrestItemCommonBase.GetColorByID(value);
			gameObject.renderer.material.SetColor("_BaseColor", BaseColor);
		}
	}

	public int StyleID {
		get{ return setting.crestStyleId; }
		// Requests the new texture without resetting _Alpha, so the old mask stays visible until
		// the callback replaces it.
		set {
			setting.crestStyleId = value;

			AssetPool.Instance.GetAsset(CrestItemCommonBase.GetResURL(value, 1),
			                                CrestItemCommonBase.GetImageVersionByID(value, 1),
			                                OnLoadStyleTexComplete,
			                                AssetPoolId.CREST_STYLE);
		}
	}

	public int EmblemID {
		get{ return setting.crestEmblem; }
		set {
			setting.crestEmblem = value;
			AssetPool.Instance.GetAsset(CrestItemCommonBase.GetResURL(value, 2),
			                                CrestItemCommonBase.GetImageVersionByID(value, 2),
			                                OnLoadMainTexComplete,
			                                AssetPoolId.CREST_EMBLEM);
		}
	}

	public int PrimaryColorID {
		get{ return setting.crestPrimaryColor;}
		set{
			setting.crestPrimaryColor = value;
			PrimaryColor = CrestItemCommonBase.GetColorByID(value);
			gameObject.renderer.material.SetColor("_MaskColor", PrimaryColor);
		}
	}
	
	/// <summary>
	/// A null texture is logged and not counted, so a failed load keeps the crest invisible.
	/// </summary>
	public void OnLoadStyleTexComplete(Texture texture)
	{
		if (texture != null) {
			gameObject.renderer.material.SetTexture("_MaskTex", texture);

			downLoadCount++;
			if(downLoadCount >= 2)
			{
				gameObject.renderer.material.SetFloat("_Alpha", 1);	
			}
		
		} else {
			Debug.LogError("OnLoadStyleTexComplete texture is null!");	
		}
	}
	
	public void OnLoadMainTexComplete(Texture texture)
	{
		if (texture != null) {
			gameObject.renderer.material.SetTexture("_MainTex", texture);

			emblemTexWidth = texture.width;
			emblemTexHeight = texture.height;
		
			downLoadCount++;
			if(downLoadCount >= 2) {
				gameObject.renderer.material.SetFloat("_Alpha", 1);	
			}
		} else {
			Debug.LogError("OnLoadMainTexComplete texture is null!");	
		}
	}

	/// <summary>
	/// Returns the live setting object, not a copy.
	/// </summary>
	public CrestSetting Setting {
		get
		{
			return setting;
		}
	}

	public bool LoadingCompleted {
		get
		{
			return (downLoadCount >= 2);
		}	
	}
}
