using System.IO;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;

namespace Elvera.Desktop.Services.Logging
{
    /// <summary>
    /// The app's log over NLog: while file logging is on, every logger's entries from Debug up go
    /// to a file in the log folder.
    /// </summary>
    public class LoggingService : ILoggingService
    {
        private const string Layout = "${date:format=yyyy-MM-dd HH\\:mm\\:ss.fff} [${threadid}] ${level:uppercase=true} ${logger} ${message}${onexception:${newline}${exception:format=tostring}}";
        private readonly object _lock = new object();
        private LoggingRule _fileRule;

        public LoggingService(string logFolder)
        {
            LogFilePath = Path.Combine(logFolder, "Elvera.Desktop.log");
        }

        public string LogFilePath { get; }

        public bool IsFileLoggingEnabled => _fileRule != null;

        public void EnableFileLogging()
        {
            lock (_lock)
            {
                if (_fileRule != null)
                {
                    return;
                }

                var config = LogManager.Configuration ?? new LoggingConfiguration();
                var target = new FileTarget("desktopFile")
                {
                    FileName = LogFilePath,
                    Layout = new SimpleLayout(Layout),
                    CreateDirs = true,
                    KeepFileOpen = false,
                };
                config.AddTarget(target);
                _fileRule = new LoggingRule("*", NLog.LogLevel.Debug, target);
                config.LoggingRules.Add(_fileRule);
                LogManager.Configuration = config;
            }
        }

        public void DisableFileLogging()
        {
            lock (_lock)
            {
                if (_fileRule == null)
                {
                    return;
                }

                LogManager.Flush();
                var config = LogManager.Configuration;
                config.LoggingRules.Remove(_fileRule);
                config.RemoveTarget("desktopFile");
                _fileRule = null;
                LogManager.Configuration = config;
            }
        }
    }
}
