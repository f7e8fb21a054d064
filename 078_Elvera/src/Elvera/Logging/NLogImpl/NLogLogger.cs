namespace Elvera.Logging.NLogImpl
{
    using System;
    using NLog;

    /// <summary>An ILoggerEx that writes through an NLog logger, so the NLogSetup rules and targets apply.</summary>
    public class NLogLogger : ILoggerEx
    {
        private readonly Logger logger;

        public NLogLogger(Logger logger)
        {
            this.logger = logger;
        }

        public void Trace<T>(T value) => logger.Trace(value);
        public void Trace(string message, params object[] args) => logger.Trace(message, args);
        public void Trace<T>(string message, T argument) => logger.Trace(message, argument);
        public void Trace<T1, T2>(string message, T1 argument1, T2 argument2) => logger.Trace(message, argument1, argument2);
        public void TraceException(string message, Exception exception) => logger.Trace(exception, message);
        public void Debug<T>(T value) => logger.Debug(value);
        public void Debug(string message, params object[] args) => logger.Debug(message, args);
        public void DebugException(string message, Exception exception) => logger.Debug(exception, message);
        public void Debug<T>(string message, T argument) => logger.Debug(message, argument);
        public void Debug<T1, T2>(string message, T1 argument1, T2 argument2) => logger.Debug(message, argument1, argument2);
        public void Info<T>(T value) => logger.Info(value);
        public void Info(string message, params object[] args) => logger.Info(message, args);
        public void Warn(string message, params object[] args) => logger.Warn(message, args);
        public void Warn<T>(T value) => logger.Warn(value);
        public void WarnException(string message, Exception exception) => logger.Warn(exception, message);
        public void Error<T>(T value) => logger.Error(value);
        public void Error(string message, params object[] args) => logger.Error(message, args);
        public void ErrorException(string message, Exception exception) => logger.Error(exception, message);
        public void FatalException(string message, Exception exception) => logger.Fatal(exception, message);
    }
}
