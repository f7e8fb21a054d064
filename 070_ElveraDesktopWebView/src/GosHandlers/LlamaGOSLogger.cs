/*
 * Adapts GOS log calls to a logger named at construction. Error and Warn messages, or all messages
 * when enhanced debug logging is on, go to LogWebViewInfo; every other message goes to Debug.
 */
using Elvera.Common.Logging;
using Elvera.Desktop.WebView.Move.Abstractions;

namespace Elvera.Desktop.WebView.GosHandlers;

public class LlamaGOSLogger : IGOSLogger
{
    private readonly ILogger _logger;
    private readonly bool _enhancedDebugLoggingEnabled;

    public LlamaGOSLogger(string name, bool enhancedDebugLoggingEnabled)
    {
        _logger = LoggingManager.GetLogger(name);
        _enhancedDebugLoggingEnabled = enhancedDebugLoggingEnabled;
    }

    /// <summary>
    /// The extra, file, line and function arguments are not used. The message is passed both inside
    /// the prefixed text and as the second argument.
    /// </summary>
    public void Log(GOSLogLevel level, string message, object extra, string file, uint line, string function)
    {
        if (level == GOSLogLevel.Error || level == GOSLogLevel.Warn || _enhancedDebugLoggingEnabled)
        {
            _logger.LogWebViewInfo("WebView error: log message: " + message, message);
        }
        else
        {
            _logger.Debug("WebView info: log message: " + message, message);
        }
    }
}
