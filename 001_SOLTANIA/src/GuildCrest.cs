/*
 * Displays a guild crest by passing a CrestSetting to an OTA_Crest and drawing a fixed base
 * texture behind it. Both SetContent overloads store the setting before they apply it. That way
 * OnEnable can apply it again each time the object becomes active. The ID setters change crest
 * directly and leave the stored setting as it was, so the next enable restores what SetContent
 * last gave.
 */
using UnityEngine;

public class GuildCrest : MonoBehaviour
{
    public EXT_UITiledSprite crestPolo;
    public EXT_UITexture crestBase;
    public OTA_Crest crest;

    private CrestSetting setting;
    // Use this for initialization
    void Start()
    {

    }
    
    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        crestBase.setTexturePath("Texture/Guild/CrestBase");
        // Before the first SetContent there is no setting, so only the base texture is drawn.
        if (setting != null)
        {
            crest.SetContent(setting);
        }
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Builds a CrestSetting from the four separate IDs, then applies it the same way as the other
    /// overload.
    /// </summary>
    public void SetContent(int crestBaseColor, int crestPrimaryColor, int crestEmblem, int crestStyleId)
    {
        setting = new CrestSetting(crestBaseColor, crestPrimaryColor, crestEmblem, crestStyleId);
        crest.SetContent(setting);
    }

    public void SetContent(CrestSetting set)
    {
        setting = set;
        crest.SetContent(set);
    }

    public GameObject GetMeshGameObject()
    {
        return crest.gameObject;
    }

    public void ShowPolo(bool bshow)
    {
        crestPolo.gameObject.SetActive(bshow);
    }

    public int BaseColorID
    {
        set
        {
            crest.BaseColorID = value;
        }
    }

    public int PrimaryColorID
    {
        set
        {
            crest.PrimaryColorID = value;
        }
    }

    public int StyleID
    {
        set
        {
            crest.StyleID = value;
        }
    }

    public int EmblemID
    {
        set
        {
            crest.EmblemID = value;
        }
    }

}
