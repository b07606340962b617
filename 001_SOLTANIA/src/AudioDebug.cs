/*
 * Collects audio log messages in a static in-memory list and raises NewMessageEvent for each new
 * one, so listeners can react as messages arrive. Log and ClearLog act only in the Unity editor.
 * Elsewhere the list holds the single notice added when the type is initialised.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AudioDebug
{
    public delegate void NewMessageHandler(LogMessage msg);
    public static event NewMessageHandler NewMessageEvent;

    /// <summary>
    /// Grows with every editor log call until ClearLog empties it.
    /// </summary>
    private static List<LogMessage> _logMessageList;
    public static List<LogMessage> LogMessageList
    {
        get
        {
            return _logMessageList;
        }
    }

    static AudioDebug()
    {
        _logMessageList = new List<LogMessage>();

        if (!Application.isEditor)
        {
            _logMessageList.Add(new LogMessage("Audio debug log only available in Unity editor"));
        }
    }

    public static void Log(string msg, LogMessage.eMessageType type = LogMessage.eMessageType.General)
    {
        if (Application.isEditor)
        {
            LogMessage newMsg = new LogMessage(msg, type);
            _logMessageList.Add(newMsg);
            if (NewMessageEvent != null)
            {
                NewMessageEvent(newMsg);
            }
        }
    }

    public static void ClearLog()
    {
        if (Application.isEditor)
        {
            _logMessageList.Clear();
        }
    }


    public class LogMessage
    {
        public enum eMessageType
        {
            General = 0,
            Warning,
            Error,
            Sound,
            AudioState,
            DebugInfo,
            VolumeUpdate
        }

        /// <summary>
        /// Warnings and errors capture the current stack trace when the message is built; every
        /// other type stores an empty string.
        /// </summary>
        public LogMessage(string msg, eMessageType type)
        {
            _message = msg;
            _messageType = type;
            if (type == eMessageType.Warning || type == eMessageType.Error)
            {
                _stackTrace = StackTraceUtility.ExtractStackTrace();
            }
            else
            {
                _stackTrace = string.Empty;
            }
        }

        /// <summary>
        /// Builds a General message with an empty stack trace, as used for the notice added outside
        /// the editor.
        /// </summary>
        public LogMessage(string msg)
        {
            _message = msg;
            _messageType = eMessageType.General;
            _stackTrace = string.Empty;
        }

        public string _message;
        public eMessageType _messageType;
        public string _stackTrace;
    }
}
