using System;

/// <summary>
/// Configure of FileLogger
/// </summary>
[System.Serializable]
public class FileLoggerConfigure : LoggerConfigure {
    #region Member
    /// <summary>
    /// Prefix of log file
    /// </summary>
    public string FilePrefix;

    /// <summary>
    /// Size of file cache
    /// </summary>
    public int CacheSize = 1000000;

    /// <summary>
    /// Name of index fileName
    /// </summary>
    public string IndexFileName = "FileLoggerIndex.xml";

    /// <summary>
    /// Indicated if delete the file after use
    /// </summary>
    public bool DeleteCacheLogFile = true; 
    #endregion
}
