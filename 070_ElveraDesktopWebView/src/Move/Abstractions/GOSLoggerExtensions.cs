namespace Elvera.Desktop.WebView.Move.Abstractions
{
    /// <summary>
    /// An extension for GOSLogger to add additional methods.
    /// </summary>
    public static class GOSLoggerExtensions
    {
        /// <summary>
        /// Logs at Error level only when condition is false; nothing is thrown and execution
        /// continues after a failed assertion.
        /// </summary>
        public static void Assert(this IGOSLogger logger, bool condition, string message, object extra = null, string file = "", uint line = 0, string function = "")
        {
            if (!condition)
            {
                AssertionFailure(logger, message, extra, file, line, function);
            }
        }

        /// <summary>
        /// Writes a plain Error entry, so assertion failures differ from Error calls only by their
        /// message.
        /// </summary>
        public static void AssertionFailure(this IGOSLogger logger, string message, object extra = null, string file = "", uint line = 0, string function = "")
        {
            logger.Log(GOSLogLevel.Error, message, extra, file, line, function);
        }

        /// <summary>
        /// Extension method for logging a trace log.
        /// </summary>
        /// <param name="logger">The logger instance to use for logging.</param>
        /// <param name="message">The message to be logged.</param>
        /// <param name="extra">An optional extra object to be logged.</param>
        /// <param name="file">The file in which the log occurs. (optional)</param>
        /// <param name="line">The line number of the log occurrence. (optional)</param>
        /// <param name="function">The name of the function where the log occurs. (optional)</param>
        public static void Trace(this IGOSLogger logger, string message, object extra = null, string file = "", uint line = 0, string function = "")
        {
            // Do nothing.
        }

        /// <summary>
        /// Extension method for logging a debug log.
        /// </summary>
        /// <param name="logger">The logger instance to use for logging.</param>
        /// <param name="message">The message to be logged.</param>
        /// <param name="extra">An optional extra object to be logged.</param>
        /// <param name="file">The file in which the log occurs. (optional)</param>
        /// <param name="line">The line number of the log occurrence. (optional)</param>
        /// <param name="function">The name of the function where the log occurs. (optional)</param>
        public static void Debug(this IGOSLogger logger, string message, object extra = null, string file = "", uint line = 0, string function = "")
        {
            // Do nothing.
        }

        /// <summary>
        /// Extension method for logging an informational message.
        /// </summary>
        /// <param name="logger">The logger instance to use for logging.</param>
        /// <param name="message">The message to be logged.</param>
        /// <param name="extra">An optional extra object to be logged.</param>
        /// <param name="file">The file in which the log occurs. (optional)</param>
        /// <param name="line">The line number of the log occurrence. (optional)</param>
        /// <param name="function">The name of the function where the log occurs. (optional)</param>
        public static void Info(this IGOSLogger logger, string message, object extra = null, string file = "", uint line = 0, string function = "")
        {
            // Info is the lowest level forwarded to the logger; Trace and Debug calls above never
            // reach it, whatever the logger's own level.
            logger.Log(GOSLogLevel.Info, message, extra, file, line, function);
        }

        /// <summary>
        /// Extension method for logging a warning message.
        /// </summary>
        /// <param name="logger">The logger instance to use for logging.</param>
        /// <param name="message">The message to be logged.</param>
        /// <param name="extra">An optional extra object to be logged.</param>
        /// <param name="file">The file in which the log occurs. (optional)</param>
        /// <param name="line">The line number of the log occurrence. (optional)</param>
        /// <param name="function">The name of the function where the log occurs. (optional)</param>
        public static void Warn(this IGOSLogger logger, string message, object extra = null, string file = "", uint line = 0, string function = "")
        {
            // Maps directly to GOSLogLevel.Warn; message, extra and location pass through
            // unchanged.
            logger.Log(GOSLogLevel.Warn, message, extra, file, line, function);
        }

        /// <summary>
        /// Extension method for logging an error message.
        /// </summary>
        /// <param name="logger">The logger instance to use for logging.</param>
        /// <param name="message">The message to be logged.</param>
        /// <param name="extra">An optional extra object to be logged.</param>
        /// <param name="file">The file in which the log occurs. (optional)</param>
        /// <param name="line">The line number of the log occurrence. (optional)</param>
        /// <param name="function">The name of the function where the log occurs. (optional)</param>
        public static void Error(this IGOSLogger logger, string message, object extra = null, string file = "", uint line = 0, string function = "")
        {
            logger.Log(GOSLogLevel.Error, message, extra, file, line, function);
        }
    }
}
