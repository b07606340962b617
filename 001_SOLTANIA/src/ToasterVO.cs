using System;

public class ToasterVO : BaseVO
{
    /// <summary>
    /// 显示背景遮罩
    /// </summary>
    public bool isMask;
    /// <summary>
    /// 其他扩展用参数
    /// </summary>
    public object obj;

    public Action actionHandler;
}
