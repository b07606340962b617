using System;

/// <summary>
/// GuiLoggerConfigure
/// </summary>
[System.Serializable]
public class GuiLoggerConfigure : LoggerConfigure {
    #region Member
    /// <summary>
    /// Width to display log
    /// </summary>
    public float Width;

    /// <summary>
    /// Height to display log
    /// </summary>
    public float Height;

    /// <summary>
    /// max count of message to be display
    /// </summary>
    public int MaxMessageCount = 500;
    #endregion
}
