using System;
using System.Collections.Generic;

namespace Elvera.Common.Logging
{
    /// <summary>
    /// The desktop app's logger. Messages take NLog's message templates, so "{Name}" or "{0}"
    /// placeholders are filled from args.
    /// </summary>
    public interface ILogger
    {
        void Trace(string message, params object[] args);
        void Trace(Exception exception, string message, params object[] args);
        void Debug(string message, params object[] args);
        void Debug(Exception exception, string message, params object[] args);
        void Info(string message, params object[] args);
        void Info(Exception exception, string message, params object[] args);
        void Warn(string message, params object[] args);
        void Warn(Exception exception, string message, params object[] args);

        /// <summary>
        /// The properties travel with the event, so a target's layout can write them.
        /// </summary>
        void Warn(string message, IDictionary<string, string> properties);

        void Error(string message, params object[] args);
        void Error(Exception exception, string message, params object[] args);
        void Fatal(string message, params object[] args);
        void Fatal(Exception exception, string message, params object[] args);

        /// <summary>
        /// Logs an error when the condition is false, and never throws.
        /// </summary>
        void Assert(bool condition, string message);

        /// <summary>
        /// A debug event that carries its tags (property "tags", comma-separated) and properties.
        /// </summary>
        void DebugTagged(IEnumerable<LoggerTag> tags, string message, IDictionary<string, string> properties = null);

        /// <summary>
        /// Info events meant for the web view log: they carry the property "WebView" = true.
        /// </summary>
        void LogWebViewInfo(string message, params object[] args);
        void LogWebViewInfo(Exception exception, string message);
    }
}
