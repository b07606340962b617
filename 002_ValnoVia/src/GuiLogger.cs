/*
 * Shows recent log lines in an on-screen scroll view and folds consecutive identical messages into
 * one line with a repeat count. Out trims the queue, then either records a new message or bumps
 * the counter. It rebuilds the cached display string only when a distinct message arrives. OnGUI
 * draws that string every frame and appends the live count of the current run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// GuiLogger on unity3d
/// </summary>
public class GuiLogger : Logger {
    #region Member
    /// <summary>
    /// Queue of Message
    /// </summary>
    private readonly Queue<string> _messageQueue = new Queue<string>();

    /// <summary>
    /// Count of LastMessage
    /// </summary>
    private int _lastMessageNumber;

    /// <summary>
    /// Position of the Scroll
    /// </summary>
    private Vector2 _scrollPosition;

    /// <summary>
    /// Message to be displayed
    /// </summary>
    private string _messages;

    /// <summary>
    /// LastMessage
    /// </summary>
    private string _lastMessage = string.Empty;
    #endregion

    #region Property
    /// <summary>
    /// Casts the shared configure to the GUI type. Any other configure type throws, so Width,
    /// Height and MaxMessageCount must come from a GuiLoggerConfigure.
    /// </summary>
    private GuiLoggerConfigure GuiLoggerConfigure {
        get {
            GuiLoggerConfigure configure = LoggerConfigure as GuiLoggerConfigure;
            if (configure == null) {
                throw new Exception("File Logger Configure must be a object of FileLoggerConfigure");
            }
            return configure;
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
        // Drops the oldest entries until one more fits, and repeat-count lines take slots too. The
        // Count check ends the loop when MaxMessageCount is zero or negative, which leaves the
        // queue empty.
        while (_messageQueue.Count >= GuiLoggerConfigure.MaxMessageCount && _messageQueue.Count > 0) {
            _messageQueue.Dequeue();
        }

        string newMessage = message + "-[" + level + "]";
        if (newMessage != _lastMessage) {
            // A run is closed only when a different message arrives: A, A, A, B queues "A-[Info]",
            // "\t(x3)", "B-[Info]".
            if (_lastMessageNumber > 1) {
                _messageQueue.Enqueue("\t(x" + _lastMessageNumber + ")");
            }
            _lastMessageNumber = 1;
            _lastMessage = newMessage;
            _messageQueue.Enqueue(newMessage);
            UpdateMessages();
        } else {
            _lastMessageNumber++;
        }
    }
    #endregion

    #region Unity
    protected void OnGUI() {
        if (!LoggerConfigure.Open) {
            return;
        }
        _scrollPosition = GUILayout.BeginScrollView(_scrollPosition, GUILayout.Width(GuiLoggerConfigure.Width), GUILayout.Height(GuiLoggerConfigure.Height));
        // The current run's count is not in the queue yet, so it is added here.
        GUILayout.Label(_lastMessageNumber == 1 ? _messages : _messages + "\t(x" + _lastMessageNumber + ")");
        GUILayout.EndScrollView();

        if (!GUILayout.Button("Clear")) {
            return;
        }

        _messageQueue.Clear();
        // When the last message was repeated, it is requeued so the live count shown by OnGUI
        // still follows its own message.
        if (_lastMessageNumber != 1) {
            _messageQueue.Enqueue(_lastMessage);
        }
        UpdateMessages();
    }
    #endregion

    #region part
    /// <summary>
    /// Update message to display
    /// </summary>
    private void UpdateMessages() {
        StringBuilder stringBuilder = new StringBuilder();
        foreach (string t in _messageQueue) {
            stringBuilder.Append(t + "\n");
        }
        _messages = stringBuilder.ToString();
    }
    #endregion
}
