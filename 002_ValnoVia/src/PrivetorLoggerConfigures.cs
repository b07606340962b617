using System;

/// <summary>
/// LoggerConfigure based on class
/// <seealso cref="LoggerConfigure"/>
/// </summary>
[System.Serializable]
public class PrivetorLoggerConfigures {
    public FileLoggerConfigure FileLoggerConfigure;
    public GuiLoggerConfigure GuiLoggerConfigure;
    public LoggerConfigure ConsoleLoggerConfigure;
}
