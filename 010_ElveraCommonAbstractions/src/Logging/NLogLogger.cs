using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

namespace Elvera.Common.Logging
{
    /// <summary>
    /// ILogger over an NLog logger.
    /// </summary>
    internal sealed class NLogLogger : ILogger
    {
        private readonly Logger _logger;

        public NLogLogger(Logger logger)
        {
            _logger = logger;
        }

        public void Trace(string message, params object[] args) => _logger.Trace(message, args);
        public void Trace(Exception exception, string message, params object[] args) => _logger.Trace(exception, message, args);
        public void Debug(string message, params object[] args) => _logger.Debug(message, args);
        public void Debug(Exception exception, string message, params object[] args) => _logger.Debug(exception, message, args);
        public void Info(string message, params object[] args) => _logger.Info(message, args);
        public void Info(Exception exception, string message, params object[] args) => _logger.Info(exception, message, args);
        public void Warn(string message, params object[] args) => _logger.Warn(message, args);
        public void Warn(Exception exception, string message, params object[] args) => _logger.Warn(exception, message, args);
        public void Error(string message, params object[] args) => _logger.Error(message, args);
        public void Error(Exception exception, string message, params object[] args) => _logger.Error(exception, message, args);
        public void Fatal(string message, params object[] args) => _logger.Fatal(message, args);
        public void Fatal(Exception exception, string message, params object[] args) => _logger.Fatal(exception, message, args);

        public void Warn(string message, IDictionary<string, string> properties) =>
            Log(LogLevel.Warn, null, message, properties, null);

        public void Assert(bool condition, string message)
        {
            if (!condition)
            {
                _logger.Error("Assertion failed: " + message);
            }
        }

        public void DebugTagged(IEnumerable<LoggerTag> tags, string message, IDictionary<string, string> properties = null) =>
            Log(LogLevel.Debug, null, message, properties, string.Join(",", tags ?? Enumerable.Empty<LoggerTag>()));

        public void LogWebViewInfo(string message, params object[] args)
        {
            var logEvent = LogEventInfo.Create(LogLevel.Info, _logger.Name, null, message, args);
            logEvent.Properties["WebView"] = true;
            _logger.Log(logEvent);
        }

        public void LogWebViewInfo(Exception exception, string message)
        {
            var logEvent = LogEventInfo.Create(LogLevel.Info, _logger.Name, exception, null, message);
            logEvent.Properties["WebView"] = true;
            _logger.Log(logEvent);
        }

        private void Log(LogLevel level, Exception exception, string message, IDictionary<string, string> properties, string tags)
        {
            var logEvent = LogEventInfo.Create(level, _logger.Name, exception, null, message);
            if (tags != null)
            {
                logEvent.Properties["tags"] = tags;
            }

            if (properties != null)
            {
                foreach (var property in properties)
                {
                    logEvent.Properties[property.Key] = property.Value;
                }
            }

            _logger.Log(logEvent);
        }
    }
}
