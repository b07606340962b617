/*
 * Maps an item type and id to display names, descriptions and icon paths, and keeps a fixed table
 * of virtual-item name keys and sprite icon names. The static constructor fills VItemsConfig
 * before first use, and GetVItemConfig reads it. ItemPathConfig is the routine that
 * OTAItemTypeData.fixData calls to fill its fields through ref parameters.
 */
using System.Collections.Generic;

public class ResourcePathConfig
{
	public class VItemConfig
	{
		public string name;
		
		public string iconNameInSprite;

        public VItemConfig(string name, string iconName)
        {
            this.name = name;
            this.iconNameInSprite = iconName;
        }
	}

    static Dictionary<int, VItemConfig> VItemsConfig;

    /// <summary>
    /// Ids 1 to 9, 21 and 22 are set, and id 22 has a null icon name. Any other id gives null from
    /// GetVItemConfig.
    /// </summary>
    static ResourcePathConfig()
    {
        if (VItemsConfig == null)
            VItemsConfig = new Dictionary<int, VItemConfig>();

		//Ap BP 也发称号了
        VItemsConfig[1] = new VItemConfig("vitem.name_3.sub_1", "chrome_ap_icon");
		VItemsConfig[2] = new VItemConfig("vitem.name_3.sub_2", "chrome_bp_icon");
		VItemsConfig[3] = new VItemConfig("vitem.name_3.sub_3", "common_icon_exp");
		VItemsConfig[5] = new VItemConfig("vitem.name_3.sub_5", "common_icon_fp");
		VItemsConfig[6] = new VItemConfig("vitem.name_3.sub_6", "common_icon_gems");
		VItemsConfig[4] = new VItemConfig("vitem.name_3.sub_4", "common_icon_gold_b");
		VItemsConfig[9] = new VItemConfig("vitem.name_3.sub_9", "common_sprite_level_up");
        VItemsConfig[7] = new VItemConfig("vitem.name_3.sub_7", "common_sprite_level_up");
        VItemsConfig[8] = new VItemConfig("vitem.name_3.sub_8", "common_sprite_level_up");

        VItemsConfig[21] = new VItemConfig("vitem.name_3.sub_21", "castle_pvp_point");
        VItemsConfig[22] = new VItemConfig("vitem.name_3.sub_22", null);
    }

    public static VItemConfig GetVItemConfig(int vId)
    {
        if (VItemsConfig.ContainsKey(vId))
            return VItemsConfig[vId];
        return null;
    }

    /// <summary>
    /// 是否是可配置的道具
    /// </summary>
    public static bool IsOTAItem(int Id)
    {
		// Ids of 10000 or more count as configurable, so 10000 is configurable and 9999 is not.
		bool IsOTA = Id >= 10000;
        return IsOTA;
    }
    
    /// <summary>
    /// Each branch changes only the ref values it assigns, and the others keep what the caller
    /// passed. Type 2 sets icon and name, and type 1 sets all three. Other types set only the icon
    /// when the id is configurable.
    /// </summary>
    public static void ItemPathConfig(int type, int id, ref string name, ref string desc, ref string fix_icon)
    {
        switch (type)
        {
            case 2:
                // For example, card id 15 gives the icon path "Cards/126_126/15".
                fix_icon = "Cards/126_126/" + id;
                name = DataStr.getString("card.name." + id);
                break;
            case 1:
                // A configurable item starts as "item_" plus its id. It switches to the item's
                // imageName when ItemProxy finds the item and imageName is non-empty. A missing
                // item is only logged, and the default icon stays.
                if (IsOTAItem(id))
                {
                    fix_icon = "item_" + id;
                    ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
                    ItemVO itemVO = itemProxy.FindItem(id);
                    
                    if (itemVO == null)
                    {
                       HDebug.Log("!!!!configurable item NULL:"+id+"\n");
                    }
                    else if (!string.IsNullOrEmpty(itemVO.imageName))
                    {
                        fix_icon = itemVO.imageName;
                        HDebug.Log("configurable item imageName:"+fix_icon+"\n");
                    }
                }
                else
                {
                    fix_icon = "Item/" + id;
                }
                name = DataStr.getString("item.name." + id);
                desc = DataStr.getString("item.desc." + id);
                break;
            default:
                // For type 3 and id 5, the non-configurable path is "VItem/3/5" with keys
                // "vitem.name_3.sub_5" and "vitem.desc_3.sub_5". Id 10001 gives "vitem_3_10001",
                // and name and desc stay unchanged.
                if (IsOTAItem(id))
                {
                    fix_icon = "vitem_" + type + "_" + id;
                }
                else
                {
                    fix_icon = "VItem/" + type + "/" + id;
                    name = DataStr.getString("vitem.name_" + type + ".sub_" + id);
                    desc = DataStr.getString("vitem.desc_" + type + ".sub_" + id);
                }
                break;
        }
    }
}
