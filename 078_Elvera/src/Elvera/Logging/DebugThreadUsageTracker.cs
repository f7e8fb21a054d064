namespace Elvera.Logging
{
    using System;
    using System.Diagnostics;
    using System.Reactive.Disposables;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Measures how long a piece of work holds the thread it runs on (Word's thread, for the
    /// checking model), for debugging: the time is written at trace level when the returned
    /// object is disposed.
    /// </summary>
    public static class DebugThreadUsageTracker
    {
        private static readonly ILoggerEx log = Logging.GetLogger("Elvera.ThreadUsage");

        public static IDisposable Measure([CallerMemberName] string method = "", [CallerFilePath] string file = "")
        {
            var stopwatch = Stopwatch.StartNew();
            return Disposable.Create(() => log.Trace("{0}.{1}: {2} ms", System.IO.Path.GetFileNameWithoutExtension(file), method, stopwatch.ElapsedMilliseconds));
        }
    }
}
