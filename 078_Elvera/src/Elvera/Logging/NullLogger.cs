namespace Elvera.Logging
{
    using System;

    public class NullLogger : ILoggerEx
    {
        public void Trace<T>(T value) { }
        public void Trace(string message, params object[] args) { }
        public void Trace<T>(string message, T argument) { }
        public void Trace<T1, T2>(string message, T1 argument1, T2 argument2) { }
        public void TraceException(string message, Exception exception) { }
        public void Debug<T>(T value) { }
        public void Debug(string message, params object[] args) { }
        public void DebugException(string message, Exception exception) { }
        public void Debug<T>(string message, T argument) { }
        public void Debug<T1, T2>(string message, T1 argument1, T2 argument2) { }
        public void Info<T>(T value) { }
        public void Info(string message, params object[] args) { }
        public void Warn(string message, params object[] args) { }
        public void Warn<T>(T value) { }
        public void WarnException(string message, Exception exception) { }
        public void Error<T>(T value) { }
        public void Error(string message, params object[] args) { }
        public void ErrorException(string message, Exception exception) { }
        public void FatalException(string message, Exception exception) { }
    }
}
