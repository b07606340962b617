using System;

/// <summary>
/// Base configure of a logger
/// </summary>
[System.Serializable]
public class LoggerConfigure {
    #region Member
    /// <summary>
    /// Indicated if the logger is open
    /// </summary>
    public bool Open;

    /// <summary>
    /// Lowest level to log
    /// </summary>
    public Level LogLevel;
    #endregion
}
