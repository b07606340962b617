using UnityEngine;

/// <summary> 
/// Logger for unity
/// </summary> 
[RequireComponent(typeof(FileLogger))]
[RequireComponent(typeof(GuiLogger))]
[RequireComponent(typeof(ConsoleLogger))]
public class PrivetorLogger : MonoBehaviour {
    public PrivetorLoggerConfigures PrivetorLoggerConfigures;
	public string FileLoggerConfigureUrlRoot;
	
    /// <summary> 
    /// The instance of PrivetorLogger 
    /// </summary> 
    private static PrivetorLogger _instance;

    /// <summary>
    /// Property for PrivetorLogger instance
    /// </summary>
    /// 
    public static PrivetorLogger Instance {
        get {
            // search instance
            if (_instance == null) {
                _instance = FindObjectOfType(typeof(PrivetorLogger)) as PrivetorLogger;
            }
            // if can not find, create one
            if (_instance == null) {
                GameObject go = new GameObject("PrivetorLogger");
                _instance = go.AddComponent<PrivetorLogger>();
                UnityEngine.Debug.LogWarning("Could not locate an PrivetorLogger object. PrivetorLogger was Generated Automaticly.");
            }
            return _instance;
        }
    }

    /// <summary>
    /// Handler to log message in Debug Level
    /// </summary>
    /// <param name="message">message to log</param>
    public static void Debug(object message) {
        Instance._consoleLogger.Debug(message);
        Instance._fileLogger.Debug(message);
        Instance._guiLogger.Debug(message);
    }

    /// <summary>
    /// Handler to log message in Info Level
    /// </summary>
    /// <param name="message">message to log</param>
    public static void Info(object message) {
        Instance._consoleLogger.Info(message);
        Instance._fileLogger.Info(message);
        Instance._guiLogger.Info(message);
    }

    /// <summary>
    /// Handler to log message in Warn Level
    /// </summary>
    /// <param name="message">message to log</param>
    public static void Warn(object message) {
        Instance._consoleLogger.Warn(message);
        Instance._fileLogger.Warn(message);
        Instance._guiLogger.Warn(message);
    }

    /// <summary>
    /// Handler to log message in Error Level
    /// </summary>
    /// <param name="message">message to log</param>
    public static void Error(object message) {
        Instance._consoleLogger.Error(message);
        Instance._fileLogger.Error(message);
        Instance._guiLogger.Error(message);
    }

    /// <summary>
    /// Handler to log message in Fatal Level
    /// </summary>
    /// <param name="message">message to log</param>
    public static void Fatal(object message) {
        Instance._consoleLogger.Fatal(message);
        Instance._fileLogger.Fatal(message);
        Instance._guiLogger.Fatal(message);
    }

    /// <summary>
    /// Logger in file
    /// </summary>
    private FileLogger _fileLogger;

    /// <summary>
    /// Logger on console
    /// </summary>
    private ConsoleLogger _consoleLogger;

    /// <summary>
    /// Logger on gui
    /// </summary>
    private GuiLogger _guiLogger;

    /// <summary> 
    /// Initialization 
    /// </summary> 
    protected void Awake()
    {
        print(Application.persistentDataPath);
        _fileLogger = GetComponent<FileLogger>();
		 _fileLogger.LoggerConfigure =PrivetorLoggerConfigures.FileLoggerConfigure as LoggerConfigure;
        _consoleLogger = GetComponent<ConsoleLogger>();
        _consoleLogger.LoggerConfigure =PrivetorLoggerConfigures.ConsoleLoggerConfigure;

        _guiLogger = GetComponent<GuiLogger>();
        _guiLogger.LoggerConfigure =PrivetorLoggerConfigures.GuiLoggerConfigure;
    }
}
