using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// FileLogger on unity3d
/// </summary>
public class FileLogger : Logger {
    #region Member
    /// <summary>
    /// Index of current file
    /// </summary>
    private int _fileIndex;

    /// <summary>
    /// Writer for current file
    /// </summary>
    private StreamWriter _fileWriter;

    /// <summary>
    /// Size of current file
    /// </summary>
    private long _currentFileSize;
    #endregion

    #region Property
    /// <summary>
    /// FileLoggerConfigure, equals InternalLoggerConfigure, just a shortcut
    /// </summary>
    private FileLoggerConfigure FileLoggerConfigure {
        get {
            FileLoggerConfigure configure = LoggerConfigure as FileLoggerConfigure;
            if (configure == null) {
                throw new Exception("File Logger Configure must be a object of FileLoggerConfigure");
            }
            return configure;
        }
    }

    /// <summary>
    /// IndexPath relate to sandbox root
    /// </summary>
    private string IndexPath {
        get {
            return Application.persistentDataPath + "/" + FileLoggerConfigure.IndexFileName;
        }
    }

    /// <summary>
    /// FileWrite
    /// </summary>
    private StreamWriter FileWriter {
        get {
            // close the full
			if (_currentFileSize > FileLoggerConfigure.CacheSize && _fileWriter != null) {
                _fileWriter.Close();
                _fileWriter = null;
                string lastFilePath = Application.persistentDataPath + "/" + FileLoggerConfigure.FilePrefix + (--_fileIndex) + ".log";
                if (FileLoggerConfigure.DeleteCacheLogFile && File.Exists(lastFilePath)) {
                    File.Delete(lastFilePath);
                }
            }

            if (_fileWriter == null) {
                LoadIndex();
                string filePath = Application.persistentDataPath + "/" + FileLoggerConfigure.FilePrefix + _fileIndex + ".log";
                FileInfo fi = new FileInfo(filePath);

                // jump over any already big files.
                while (fi.Exists && fi.Length > FileLoggerConfigure.CacheSize) {
                    _fileIndex++;
                    filePath = Application.persistentDataPath + "/" + FileLoggerConfigure.FilePrefix + _fileIndex + ".log";
                    fi = new FileInfo(filePath);
                }
                SaveIndex();

                _currentFileSize = fi.Exists ? fi.Length : 0;
                FileStream fileStream = fi.OpenWrite();
                _fileWriter = new StreamWriter(fileStream);
            }

            return _fileWriter;
        }
    }
    #endregion

    #region Handler
    /// <summary>
    /// To out message
    /// </summary>
    /// <param name="message">to log</param>
    /// <param name="level">level of log</param>
    protected override void Out(object message, Level level) {
        string line = message + "-[" + level + "]\n";
        _currentFileSize += Encoding.UTF8.GetBytes(line).Length;
        FileWriter.BaseStream.Seek(0, SeekOrigin.End);
        FileWriter.Write(line);

        // We need this to ensure that the file is always written when we are done and not waiting for a gc to close the file.
        FileWriter.Flush();
    }
    #endregion

    #region Unity
    protected void OnApplicationQuit() {
        if (_fileWriter == null) {
            return;
        }
        _fileWriter.Close();
        _fileWriter = null;
    }
    #endregion

    #region part
    /// <summary>
    /// Persist the lastLogIndex
    /// </summary>
    private void SaveIndex() {
        using (StreamWriter sw = new StreamWriter(IndexPath, false)) {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(int));
            xmlSerializer.Serialize(sw, _fileIndex);
            sw.Close();
        }
    }

    /// <summary>
    /// Load lastLogIndex
    /// </summary>
    private void LoadIndex() {
        if (!File.Exists(IndexPath)) {
            return;
        }

        var xmlSerializer = new XmlSerializer(typeof(int));
        using (var fileStream = new FileStream(IndexPath, FileMode.Open)) {
            _fileIndex = (int)xmlSerializer.Deserialize(fileStream);
            fileStream.Close();
        }
    }
    #endregion
}
