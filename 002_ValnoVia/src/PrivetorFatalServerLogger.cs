/*
 * Records fatal errors as tab-separated lines in a local file and uploads the file's contents to a
 * log server by HTTP POST. The static Fatal call reaches a single component, found in the scene or
 * created on first use, which formats a record and appends it through a writer that opens lazily.
 * A coroutine started in Start uploads and deletes the file every SendInterval seconds. The writer
 * also triggers an upload once the counted bytes pass CacheSize. A failed upload writes its text
 * back into the file, so it is retried on a later pass.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Globalization;

[Serializable]
public class PrivetorFatalServerLoggerConfigure
{
    public String LogServerUrl;
    /// <summary>
    /// Threshold in UTF-8 bytes, compared against _fileSize each time FileWriter is read; with the
    /// default 16000, a send happens on the first access after the count passes 16000.
    /// </summary>
    public int CacheSize = 16000;
    /// <summary>
    /// Seconds between upload passes, handed to WaitForSeconds.
    /// </summary>
    public int SendInterval = 120;
    public String LogFileName = "PrivetorFatalServerLog.log";
}

public class PrivetorFatalServerLogger : MonoBehaviour
{
    public PrivetorFatalServerLoggerConfigure LoggerConfigure;
    public String GameId;
    public String UserId;
    public String FrontendVersion;

    private static PrivetorFatalServerLogger _instance = null;

    /// <summary>
    /// Running count of UTF-8 bytes written since the file was last opened or deleted; it is reset
    /// to zero in both places and never read back from disk.
    /// </summary>
    private long _fileSize = 0;
    private StreamWriter _fileWriter = null;

    private static PrivetorFatalServerLogger Instance
    {
        get
        {
            if (_instance == null)
            {
                // An existing component is looked up first, so settings assigned in the scene are
                // used; a new object is created, with a warning, only when none exists.
                _instance = FindObjectOfType(typeof(PrivetorFatalServerLogger)) as PrivetorFatalServerLogger;
            }

            if (_instance == null)
            {
                GameObject logger = new GameObject("PrivetorFatalServerLogger");
                _instance = logger.AddComponent<PrivetorFatalServerLogger>();
                Debug.LogWarning("Could not locate an PrivetorFatalServerLogger object. PrivetorFatalServerLogger was Generated Automaticly.");
            }

            return _instance;
        }
    }

    private String LogFilePath
    {
        get
        {
            return Application.persistentDataPath + "/" + LoggerConfigure.LogFileName;
        }
    }

    private StreamWriter FileWriter
    {
        get
        {
            // A full file is sent before the writer is handed out: the send closes the writer and
            // deletes the file, so the block below then opens a fresh one.
            if (_fileSize > LoggerConfigure.CacheSize &&
                _fileWriter != null)
            {
                SendLogAndDeleteLogFile();
            }

            if (_fileWriter == null)
            {
                FileInfo fileInfo = new FileInfo(LogFilePath);
                _fileSize = 0;
                // OpenWrite does not truncate an existing file, so each write seeks to the end
                // first to append rather than overwrite.
                FileStream fs = fileInfo.OpenWrite();
                _fileWriter = new StreamWriter(fs);
            }

            return _fileWriter;
        }
    }

    public static void Fatal(ErrorType messageType, int errorCode, String messageBody)
    {
        Instance.InternalFatal(messageType, errorCode, messageBody);
    }

    protected void Start()
    {
        StartCoroutine(SendLogRegularly());
    }

    protected void OnApplicationQuit()
    {
        if (_fileWriter == null)
        {
            return;
        }

        // Closing on quit flushes buffered text to disk, so leftover records are found and sent by
        // the first pass of the next run.
        _fileWriter.Close();
        _fileWriter = null;
    }

    private void InternalFatal(ErrorType messageType, int errorCode, String messageBody)
    {
        String message = FormatMessage(messageType, errorCode, messageBody);
        // The size is added before the writer is read, so the CacheSize check in FileWriter
        // already counts this record.
        _fileSize += Encoding.UTF8.GetBytes(message).Length;
        FileWriter.BaseStream.Seek(0, SeekOrigin.End);
        FileWriter.Write(message);
        FileWriter.Flush();
    }

    private static String FormatMessage(ErrorType messageType, int errorCode,
        String messageBody)
    {
        List<String> lines = new List<string>();
        lines.Add(messageType.ToString());
        lines.Add(errorCode.ToString(CultureInfo.InvariantCulture));
        lines.Add(GetGameId());
        lines.Add(GetUserId());
        lines.Add(GetDeviceInfo());
        lines.Add(GetFrontendPlatform());
        lines.Add(GetFrontendVersion());
        lines.Add(messageBody);
        lines.Add(GetTimeStamp());

        // Each record is one line of nine tab-separated fields ending in a newline; the getters
        // replace tabs and newlines in their values so they keep that layout.
        return String.Join("\t", lines.ToArray()) + "\n";
    }

    private void SendLogAndDeleteLogFile()
    {
        // The writer is closed first so all buffered text is on disk and the file can be read and
        // deleted.
        if (_fileWriter != null)
        {
            _fileWriter.Close();
            _fileWriter = null;
        }

        if (!File.Exists(LogFilePath))
        {
            return;
        }

        String log = File.ReadAllText(LogFilePath);
        // The coroutine runs up to its first yield inside this call, so the upload already holds
        // the text before the file is deleted.
        StartCoroutine(SendLog(log));

        File.Delete(LogFilePath);
        _fileSize = 0;
    }

    private IEnumerator SendLogRegularly()
    {
        while (true)
        {
            SendLogAndDeleteLogFile();
            yield return new WaitForSeconds(LoggerConfigure.SendInterval);
        }
    }

    private IEnumerator SendLog(String log)
    {
        WWWForm form = new WWWForm();
        form.AddField("data", log);

        WWW upload = new WWW(LoggerConfigure.LogServerUrl, form);
        yield return upload;
        // An empty error string means the POST succeeded and nothing is kept.
        if (string.IsNullOrEmpty(upload.error))
        {
            upload.Dispose();
            yield break;
        }

        PrivetorLogger.Error("Error upload log: " + upload.error);
        upload.Dispose();

        // On failure the unsent text is appended back through FileWriter, which reopens the file
        // if needed, and counted toward CacheSize so a later pass sends it again.
        StreamWriter writer = FileWriter;
        writer.BaseStream.Seek(0, SeekOrigin.End);
        writer.Write(log);
        writer.Flush();
        _fileSize += Encoding.UTF8.GetBytes(log).Length;
    }

    static private String GetGameId()
    {
        return ProcessString(Instance.GameId.ToString(CultureInfo.InvariantCulture));
    }

    static private String GetUserId()
    {
        return ProcessString(Instance.UserId.ToString(CultureInfo.InvariantCulture));
    }

    static private String GetDeviceInfo()
    {
        return ProcessString(ValnoVia.Core.KPlatform.getDeviceInfo().ToString());
    }

    static private String GetFrontendPlatform()
    {
        return ProcessString(ValnoVia.Core.KPlatform.getDeviceInfo().model.ToString(CultureInfo.InvariantCulture));
    }

    static private String GetFrontendVersion()
    {
        return ProcessString(Instance.FrontendVersion.ToString(CultureInfo.InvariantCulture));
    }

    static private String GetTimeStamp()
    {
        return ProcessString(DateTime.Now.ToString(CultureInfo.InvariantCulture));
    }

    static private String ProcessString(String str)
    {
        // Tabs and newlines become spaces because they separate fields and records in the log
        // line.
        return str.Replace('\t', ' ').Replace('\n', ' ');
    }
}
