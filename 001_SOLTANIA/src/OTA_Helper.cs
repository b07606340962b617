/*
 * Sets an item's icon either on an OTA_UITexture or as a sprite name, depending on
 * ResourcePathConfig.IsOTAItem.
 */
using UnityEngine;

public class OTA_Helper
{

    /// <summary>
    /// Returns true only when the OTA texture was used. Otherwise it sets the sprite from the same
    /// path and returns false.
    /// </summary>
    public static bool SetItemTexture(int itemId, ref OTA_UITexture OTATex, ref UISprite sprite)
    {

        string strObjectPath = string.Empty;
        string strSpritePath = string.Empty;
        string strOCAPath = string.Empty;
        ResourcePathConfig.ItemPathConfig(1, itemId,
                                          ref strObjectPath, ref strSpritePath, ref strOCAPath);

        // Put unit icon
        if (ResourcePathConfig.IsOTAItem(itemId) == true)
        {
            OTATex.SetMiscRes(strOCAPath, false, AssetPoolId.DEFAULT);

            return true;
        }
        else
        {
            sprite.spriteName = strOCAPath;
        }

        return false;
    }
}
