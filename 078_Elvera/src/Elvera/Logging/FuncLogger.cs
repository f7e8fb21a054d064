namespace Elvera.Logging
{
    using System;

    /// <summary>An ILoggerEx that hands each formatted line and its level to a function (the installer's engine log).</summary>
    public class FuncLogger : ILoggerEx
    {
        private readonly Action<string, LogLevel> write;

        public FuncLogger(Action<string, LogLevel> write)
        {
            this.write = write;
        }

        private void Log(LogLevel level, string message, object[] args) =>
            write(args == null || args.Length == 0 ? message : string.Format(message, args), level);

        private void Log(LogLevel level, string message, Exception exception) =>
            write(string.IsNullOrEmpty(message) ? exception.ToString() : message + " " + exception, level);

        public void Trace<T>(T value) => write(Convert.ToString(value), LogLevel.Trace);
        public void Trace(string message, params object[] args) => Log(LogLevel.Trace, message, args);
        public void Trace<T>(string message, T argument) => Log(LogLevel.Trace, message, new object[] { argument });
        public void Trace<T1, T2>(string message, T1 argument1, T2 argument2) => Log(LogLevel.Trace, message, new object[] { argument1, argument2 });
        public void TraceException(string message, Exception exception) => Log(LogLevel.Trace, message, exception);
        public void Debug<T>(T value) => write(Convert.ToString(value), LogLevel.Debug);
        public void Debug(string message, params object[] args) => Log(LogLevel.Debug, message, args);
        public void DebugException(string message, Exception exception) => Log(LogLevel.Debug, message, exception);
        public void Debug<T>(string message, T argument) => Log(LogLevel.Debug, message, new object[] { argument });
        public void Debug<T1, T2>(string message, T1 argument1, T2 argument2) => Log(LogLevel.Debug, message, new object[] { argument1, argument2 });
        public void Info<T>(T value) => write(Convert.ToString(value), LogLevel.Info);
        public void Info(string message, params object[] args) => Log(LogLevel.Info, message, args);
        public void Warn(string message, params object[] args) => Log(LogLevel.Warn, message, args);
        public void Warn<T>(T value) => write(Convert.ToString(value), LogLevel.Warn);
        public void WarnException(string message, Exception exception) => Log(LogLevel.Warn, message, exception);
        public void Error<T>(T value) => write(Convert.ToString(value), LogLevel.Error);
        public void Error(string message, params object[] args) => Log(LogLevel.Error, message, args);
        public void ErrorException(string message, Exception exception) => Log(LogLevel.Error, message, exception);
        public void FatalException(string message, Exception exception) => Log(LogLevel.Fatal, message, exception);
    }
}
