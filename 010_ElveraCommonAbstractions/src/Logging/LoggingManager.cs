using NLog;

namespace Elvera.Common.Logging
{
    /// <summary>
    /// Hands out loggers backed by NLog; the logger's name is the type's full name, so NLog's
    /// configuration rules decide where each one writes.
    /// </summary>
    public static class LoggingManager
    {
        public static ILogger GetLogger<T>() => GetLogger(typeof(T).FullName);

        public static ILogger GetLogger(string name) => new NLogLogger(LogManager.GetLogger(name));
    }
}
