/*
 * Hooks the app domain's unhandled-exception event and the task scheduler's
 * unobserved-task-exception event, logging each exception as fatal and flushing NLog.
 */
using System;
using System.Threading.Tasks;

using NLog;

namespace Elvera.Utils
{
  /// <summary>
  ///   Class offers a simple way to observe exceptions from a whole application
  /// </summary>
  public static class GlobalExceptionObserver
  {
    private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Each call adds both handlers again, so calling it twice logs every exception twice.
    /// </summary>
    public static void Init()
    {
      AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionHandler;
      TaskScheduler.UnobservedTaskException += OnUnobservedTaskException;
    }

    private static void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args)
    {
      // ExceptionObject is not always an Exception; the as-cast then yields null and only the
      // message is logged.
      _logger.Fatal(args.ExceptionObject as Exception, "Unhandled exception");
      LogManager.Flush();
    }

    private static void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs args)
    {
      _logger.Fatal(args.Exception, "Unobserved task exception");
      LogManager.Flush();
      throw args.Exception;
    }
  }
}
