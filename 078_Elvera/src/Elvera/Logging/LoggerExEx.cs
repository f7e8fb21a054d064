namespace Elvera.Logging
{
    using System;
    using System.Diagnostics;
    using System.Reactive.Disposables;
    using System.Runtime.CompilerServices;

    /// <summary>Method enter/exit tracing at debug level, as the add-in's callers use it.</summary>
    public static class LoggerExEx
    {
        public static void DebugMethodEnter(this ILoggerEx log, string message = "", [CallerMemberName] string method = "") =>
            log.Debug(string.IsNullOrEmpty(message) ? "-> " + method : "-> " + method + ": " + message);

        public static void DebugMethodExit(this ILoggerEx log, [CallerMemberName] string method = "") =>
            log.Debug("<- " + method);

        /// <summary>Logs the enter now and the exit when disposed; with measureTime the exit line holds the elapsed time.</summary>
        public static IDisposable DebugTraceMethod(this ILoggerEx log, string message = "", bool measureTime = false, [CallerMemberName] string method = "")
        {
            log.DebugMethodEnter(message, method);
            var stopwatch = measureTime ? Stopwatch.StartNew() : null;
            return Disposable.Create(() => log.Debug(stopwatch == null
                ? "<- " + method
                : "<- " + method + " (" + stopwatch.ElapsedMilliseconds + " ms)"));
        }
    }
}
