/*
 * Keeps one static, process-wide list of named colours that every screen reads and edits through
 * the static methods. Names are matched exactly, by ordinal case-sensitive comparison, with a
 * linear search, and GetColor builds on GetUIColor.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UISetting : MonoBehaviour
{
    
    /// <summary>
    /// A serializable name and colour pair with public fields, which AddColor fills through the
    /// empty constructor.
    /// </summary>
    [Serializable]
    public class UIColor
    {
        public string name;
        public Color color;
        public UIColor(string name_, Color color_)
        {
            name = name_;
            color = color_;
        }
        public UIColor()
        {
        }
    }
    
    /// <summary>
    /// Only AddColor keeps names unique; the initial list is taken as given. Byte values are
    /// divided by 255 to reach Unity's 0–1 range, e.g. 179/255 ≈ 0.702.
    /// </summary>
    public static List<UIColor> colors = new List<UIColor> 
    {
        {new UIColor("white", new Color(1.0f, 1.0f, 1.0f))},
        {new UIColor("black", new Color(0.0f, 0.0f, 0.0f))},
        {new UIColor("gray", new Color(0.5f, 0.5f, 0.5f))},
        {new UIColor("blue", new Color(0.0f, 0.0f, 1.0f))},
        {new UIColor("lightGrayBlue", new Color(179.0f/255.0f, 207f/255.0f, 244f/255.0f))},     //LightGrayBlue
        {new UIColor("roseBengal", new Color(172.0f/255.0f, 11.0f/255.0f, 87.0f/255.0f))},     //RoseBengal
        {new UIColor("darkBlue", new Color(7.0f/255.0f, 36.0f/255.0f, 75.0f/255.0f))},     //DarkBlue
        {new UIColor("darkGreyBlue", new Color(51.0f/255.0f, 60.0f/255.0f, 80.0f/255.0f))},     //DarkGreyBlue
        {new UIColor("darkYellow", new Color(1f, 0.827451f, 0))},
        {new UIColor("lightYellow", new Color(1.0f, 235f/255.0f, 158f/255.0f))},
        {new UIColor("orange", new Color(253.0f/255.0f, 116.0f/255.0f, 11.0f/255.0f))},
        {new UIColor("itemDetailColor", new Color(135f/255.0f, 158f/255.0f, 208f/255.0f))},
        {new UIColor("orangeGuild", new Color(223f/255.0f, 120f/255.0f, 34f/255.0f))},
        {new UIColor("yellowGuild", new Color(255f/255.0f, 231f/255.0f, 146f/255.0f))},
        {new UIColor("yellowDailyQuest", new Color(255f/255.0f, 136f/255.0f, 31f/255.0f))},
        {new UIColor("blueGuild", new Color(170f/255.0f, 202f/255.0f, 240f/255.0f))},
        {new UIColor("yellowGuildTitle", new Color(1f, 213f/255.0f, 65f/255.0f))},
        {new UIColor("lightYellowGuildTitle", new Color(255f/255.0f, 231f/255.0f, 146f/255.0f))}
    };
    
    public static void AddColor(string name, Color color)
    {
        // An existing name wins and the new colour is dropped, so AddColor("white", red) leaves
        // white unchanged.
        UIColor uic = colors.Find(x => x.name == name);
        if (uic != null) return;

        uic = new UIColor();
        uic.name = name;
        uic.color = color;

        colors.Add(uic);
    }

    public static void DelColor(string name)
    {
        // Removes every entry with that name, duplicates included; an unknown name changes
        // nothing.
        colors.RemoveAll(x => x.name == name);
    }

    public static UIColor GetUIColor(string name)
    {
        // Returns the stored instance, so editing its color alters the shared palette for every
        // caller.
        UIColor ret = colors.Find(x => x.name == name);
        if (ret != null) return ret;
        return null;
    }

    public static Color GetColor(string name)
    {
        UIColor ret = GetUIColor(name);
        if (ret != null) return ret.color;
        // Unknown names give white rather than an error.
        return Color.white;
    }
}
