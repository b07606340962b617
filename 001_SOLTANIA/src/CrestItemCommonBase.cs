/*
 * Base class for the crest picker items, holding the foreground texture, the selection ring and
 * the premium marker. Its static helpers turn style or emblem IDs into image names, bundle URLs
 * and versions, and turn colour IDs into Unity colours, all by linear search of the GuildProxy
 * tables. Subclasses call SetContent to set both markers and use OnLoadMainResComplete as the
 * callback for asynchronous texture loads.
 */
using UnityEngine;

public class CrestItemCommonBase : MonoBehaviour
{

    public UITexture FgTex;

    /// <summary>
    /// Material created for FgTex, owned by this item and destroyed in OnDestroy.
    /// </summary>
    protected Material fgMaterial;

    public EXT_UITiledSprite choosedRingTex;

    public EXT_UITiledSprite premiumTex;
    
    public bool isPremium;

    public bool bChoosed;

    /// <summary>
    /// Setting this shows or hides the ring as well as storing the flag, so click handlers always
    /// use this property.
    /// </summary>
    public bool BeChoosen
    {
        get
        {
            return bChoosed;
        }
        set
        {
            bChoosed = value;
            choosedRingTex.gameObject.SetActive(bChoosed);
        }
    }
    // Use this for initialization
    public virtual void Start()
    {
    
    }
    
    // Update is called once per frame
    void Update()
    {
    
    }

    void OnDestroy()
    {
        if (fgMaterial != null)
            Destroy(fgMaterial);
    }

    /// <summary>
    /// Writes both flags and both marker objects directly, so a freshly filled item shows the
    /// correct state before any click.
    /// </summary>
    public virtual void SetContent(bool _isPremium, bool _isChoosed)
    {
        isPremium = _isPremium;
        bChoosed = _isChoosed;
        choosedRingTex.gameObject.SetActive(bChoosed);
        premiumTex.gameObject.SetActive(isPremium);
    }

#region downloadtest
	/// <summary>
	/// Runs when a texture download finishes. It gives FgTex a new material that uses the texture,
	/// and only logs when either the texture or FgTex is null.
	/// </summary>
	public virtual void OnLoadMainResComplete(Texture texture)
	{
		if ( texture != null && FgTex != null ) {
            Shader mshader = Shader.Find("Unlit/Transparent Colored");
            FgTex.material = fgMaterial = new Material(mshader);
            FgTex.material.mainTexture = texture as Texture2D;
            HDebug.Log ( "main Texutre down: " + texture.name );
		}
		else {
			HDebug.Log ( "main or Fg Texutre is null" );
		}
	}

    public static string GetResURL(int id, int type)
    {
        string imagename = GetImageNameByID(id, type);
        return GetCrestResURL(imagename);
    }

    public static string GetSmallResURL(int id, int type)
    {
        string imagename = GetImageNameByID(id, type);
        return GetSmallCrestResURL(imagename);
    }

    /// <summary>
    /// Adds "_s.unity3d" to the image name under the crest folder of the OTA bundle root; for
    /// example "abc" becomes root + "crest/abc_s.unity3d". GetCrestResURL builds the same path
    /// without "_s".
    /// </summary>
    public static string GetSmallCrestResURL(string imagename)
    {
        string res = string.Empty;
        res = imagename + "_s.unity3d";
        return OTA_UITexture.OTA_AssetBundle_Root + "crest/" + res;
    }

    public static string GetCrestResURL(string imagename)
    {
        string res = string.Empty;
        res = imagename + ".unity3d";
        return OTA_UITexture.OTA_AssetBundle_Root + "crest/" + res;
    }

    /// <summary>
    /// Type 1 searches crest styles and type 2 searches emblems. Any other type, or an ID that is
    /// not found, gives an empty string.
    /// </summary>
    public static string GetImageNameByID(int id, int type)
    {
        if (type == 1)
        {
            foreach(GDS_CrestStyle one in GuildProxy.CrestStyle)
            {
                if (one.CrestStyleID == id)
                {
                    return one.CrestStyleImageName;
                }
            }
        }
        else if(type == 2)
        {
            foreach (GDS_CrestEmblem one in GuildProxy.CrestEmblem)
            {
                if (one.CrestEmblemID == id)
                {
                    return one.CrestImageName;
                }
            }
        }
        return string.Empty;
    }

	/// <summary>
	/// Uses the same type codes as GetImageNameByID. When no entry matches, it logs the type and
	/// returns version 1.
	/// </summary>
	public static int GetImageVersionByID(int id, int type)
	{
		if (type == 1)
		{
			foreach(GDS_CrestStyle one in GuildProxy.CrestStyle)
			{
				if (one.CrestStyleID == id)
				{
					return one.Version;
				}
			}
		}
		else if(type == 2)
		{
			foreach (GDS_CrestEmblem one in GuildProxy.CrestEmblem)
			{
				if (one.CrestEmblemID == id)
				{
					return one.Version;
				}
			}
		}
        HDebug.Log("type:"+type);
		return 1;
	}

    /// <summary>
    /// Scales the stored 0–255 channels to 0–1. An unknown ID logs an error and gives opaque white.
    /// </summary>
    public static Color GetColorByID(int id)
    {
        foreach (GDS_CrestColor one in GuildProxy.CrestColor)
        {
            if (one.CrestColorID == id)
            {
                float r = one.CrestColorR / 255f;
                float g = one.CrestColorG / 255f;
                float b = one.CrestColorB / 255f;
                return new Color(r, g, b, 1f);
            }
        }
        Debug.LogError("Color does not exist!");
        return new Color (1f, 1f, 1f, 1f);
    }
    #endregion downloadtest
}
