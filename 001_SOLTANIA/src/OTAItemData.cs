/*
 * OTAItemData.fixData passes straight through to its typeData. That fixData calls
 * ResourcePathConfig.ItemPathConfig, which fills name, desc and fix_icon from type and subtype.
 */
using UnityEngine;


//设计说明：
//      为了简便，使用id<10000的道具方式当做是读取SPRITE
//               id>10000的道具当做是读取图片，统一都是xx_xx的命名
public class OTAItemTypeData
{
    public int type;
    public int subtype;
    public string name;
    public string desc;
    public string fix_icon;

    public virtual void fixData()
    {
        ResourcePathConfig.ItemPathConfig(type, subtype, ref name, ref desc, ref fix_icon);
    }
}

public class OTAItemData
{
    public OTAItemTypeData typeData;
    public int count;
    public virtual void fixData()
    {
        typeData.fixData();
    }
}
