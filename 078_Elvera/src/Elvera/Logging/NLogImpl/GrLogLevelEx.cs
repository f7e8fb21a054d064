/*
 * Extension methods that connect this library's logging types to NLog: ToILoggerEx wraps an NLog
 * Logger in NLogLogger, and ToNLog maps each named level to the NLog level of the same name. Any
 * other value maps to Off, so a rule built from it lets no regular events through.
 */
using Elvera.Logging.NLogImpl;
using NLog;
using LogLevel = Elvera.Logging.LogLevel;

namespace Elvera.Logging.NLogImpl
{
    public static class GrLogLevelEx
    {
        public static ILoggerEx ToILoggerEx(this Logger logger) => new NLogLogger(logger);

        public static NLog.LogLevel ToNLog(this LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.Debug:
                    return NLog.LogLevel.Debug;
                case LogLevel.Error:
                    return NLog.LogLevel.Error;
                case LogLevel.Fatal:
                    return NLog.LogLevel.Fatal;
                case LogLevel.Info:
                    return NLog.LogLevel.Info;
                case LogLevel.Trace:
                    return NLog.LogLevel.Trace ;
                case LogLevel.Warn:
                    return NLog.LogLevel.Warn;
                default:
                    return NLog.LogLevel.Off;
            }
        }
    }
}
