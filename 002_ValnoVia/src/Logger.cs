using UnityEngine;

/// <summary>
/// Abstract Logger class
/// </summary>
public abstract class Logger : MonoBehaviour {
    #region Member
    /// <summary>
    /// Configure of logger
    /// </summary>
    protected LoggerConfigure InternalLoggerConfigure;

    /// <summary>
    /// To be override, out the log
    /// </summary>
    /// <param name="message">message to log</param>
    /// <param name="level">level of log</param>
    protected abstract void Out(object message, Level level);
    #endregion

    #region Property
    /// <summary>
    /// Configure of logger
    /// </summary>
    public virtual LoggerConfigure LoggerConfigure {
        get {
            return InternalLoggerConfigure ?? (InternalLoggerConfigure = new LoggerConfigure());
        }
        set {
            InternalLoggerConfigure = value;
        }
    }
    #endregion

    #region Handler
    /// <summary>
    /// Handler to log message in Debug Level
    /// </summary>
    /// <param name="message">message to log</param>
    public virtual void Debug(object message) {
        if (!IsLevelEnabled(Level.Debug)) {
            return;
        }
        Out(message, Level.Debug);
    }

    /// <summary>
    /// Handler to log message in Info Level
    /// </summary>
    /// <param name="message">message to log</param>
    public virtual void Info(object message) {
        if (!IsLevelEnabled(Level.Info)) {
            return;
        }
        Out(message, Level.Info);
    }

    /// <summary>
    /// Handler to log message in Warn Level
    /// </summary>
    /// <param name="message">message to log</param>
    public virtual void Warn(object message) {
        if (!IsLevelEnabled(Level.Warn)) {
            return;
        }
        Out(message, Level.Warn);
    }

    /// <summary>
    /// Handler to log message in Error Level
    /// </summary>
    /// <param name="message">message to log</param>
    public virtual void Error(object message) {
        if (!IsLevelEnabled(Level.Error)) {
            return;
        }
        Out(message, Level.Error);
    }

    /// <summary>
    /// Handler to log message in Fatal Level
    /// </summary>
    /// <param name="message">message to log</param>
    public virtual void Fatal(object message) {
        if (!IsLevelEnabled(Level.Fatal)) {
            return;
        }
        Out(message, Level.Fatal);
    }
    #endregion

    /// <summary>
    /// judge if the specified Level Handler is enabled
    /// </summary>
    /// <param name="level">the specified Level</param>
    /// <returns>true if the Handler is enabled, otherwise false</returns>
    protected bool IsLevelEnabled(Level level) {
        return LoggerConfigure.Open && level >= LoggerConfigure.LogLevel;
    }
}
