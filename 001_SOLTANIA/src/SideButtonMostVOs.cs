/// <summary>
/// Small message records for side buttons and dialogs, each filled by its constructor. They cover
/// enable, effect, data, gray and tip states for a tag, an info tip with a display time and depth,
/// and a confirmation dialog with button flags and a callback.
/// </summary>
public class SideButtonActionVO
{
    public string tag;
    public bool enable;
    public SideButtonActionVO(string tag, bool enable)
    {
        this.tag = tag;
        this.enable = enable;
    }
}

public class SideButtonEffectVO
{
    public string effectTag;
    public bool show;
    public string effectName;
    public SideButtonEffectVO(string effectTag, bool show, string effectName)
    {
        this.effectTag = effectTag;
        this.show = show;
        this.effectName = effectName;
    }
}

public class SideButtonDataVO
{
    public string tag;
    public string sprite;
    public string contextKey;
    //客户端文字测试发送
    public string dirextText;
    /// <summary>
    /// Every parameter defaults to an empty string, so a call with no arguments builds an entry
    /// whose fields are all empty.
    /// </summary>
    public SideButtonDataVO(
        string _tag = "", 
        string _sprite = "",
        string _contextKey = "",
        string _directText = ""
        )
    {
        tag = _tag;
        sprite = _sprite;
        contextKey = _contextKey;
        dirextText = _directText;
    }
}

public class SideButtonGrayVO
{
    public string tag;
    public bool isGray;
    /// <summary>
    /// The entry is gray when the flag is omitted.
    /// </summary>
    public SideButtonGrayVO(string sTag = "", bool bGray = true)
    {
        tag = sTag;
        isGray = bGray;
    }
}

public class SideButtonTipVO
{
    public enum Type
    {
        /// <summary>
        /// Point is 0, New is 1 and MaxType is 2.
        /// </summary>
        Point,
        New,
        MaxType,
    }

    public Type type;
    public string tag;
    public int points;
    public SideButtonTipVO(Type _type, string sTag = "", int numpt = 0)
    {
        tag = sTag;
        points = numpt;
        type = _type;
    }

	/// <summary>
	/// A call with no arguments picks this overload, giving an empty tag, 0 points and type New.
	/// The other overload needs the type as its first argument.
	/// </summary>
	public SideButtonTipVO(string sTag = "", Type _type = Type.New)
	{
		tag = sTag;
		points = 0;
		type = _type;
	}
}
public class CommonInfoTipVO
{
    public string infoText;
    public float showTime;
    public float z;
    /// <summary>
    /// showTime defaults to 0 and z to -100 when the caller omits them.
    /// </summary>
    public CommonInfoTipVO(string pinfoText = "", float pshowTime = 0f,float _z = -100f)
    {
        infoText = pinfoText;
        showTime = pshowTime;
        z = _z;
    }
}
public class ConfirmationVO
{
    public const int BUTTON_NONE = 0;
    public const int BUTTON_OK = 1;
    public const int BUTTON_CANCEL = 2;
    /// <summary>
    /// 3 equals BUTTON_OK | BUTTON_CANCEL (1 | 2) and is the constructor's default.
    /// </summary>
    public const int BUTTON_OK_CANCEL = 3;
    /// <summary>
    /// ChoiceState and ButtonLayoutT reuse these constants, so OK is 1 in all three.
    /// </summary>
    public enum ChoiceState { OK = BUTTON_OK, YESNO = BUTTON_OK_CANCEL }
    public static class ButtonLayoutT { public const int OK = BUTTON_OK; }
    private bool bIngoreMask;
    public string title;
    public string description;
    public int buttonFlag;
    public delegate void ConfirmCallback(bool yes);
    public bool IngoreMask
    {
        get { return bIngoreMask; }
        set { bIngoreMask = value; }
    }
    public ConfirmCallback confirmCallBack;
    public bool bShowNext;
    /// <summary>
    /// Only description is required. title defaults to empty, buttons to OK and cancel, the
    /// callback to null and IngoreMask to false. bShowNext is not set here and stays false.
    /// </summary>
    public ConfirmationVO(string description, string title = "", int buttonFlag = BUTTON_OK_CANCEL, ConfirmCallback callBack = null, bool ignoreMask = false)
    {
        IngoreMask = ignoreMask;
        this.title = title;
        this.description = description;
        this.buttonFlag = buttonFlag;
        confirmCallBack = callBack;
    }
}
