using UnityEngine;

/// <summary>
/// ConsoleLogger on unity3d
/// </summary>
public class ConsoleLogger : Logger {
    #region Handler
    /// <summary>
    /// To out message
    /// </summary>
    /// <param name="message">to log</param>
    /// <param name="level">level of log</param>
    protected override void Out(object message, Level level) {
        UnityEngine.Debug.Log(message + "-[" + level + "]");
    }
    #endregion
}
