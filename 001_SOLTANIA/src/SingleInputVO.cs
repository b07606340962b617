/// <summary>
/// Input dialog request: a description, default text, a character limit of 128 unless one is given,
/// and a callback taking a bool and the input string.
/// </summary>
public class SingleInputVO
{
    public delegate void InputResultCallBack(bool ok, string input);

    public string description;
    public int maxChar = 128;  // 默认输入最大个数极限128
    public InputResultCallBack inputResultCallBack;
    public string defaultValue;
    public SingleInputVO(string description, string defaultValue = "", int maxChar = 128, InputResultCallBack callBack = null)
    {
        this.description = description;
        this.defaultValue = defaultValue;
        this.maxChar = maxChar;
        this.inputResultCallBack = callBack;
    }
}
