/*
 * Puts card textures of three sizes onto NGUI UITextures from TextureManager, giving each texture
 * its own new material.
 */
using UnityEngine;

public class CardUtils : MonoBehaviour
{
    static void SetSharder(UITexture ut)
    {
		Shader s = Shader.Find("Unlit/Transparent Colored");
        Material m = new Material(s);
        m.name = "CardUtils";
        SetMaterial(ut, m);
    }

    /// <summary>
    /// Swaps the material and destroys the old one only when its name marks it as made by
    /// SetSharder. Materials assigned elsewhere are left alone.
    /// </summary>
    static void SetMaterial(UITexture ut, Material m)
    {
        Material old = ut.material;
        ut.material = m;
        if (old != null && old.name == "CardUtils")
        {
            Destroy(old);
        }
    }

    /// <summary>
    /// Any pixel-perfect resize happens before the pivot is set.
    /// </summary>
    static void SetArgs(UITexture ut, UIWidget.Pivot pivot, bool bMakePixarPerfect)
    {
        if (bMakePixarPerfect)
        {
            ut.MakePixelPerfect();
        }
        ut.pivot = pivot;
    }

    public static void SetCard_126(UITexture ut, object cardId, UIWidget.Pivot pivot = UIWidget.Pivot.Center, bool bMakePixarPerfect = false)
    {
        SetSharder(ut);

        ut.material.mainTexture = TextureManager.Instance.GetSmallCard(cardId.ToString());

        SetArgs(ut, pivot, bMakePixarPerfect);

    }

    public static void SetCard_195(UITexture ut, object cardId, UIWidget.Pivot pivot = UIWidget.Pivot.Center, bool bMakePixarPerfect = false)
    {
        SetSharder(ut);
        ut.material.mainTexture = TextureManager.Instance.GetCard(cardId.ToString());

        SetArgs(ut, pivot, bMakePixarPerfect);
    }

    public static void SetCard_360(UITexture ut, object cardId, UIWidget.Pivot pivot = UIWidget.Pivot.Center, bool bMakePixarPerfect = false)
    {
        SetSharder(ut);
        ut.material.mainTexture = TextureManager.Instance.GetMiddleCard(cardId.ToString());

        SetArgs(ut, pivot, bMakePixarPerfect);

    }

    /// <summary>
    /// Clears the material, destroying it if SetSharder created it.
    /// </summary>
    public static void SetCardNull(UITexture ut)
    {
        SetMaterial(ut, null);
    }
    
}
