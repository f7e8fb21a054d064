using System;
using System.Diagnostics;
using System.Linq;
using NLog;

namespace Elvera.Desktop.Services.Logging
{
    /// <summary>
    /// Reads the app's crashes of the last days from the Windows Application event log, where the
    /// runtime and Windows Error Reporting record them.
    /// </summary>
    public class CrashEventLogsService : ICrashEventLogsService
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private static readonly string[] _crashSources = { ".NET Runtime", "Application Error" };
        private readonly string _executableName;
        private readonly TimeSpan _period;

        public CrashEventLogsService(string executableName, TimeSpan period)
        {
            _executableName = executableName;
            _period = period;
        }

        public void Log()
        {
            try
            {
                using var eventLog = new EventLog("Application");
                var since = DateTime.Now - _period;
                var crashes = eventLog.Entries.Cast<EventLogEntry>()
                    .Where(entry => entry.TimeGenerated >= since &&
                        _crashSources.Contains(entry.Source) &&
                        entry.Message.IndexOf(_executableName, StringComparison.OrdinalIgnoreCase) >= 0)
                    .ToList();
                _logger.Info("{0} crash(es) of {1} in the event log since {2}", crashes.Count, _executableName, since);
                foreach (var crash in crashes)
                {
                    _logger.Info("Crash at {0}: {1}", crash.TimeGenerated, crash.Message);
                }
            }
            catch (Exception e)
            {
                _logger.Warn(e, "Cannot read the event log");
            }
        }
    }
}
