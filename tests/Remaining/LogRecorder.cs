/*
 * Subscribes to Unity's log event on construction and unsubscribes on Dispose, keeping each
 * message's text without its stack trace or type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tests.Remaining
{
    /// <summary>Keeps every Debug message logged while it is open.</summary>
    sealed class LogRecorder : IDisposable
    {
        public readonly List<string> Lines = new List<string>();

        public LogRecorder()
        {
            Application.logMessageReceived += OnLog;
        }

        void OnLog(string condition, string stackTrace, LogType type)
        {
            Lines.Add(condition);
        }

        public int Count(string part)
        {
            // Counts lines containing part anywhere, so a line holding it twice still counts once.
            return Lines.FindAll(l => l.Contains(part)).Count;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
        }
    }
}
