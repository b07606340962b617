/*
 * A single colour swatch in the crest colour popup. SetContent stores the colour entry, sets the
 * premium and selected markers through the base class, and tints FgTex with the entry's RGB. A
 * click marks this swatch as chosen and reports its entry to ColorViewManager. That manager then
 * calls ColorTintItemClick on every swatch, which keeps the ring on only the one whose ID matches.
 */
using UnityEngine;

public class CrestColorTintItem : CrestItemCommonBase
{
    public GDS_CrestColor vo;

    public GameObject ColorViewManager;

    
    // Use this for initialization
    public override void Start()
    {
        // Start builds its own material rather than calling the base Start, so the texture tint
        // can be set per swatch. OnDestroy in the base class frees this material through
        // fgMaterial.
        Shader mshader = Shader.Find("Unlit/Transparent Colored");
        FgTex.material = fgMaterial = new Material(mshader);
        UIEventListener.Get(gameObject).onClick = OnColorTintItemClick;
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetContent(GDS_CrestColor _vo, bool bchoosed = false)
    {
        vo = _vo;
        SetContent(_vo.IsPremium, bchoosed);

        // Colour channels are stored from 0 to 255 and scaled to 0–1; for example 255/128/0
        // becomes 1/≈0.502/0 with full alpha.
        FgTex.color = new Color(_vo.CrestColorR / 255f, _vo.CrestColorG / 255f, _vo.CrestColorB / 255f, 1f);;
    }

    public void OnColorTintItemClick(GameObject go)
    {
        BeChoosen = true;
        if (ColorViewManager != null)
        {
            ColorViewManager.SendMessage("ColorTintItemClick", vo);
        }
    }

    public void ColorTintItemClick(GDS_CrestColor _vo)
    {
        if (_vo != null)
        {
            // Only the swatch whose ID matches the broadcast colour keeps its ring; every other
            // swatch clears it.
            BeChoosen = (vo.CrestColorID == _vo.CrestColorID);
        }
    }

    /// <summary>
    /// Looks up an entry in GuildProxy.CrestColor by ID. If none matches, it logs an error and
    /// returns false.
    /// </summary>
    public static  bool IsPremium(int id)
    {
        foreach (GDS_CrestColor one in GuildProxy.CrestColor)
        {
            if (one.CrestColorID == id)
            {
                return one.IsPremium;
            }
        }
        Debug.LogError("the item is invalid!");
        return false;
    }

}
