/// <summary>
/// Toolbar button description with color name, context, icon, module, position, tag, escape, icon
/// mode, sound, tip and effect settings. ButtonColor lists seven colors, from none to orange.
/// </summary>
public class ToolBarItemVO
{
    public enum ButtonColor
    {
        none,
        gray,
        blue,
        red,
        green,
        yellow,
        orange
    }

    public string color;
    public string context;//相当于字符串定义,对应老typeof
    public string iconSprite;

    public string moduleName;
    public float position;
    public string tag;
    public bool isEscapeResponse;
    public bool iconMode;
    public string sfxName;
    public int needTip;
    public string effectName;
}
