/*
 * Builds and edits the process-wide NLog configuration. ConfigureLogging and each Create* method
 * take the current LogManager.Configuration or a new one, add an async-wrapped target and rules
 * for matching loggers, and assign the configuration back so NLog applies it. Failures are
 * swallowed, and some paths reset the configuration to null. File logging is the only part that
 * can be undone: the rule is kept in asyncFileLoggingRules, and LoggingRulesAdded records whether
 * it was requested, which DisableLogging and NLogExtractor rely on.
 */
namespace Elvera.Logging.NLogImpl
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using NLog;
    using NLog.Config;
    using NLog.Layouts;
    using NLog.Targets;
    using NLog.Targets.Wrappers;

    public static class NLogSetup
    {
        /// <summary>
        /// ${processname} gives each process its own file; NLogExtractor swaps it for a wildcard to
        /// find all of them.
        /// </summary>
        public const string LogFileName = "ElveraAddIn_${processname}.txt";
        /// <summary>
        /// Time of day with milliseconds, logger, thread id, and the level uppercased and padded to
        /// five, then the message; exception details down to five inner exceptions are appended
        /// only when an exception is attached.
        /// </summary>
        private const string DefaultLayout = "${date:format=HH-mm-ss.fff} /${logger}/ [${threadid}] ${pad:padding=5:inner=${level:uppercase=true}} ${message}${onexception:EXCEPTION OCCURRED:${exception:format=type,message,stacktrace:maxInnerExceptionLevel=5:innerFormat=shortType,message,stacktrace}}";
        private const string LogArchiveFileName = "ElveraAddIn_${processname}.{##}.txt";
        private static LoggingRule asyncFileLoggingRules;
        public static bool LoggingRulesAdded { get; private set; }

        public static void ConfigureLogging(Elvera.Logging.LogLevel logLevel, bool enableLogs = false, string logsPath = null)
        {
            try
            {
                var config = LogManager.Configuration ?? new LoggingConfiguration();

                try
                {
                    // A separate try keeps a culture failure from aborting the rest of the setup.
                    config.DefaultCultureInfo = new CultureInfo("en-US");
                }
                catch
                {
                }

                // LoggingRulesAdded below follows enableLogs even when logsPath is null and no
                // file rule was added.
                if (enableLogs && logsPath != null)
                {
                    asyncFileLoggingRules = InitFileLoggingRules(logsPath, config, logLevel);
                }

                LogManager.Configuration = config;
                LoggingRulesAdded = enableLogs;
            }
            catch
            {
                // Drops the whole configuration, including targets added by the other methods
                // here.
                LogManager.Configuration = null;
            }
        }

        private static void InitDebugLogging(LoggingConfiguration config)
        {
            var debugTarget = new DebuggerTarget
            {
                Layout = new SimpleLayout(DefaultLayout),
            };
            var asyncTraceTarget = new AsyncTargetWrapper(debugTarget);
            config.AddTarget("asyncTrace", debugTarget);
            config.LoggingRules.Add(new LoggingRule("Elvera.*", LogLevel.Trace, asyncTraceTarget));
        }

        private static LoggingRule InitFileLoggingRules(string logsPath, LoggingConfiguration config, Elvera.Logging.LogLevel logLevel)
        {
            // Archives daily, keeps at most 14 archives, numbered in sequence, and creates the log
            // folder if it is missing.
            var fileTarget = new FileTarget
            {
                FileName = new SimpleLayout(Path.Combine(logsPath, LogFileName)),
                MaxArchiveFiles = 14,
                ArchiveNumbering = ArchiveNumberingMode.Sequence,
                ArchiveFileName = new SimpleLayout(Path.Combine(logsPath, LogArchiveFileName)),
                ArchiveEvery = FileArchivePeriod.Day,
                CreateDirs = true,
                Layout = new SimpleLayout(DefaultLayout)
            };
            var asyncFileTarget = new AsyncTargetWrapper(fileTarget);
            config.AddTarget("asyncFile", asyncFileTarget);
            var fileLoggingRule =
                new LoggingRule("Elvera.*", logLevel.ToNLog(), asyncFileTarget);
            config.LoggingRules.Add(fileLoggingRule);
            return fileLoggingRule;
        }

        public static void DisableLogging()
        {
            try
            {
                var config = LogManager.Configuration;
                if (config != null)
                {
                    // The target is removed by name first, then the exact rule object saved by
                    // ConfigureLogging.
                    config.RemoveTarget("asyncFile");
                    if (asyncFileLoggingRules != null)
                    {
                        try
                        {
                            config.LoggingRules.Remove(asyncFileLoggingRules);
                        }
                        catch
                        {
                        }
                    }

                    // Existing Logger instances are refreshed so they stop routing events to the
                    // removed file target.
                    LogManager.ReconfigExistingLoggers();
                }

                LoggingRulesAdded = false;
            }
            catch
            {
            }
        }

        public static ICrashDumpTarget CreateCrashDumpTarget()
        {
            try
            {
                var config = LogManager.Configuration ?? new LoggingConfiguration();
                var inMemoryTarget = new CrashDumpTarget();
                // Up to 1000 pending events are held; beyond that, events are discarded rather
                // than blocking the logging caller. Writes reach the inner target in the
                // background, so a dump can lack events still queued here.
                var asyncInMemoryTarget = new AsyncTargetWrapper(inMemoryTarget, 1000, AsyncTargetWrapperOverflowAction.Discard);
                config.AddTarget("asyncCrashDump", asyncInMemoryTarget);
                config.LoggingRules.Add(new LoggingRule("Elvera.*", LogLevel.Debug, asyncInMemoryTarget));
                LogManager.Configuration = config;
                // The unwrapped target is returned so callers can read its dump directly.
                return inMemoryTarget;
            }
            catch
            {
                LogManager.Configuration = null;
                LoggingRulesAdded = false;
            }

            return null;
        }

        public static void CreateSumoTarget(Action<IEnumerable<(string key, string value)>> sumoLogAction)
        {
            try
            {
                var config = LogManager.Configuration ?? new LoggingConfiguration();
                var sumoTarget = new SumoTarget(sumoLogAction);
                var asyncSumoTarget =
                    new AsyncTargetWrapper(sumoTarget, 1000, AsyncTargetWrapperOverflowAction.Discard);
                config.AddTarget("asyncSumoTarget", asyncSumoTarget);

                // Only Warn and above from these loggers; a pattern such as "Elvera.AddIn.UI*"
                // matches any name with that prefix, while the last two are exact logger names.
                new[]
                    {
                        "Elvera.AddIn.Model.*",
                        "Elvera.AddIn.UI*",
                        "Elvera.Api*",
                        "Elvera.Auth*",
                        "Elvera.AddIn.Connect.Connect",
                        "Elvera.AddIn.Connect.OfficeWindow.OfficeWindowFactory"
                    }
                    .Select(pattern => new LoggingRule(pattern, LogLevel.Warn, asyncSumoTarget))
                    .Iter(config.LoggingRules.Add);

                LogManager.Configuration = config;
            }
            catch
            {
            }
        }

        public static void CreateMetricsSumoTarget(Action<string, List<KeyValuePair<string, double>>> sumoLogAction)
        {
            try
            {
                var config = LogManager.Configuration ?? new LoggingConfiguration();
                var sumoTarget = new MetricsSumoTarget(sumoLogAction);
                var asyncSumoTarget =
                    new AsyncTargetWrapper(sumoTarget, 1000, AsyncTargetWrapperOverflowAction.Discard);
                config.AddTarget("asyncMetricsSumoTarget", asyncSumoTarget);

                // An exact logger name with a Trace minimum, so every event from that one logger
                // is forwarded.
                config.LoggingRules.Add(new LoggingRule("Elvera.Api.Metrics", LogLevel.Trace, asyncSumoTarget));

                LogManager.Configuration = config;
            }
            catch
            {
            }
        }
    }
}
