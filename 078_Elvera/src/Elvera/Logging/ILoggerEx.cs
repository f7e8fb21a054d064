namespace Elvera.Logging
{
    using System;

    /// <summary>
    /// The add-in's logger. The T overloads log a value (an exception, a builder) as it is;
    /// the string overloads format message with args as string.Format does.
    /// </summary>
    public interface ILoggerEx
    {
        void Trace<T>(T value);
        void Trace(string message, params object[] args);
        void Trace<T>(string message, T argument);
        void Trace<T1, T2>(string message, T1 argument1, T2 argument2);
        void TraceException(string message, Exception exception);

        void Debug<T>(T value);
        void Debug(string message, params object[] args);
        void DebugException(string message, Exception exception);
        void Debug<T>(string message, T argument);
        void Debug<T1, T2>(string message, T1 argument1, T2 argument2);

        void Info<T>(T value);
        void Info(string message, params object[] args);

        void Warn(string message, params object[] args);
        void Warn<T>(T value);
        void WarnException(string message, Exception exception);

        void Error<T>(T value);
        void Error(string message, params object[] args);
        void ErrorException(string message, Exception exception);

        void FatalException(string message, Exception exception);
    }
}
